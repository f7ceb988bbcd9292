/*
 * Turns the assembly's object into a UI mask once base Start has finished. It adds a Mask, a
 * CanvasRenderer and a sliced Image whose sprite is chosen by maskType.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.UI;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace ZennoVik.Behaviours
{
    /// <summary>
    /// 指定したRectが透過されるようにする
    /// </summary>
    public class MaskedRect : Base<MaskedRect>
    {
        public enum MaskType
        {
            Rect = 1,
            Rounded10 = 2,
            Rounded20 = 3,
        }
       
        /// <summary>
        /// Maps each MaskType to a sprite name under Textures/Common in Resources.
        /// </summary>
        private static readonly Dictionary<MaskType, string> _spriteNameMap = new Dictionary<MaskType, string>
        {
            {MaskType.Rect, "rect_mask"},
            {MaskType.Rounded10, "rounded_mask_r10"},
            {MaskType.Rounded20, "rounded_mask_r20"},
        };
        
        private MaskType _maskType = MaskType.Rect;
        private bool _showMaskGraphic;

        /// <summary>
        /// Both properties are read only once, in Start after base.Start completes, so later
        /// changes have no effect on the mask.
        /// </summary>
        public MaskType maskType
        {
            get { return _maskType; }
            set
            {
                if (_maskType != value)
                {
                    _maskType = value;
                }
            }
        }

        public bool showMaskGraphic
        {
            get { return _showMaskGraphic; }
            set
            {
                if (_showMaskGraphic != value)
                {
                    _showMaskGraphic = value;
                }
            }
        }
        
        public override IEnumerator Start()
        {
            // Waits for the base startup first, so values set right after AddComponent are in
            // place when they are read.
            yield return StartCoroutine(base.Start());
            
            assembly.gameObject.AddComponent<Mask>(x => { x.showMaskGraphic = showMaskGraphic; });
            assembly.gameObject.AddComponent<CanvasRenderer>();
            assembly.gameObject.AddComponent<UnityEngine.UI.Image>(x =>
            {
                // Loads the sprite for the current maskType and slices it.
                x.sprite = Resources.Load<Sprite>("Textures/Common/{0}".Sprintf(_spriteNameMap[maskType]));
                x.type = UnityEngine.UI.Image.Type.Sliced;
            });
        }
    }
}
