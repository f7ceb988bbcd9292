using UnityEngine;
using UnityEngine.EventSystems;

namespace ZennoVik
{
	/// <summary>
	/// GameObject helpers: component checks and one-time adds, child lookup by name, and sending
	/// an event to the handlers a GameObject's EventTrigger holds.
	/// </summary>
	public static class GameObjectExtension
	{
		public static bool HasComponent<T>(this GameObject self) where T : Component
		{
			return null != self.GetComponent<T>();
		}

		/// <summary>onAdded runs right after the add (after Awake), before any Start.</summary>
		public static T AddComponent<T>(this GameObject self, System.Action<T> onAdded) where T : Component
		{
			T component = self.AddComponent<T>();
			if (null != onAdded) {
				onAdded(component);
			}
			return component;
		}

		/// <summary>Returns the component already there, else adds one (and only then calls onAdded).</summary>
		public static T AddComponentOnce<T>(this GameObject self, System.Action<T> onAdded = null) where T : Component
		{
			T component = self.GetComponent<T>();
			return (null != component) ? component : self.AddComponent<T>(onAdded);
		}

		/// <summary>Destroys every component of type T on the GameObject.</summary>
		public static void RemoveComponent<T>(this GameObject self) where T : Component
		{
			foreach (T component in self.GetComponents<T>()) {
				Object.Destroy(component);
			}
		}

		/// <summary>The first descendant (depth first, self excluded) with that name, or null.</summary>
		public static GameObject FindGameObjectInChildren(this GameObject self, string name)
		{
			foreach (Transform child in self.transform) {
				if (child.name == name) {
					return child.gameObject;
				}
				GameObject found = child.gameObject.FindGameObjectInChildren(name);
				if (null != found) {
					return found;
				}
			}
			return null;
		}

		/// <summary>Invokes the EventTrigger entries of that type on the GameObject.</summary>
		public static void InvokeEventSystemHandler(this GameObject self, EventTriggerType eventTriggerType, BaseEventData eventData)
		{
			EventTrigger eventTrigger = self.GetComponent<EventTrigger>();
			if (null == eventTrigger) {
				return;
			}
			foreach (EventTrigger.Entry entry in eventTrigger.triggers) {
				if (entry.eventID == eventTriggerType && null != entry.callback) {
					entry.callback.Invoke(eventData);
				}
			}
		}
	}
}
