// Stand-in for UnityEngine.UI graphics (engine not available): Graphic, Image, RawImage, Text, Mask, VertexHelper.
// Nothing is drawn: properties hold data; a Graphic builds its mesh (OnPopulateMesh, then IMeshModifiers) into a
// vertex list when the stand-in-only 'vertices' is read after SetVerticesDirty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public interface IMeshModifier {
		void ModifyMesh(Mesh mesh);
		void ModifyMesh(VertexHelper verts);
	}

	public class VertexHelper : IDisposable {
		readonly List<UIVertex> verts = new List<UIVertex>();
		readonly List<int> indices = new List<int>();
		public int currentVertCount => verts.Count;
		public int currentIndexCount => indices.Count;
		public void Clear() { verts.Clear(); indices.Clear(); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }
		public void AddVert(UIVertex v) { verts.Add(v); }
		public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { var v = new UIVertex(); v.position = position; v.color = color; v.uv0 = uv0; verts.Add(v); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
		public void AddUIVertexQuad(UIVertex[] verts) {
			int start = currentVertCount;
			foreach (var v in verts) AddVert(v);
			AddTriangle(start, start + 1, start + 2);
			AddTriangle(start + 2, start + 3, start);
		}
		// replaces the contents with a triangle list, as the engine does
		public void AddUIVertexTriangleStream(List<UIVertex> verts) {
			if (verts == null) return;
			Clear();
			this.verts.AddRange(verts);
			for (int i = 0; i < verts.Count; i++) indices.Add(i);
		}
		public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); foreach (int i in indices) stream.Add(verts[i]); }
		public void Dispose() { Clear(); }
	}

	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour {
		static Material defaultMaterial;
		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		[NonSerialized] bool verticesDirty = true;
		[NonSerialized] List<UIVertex> mesh;

		public static Material defaultGraphicMaterial => defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
		public virtual Color color { get => m_Color; set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
		public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set { m_Material = value; } }
		public virtual Texture mainTexture => null;
		public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
		public RectTransform rectTransform => transform as RectTransform;
		public Canvas canvas => GetComponentInParent<Canvas>();
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();

		public virtual void SetAllDirty() { SetVerticesDirty(); }
		public virtual void SetVerticesDirty() { verticesDirty = true; }
		/// <summary>
		/// Both methods do nothing in this stub, whereas Unity registers the graphic for a material
		/// or layout rebuild.
		/// </summary>
		public virtual void SetMaterialDirty() { }
		public virtual void SetLayoutDirty() { }

		// stand-in only: the triangle list the canvas would draw
		public IList<UIVertex> vertices {
			get {
				if (!verticesDirty && mesh != null) return mesh;
				using (var vh = new VertexHelper()) {
					OnPopulateMesh(vh);
					foreach (var m in GetComponents<IMeshModifier>())
						if (!(m is Behaviour b) || b.enabled) m.ModifyMesh(vh);
					mesh = new List<UIVertex>();
					vh.GetUIVertexStream(mesh);
				}
				verticesDirty = false;
				return mesh;
			}
		}

		protected virtual void OnPopulateMesh(VertexHelper vh) {
			vh.Clear();
			if (rectTransform == null) return;
			var r = rectTransform.rect;
			Color32 c = color;
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0, 0));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0, 1));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1, 1));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1, 0));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic {
		public enum Type { Simple, Sliced, Tiled, Filled }
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get => m_Sprite; set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
		/// <summary>
		/// type and fillAmount leave the mesh as Graphic's plain quad here, whereas Unity's Image
		/// builds sliced, tiled and filled meshes from them and takes its UVs from the sprite.
		/// </summary>
		public Type type { get; set; }
		public float fillAmount { get => m_FillAmount; set { value = Mathf.Clamp01(value); if (m_FillAmount != value) { m_FillAmount = value; SetVerticesDirty(); } } }
		public override Texture mainTexture => sprite?.texture;
	}

	public class RawImage : MaskableGraphic {
		[SerializeField] Texture m_Texture;
		[SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
		public Texture texture { get => m_Texture; set { if (m_Texture != value) { m_Texture = value; SetAllDirty(); } } }
		/// <summary>
		/// uvRect never reaches the mesh, whose UVs stay 0 to 1, whereas Unity's RawImage maps the
		/// quad's UVs to this rect.
		/// </summary>
		public Rect uvRect { get => m_UVRect; set { if (m_UVRect != value) { m_UVRect = value; SetVerticesDirty(); } } }
		public override Texture mainTexture => m_Texture;
	}

	// No glyphs: preferred sizes are estimated from the text (full-width characters one em wide, others half).
	public class Text : MaskableGraphic {
		/// <summary>
		/// The mesh stays the single rect quad from Graphic, whereas Unity's Text emits one quad
		/// per glyph.
		/// </summary>
		[SerializeField] string m_Text = "";
		public virtual string text { get => m_Text; set { value = value ?? ""; if (m_Text != value) { m_Text = value; SetVerticesDirty(); } } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
		public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMaxSize { get; set; } = 40;
		public bool supportRichText { get; set; } = true;
		public override Texture mainTexture => null;

		string[] Lines() => (supportRichText ? Regex.Replace(text, "</?(b|i|size|color|material|quad)(=[^>]*)?>", "") : text).Replace("\r", "").Split('\n');
		float Width(string line) => line.Sum(ch => ch > 0x2E7F ? 1f : 0.5f) * fontSize;
		public virtual float preferredWidth => text.Length == 0 ? 0 : Lines().Max(Width);
		public virtual float preferredHeight {
			get {
				float wrap = horizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : 0;
				int lines = Lines().Sum(l => wrap > 0 ? Math.Max(1, (int)Math.Ceiling(Width(l) / wrap)) : 1);
				return text.Length == 0 ? 0 : lines * fontSize * 1.15f * lineSpacing;
			}
		}
	}

	/// <summary>
	/// Masks nothing here, whereas Unity's Mask clips its child MaskableGraphics through the
	/// stencil buffer; showMaskGraphic is only stored.
	/// </summary>
	public class Mask : UIBehaviour {
		[SerializeField] bool m_ShowMaskGraphic = true;
		public bool showMaskGraphic { get => m_ShowMaskGraphic; set => m_ShowMaskGraphic = value; }
		public RectTransform rectTransform => transform as RectTransform;
	}
}
