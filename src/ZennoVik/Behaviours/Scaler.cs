/*
 * Scales an assembly with a two-finger pinch. Each pointer's world position, taken through
 * Root.currentRoot.camera2D, is kept per pointerId from the start of its drag to the end. While
 * exactly two pointers are tracked, each drag event multiplies the assembly's scale by the ratio
 * of their current distance to their previous one. The result is clamped to minScale and maxScale
 * on the axes ScaleType selects. Lifting a pointer removes it and resets the stored distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;

// ----------------------------------------------------------------------
// @ Scaler
// ----------------------------------------------------------------------
namespace ZennoVik.Behaviours {
	[DisallowMultipleComponent]
	public class Scaler : Base<Scaler>, IBeginDragHandler, IDragHandler, IEndDragHandler {

		public enum ScaleType {
			Vertical,
			Horizontal,
			Both
		}

		#region --- Private Instance Variables ---------------------------
		private ScaleType		scaleType;
		
		/// <summary>
		/// The distance between the two pointers in this event and in the last one; a prevDelta of
		/// 0 means there is no earlier distance yet.
		/// </summary>
		float delta;
		float prevDelta;
		
		/// <summary>
		/// Scaling runs only while this holds exactly two entries, so a third finger stops it.
		/// </summary>
		IDictionary<int, Vector2> pointerPositions = new Dictionary<int, Vector2>();
		private float minScale;
		private float maxScale;
		#endregion
		
		#region --- Class Operations -------------------------------------
		/// <summary>
		/// AddComponentTo
		/// </summary>
		/// <returns>The component.</returns>
		/// <param name="assembly">Assembly.</param>
		public static Scaler AddComponentTo (Assemblies.Core.Base assembly, float minScale = 0.5f, float maxScale = 2f, ScaleType scaleType = ScaleType.Both) {
			Scaler __scaler = assembly.gameObject.AddComponent<Scaler>();
			__scaler.assembly = assembly;
			__scaler.minScale = minScale;
			__scaler.maxScale = maxScale;
			__scaler.scaleType = scaleType;
			return __scaler;
		}
		#endregion
		
		#region --- Instance Operations ----------------------------------
		public void OnBeginDrag(PointerEventData eventData) {
			if (!pointerPositions.ContainsKey(eventData.pointerId)) {
				// Not gated by _isActive, so pointers are recorded even while the component is
				// inactive.
				pointerPositions.Add( eventData.pointerId, Root.currentRoot.camera2D.ScreenToWorldPoint(eventData.position) );
			}
		}

		public void OnDrag(PointerEventData eventData) {
			if( ! _isActive ) {
				return;
			}
			// The indexer adds the pointer if OnBeginDrag did not record it.
			pointerPositions[eventData.pointerId] = Root.currentRoot.camera2D.ScreenToWorldPoint(eventData.position);
			
			if (pointerPositions.Count == 2) {
				delta = 0;
				// With two entries this adds only the distance to the other pointer, so delta is
				// their separation.
				foreach (int index in pointerPositions.Keys) {
					if (index != eventData.pointerId)
						delta += Vector2.Distance(pointerPositions[eventData.pointerId], pointerPositions[index]);
				}

				// Skips the first two-finger event, when there is no earlier distance to compare
				// against. prevDelta is reset when a pointer is lifted, so a new pinch starts fresh.
				if (prevDelta != 0) {
					// Example: scale (1,1,1), prevDelta 2 and delta 3 give (1.5,1.5,1.5); delta 5
					// gives 2.5, which a maxScale of 2 clamps.
					Vector3 scale = assembly.scale * delta / prevDelta;

					switch( scaleType ) {
						case ScaleType.Vertical: {
							if( scale.y < minScale ) {
								assembly.scale = new Vector3( assembly.scale.x, minScale, assembly.scale.z );
							} else if( maxScale < scale.y ) {
								assembly.scale = new Vector3( assembly.scale.x, maxScale, assembly.scale.z );
							} else {
								assembly.scale = new Vector3( assembly.scale.x, scale.y, assembly.scale.z );
							}
						} break;

						case ScaleType.Horizontal: {
							if( scale.x < minScale ) {
								assembly.scale = new Vector3( minScale, assembly.scale.y, assembly.scale.z );
							} else if( maxScale < scale.x ) {
								assembly.scale = new Vector3( maxScale, assembly.scale.y, assembly.scale.z );
							} else {
								assembly.scale = new Vector3( scale.x, assembly.scale.y, assembly.scale.z );
							}
						} break;

						case ScaleType.Both: {
							// If either axis leaves the range, all three axes, z included, snap to
							// that limit; Vertical and Horizontal change only their own axis.
							if( scale.x < minScale || scale.y < minScale ) {
								assembly.scale = Vector3.one * minScale;
							} else if( maxScale < scale.x || maxScale < scale.y ) {
								assembly.scale = Vector3.one * maxScale;
							} else {
								assembly.scale = scale;
							}
						} break;
					}
				}
				
				prevDelta = delta;
			}
		}

		public void OnEndDrag(PointerEventData eventData) {
			pointerPositions.Remove(eventData.pointerId);
			prevDelta = 0;
		}
		#endregion
	}
}
