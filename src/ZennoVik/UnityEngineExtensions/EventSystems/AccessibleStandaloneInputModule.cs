/*
 * Exposes the per-pointer event data that StandaloneInputModule keeps in its protected
 * m_PointerData, so other components can read it.
 */
namespace ZennoVik.UnityEngineExtensions.EventSystems {
	using UnityEngine;
	using UnityEngine.EventSystems;
	
	[AddComponentMenu("Event/Accessible Standalone Input Module")]
	public class AccessibleStandaloneInputModule : StandaloneInputModule {
		#region public
		/// <summary>
		/// Returns the entry for pointerId, or else the first entry the dictionary enumerates, or
		/// null when no pointer data exists. The default id is the left mouse button.
		/// </summary>
		public PointerEventData GetCurrentPointerEventData (int pointerId = kMouseLeftId) {
			if (this.m_PointerData.ContainsKey(pointerId)) {
				return this.m_PointerData[pointerId];
			}
			else {
				foreach (var e in this.m_PointerData) {
					return e.Value;
				}
			}
			return null;
		}
		#endregion
	}
}
