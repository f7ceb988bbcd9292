/*
 * Recolours a UI graphic's mesh with four corner colours. AddComponentTo fills colorMap, either
 * directly or by turning two colours and an axis into four corners. Start waits until a
 * UnityEngine.UI.Graphic exists and then marks its vertices dirty, so Unity rebuilds the mesh and
 * calls ModifyMesh(VertexHelper). That method gives each vertex the colour of the quadrant its
 * local position falls in.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.UI;
using Graphic = ZennoVik.Assemblies.Core.Graphic;

namespace ZennoVik.Behaviours.Effects
{
    public class Gradient : Base<Gradient>, IMeshModifier
    {
        public enum VertexPosition { TopLeft, TopRight, BottomLeft, BottomRight };
        public enum GradientAxis { TopToBottom, BottomToTop, LeftToRight, RightToLeft }

        /// <summary>
        /// Must hold all four keys before ModifyMesh runs, or the dictionary lookup throws.
        /// </summary>
        Dictionary<VertexPosition, Color> _colorMap = new Dictionary<VertexPosition, Color>();
        public Dictionary<VertexPosition, Color> colorMap
        {
            get { return _colorMap; }
            set
            {
                if (_colorMap != value)
                {
                    _colorMap = value;
                }
            }
        }
        
        /// <summary>
        /// 指定したゲームオブジェクトにBehaviourを付加する
        /// </summary>
        public static Gradient AddComponentTo(Graphic assembly, GradientAxis gradientAxis, Color color1, Color color2)
        {
            Gradient behaviour = null;
            // Example: TopToBottom with red and blue gives red top corners and blue bottom
            // corners, while LeftToRight gives red on the left and blue on the right.
            switch (gradientAxis)
            {
                case GradientAxis.TopToBottom:
                    behaviour = AddComponentTo(assembly, color1, color1, color2, color2);
                    break;
                case GradientAxis.BottomToTop:
                    behaviour = AddComponentTo(assembly, color2, color2, color1, color1);
                    break;
                case GradientAxis.LeftToRight:
                    behaviour = AddComponentTo(assembly, color1, color2, color1, color2);
                    break;
                case GradientAxis.RightToLeft:
                    behaviour = AddComponentTo(assembly, color2, color1, color2, color1);
                    break;
            }

            // Null only for an axis value outside the four cases.
            return behaviour;
        }
        
        public static Gradient AddComponentTo(Graphic assembly, Color colorTopLeft, Color colorTopRight, Color colorBottomLeft, Color colorBottomRight)
        {
            var component = assembly.gameObject.AddComponent<Gradient>();
            
            component.assembly = assembly;
            component.colorMap = new Dictionary<VertexPosition, Color>
            {
                {VertexPosition.TopLeft, colorTopLeft},
                {VertexPosition.TopRight, colorTopRight},
                {VertexPosition.BottomLeft, colorBottomLeft},
                {VertexPosition.BottomRight, colorBottomRight},
            };

            return component;
        }

        public override IEnumerator Start()
        {
            // Polls once per frame until the Graphic is added.
            while (!assembly.gameObject.HasComponent<UnityEngine.UI.Graphic>())
            {
                yield return null;
            }
            
            // Forces a mesh rebuild, so ModifyMesh runs with colorMap already set.
            assembly.gameObject.GetComponent<UnityEngine.UI.Graphic>().SetVerticesDirty();
            yield return StartCoroutine(base.Start());
        }

        public void ModifyMesh(Mesh mesh)
        {
        }

        public void ModifyMesh(VertexHelper vertexHelper)
        {
            var vertexList = new List<UIVertex>();
            // Gives the vertices as a triangle list, so a shared corner appears once per triangle
            // that uses it.
            vertexHelper.GetUIVertexStream(vertexList);

            var newVertexList = new List<UIVertex>();
            
            foreach (var vertex in vertexList)
            {
                var assignVertex = vertex;

                // The tests look only at the sign of the local x and y, and at most one of them
                // matches. A vertex with x or y exactly 0 keeps its colour. Example: (-50, 20)
                // gets TopLeft.
                if (assignVertex.position.x < 0 && assignVertex.position.y > 0)
                {
                    assignVertex.color = colorMap[VertexPosition.TopLeft];
                }

                if (assignVertex.position.x > 0 && assignVertex.position.y > 0)
                {
                    assignVertex.color = colorMap[VertexPosition.TopRight];
                }

                if (assignVertex.position.x < 0 && assignVertex.position.y < 0)
                {
                    assignVertex.color = colorMap[VertexPosition.BottomLeft];
                }

                if (assignVertex.position.x > 0 && assignVertex.position.y < 0)
                {
                    assignVertex.color = colorMap[VertexPosition.BottomRight];
                }

                newVertexList.Add(assignVertex);
            }

            // Rebuilds the mesh from the recoloured triangle list.
            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(newVertexList);
        }
    }
}
