// Stand-in for UnityEngine.GameObject/Component/Behaviour/MonoBehaviour (engine not available): components, active state, lifecycle messages, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object {
		// every scene object in creation order (assets/templates are not in it)
		internal static readonly List<GameObject> all = new List<GameObject>();
		// scene membership: SceneManagement sets currentSceneHandle while it builds a scene; -1 = DontDestroyOnLoad
		internal const int DontDestroyScene = -1;
		internal static int currentSceneHandle;
		internal int sceneHandle;
		internal bool isAsset;
		internal readonly List<Component> components = new List<Component>();
		bool selfActive = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			sceneHandle = currentSceneHandle;
			all.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
		internal GameObject(GameObject src, bool raw) { name = src.name; selfActive = src.selfActive; layer = src.layer; tag = src.tag; }
		// a template that is not in any scene (a prefab loaded from Resources / an asset bundle)
		/// <summary>Stand-in only: a GameObject that is an asset (a prefab), not in any scene.</summary>
		public static GameObject CreateAsset(string name) {
			var go = new GameObject(name);
			all.Remove(go);
			go.isAsset = true;
			return go;
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is compared as it is in this stub; Unity logs an error when the tag is not
		/// defined in the project.
		/// </summary>
		public bool CompareTag(string t) => tag == t;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy {
			get {
				for (var t = transform; t != null; t = t.parentRaw) if (!t.gameObject.selfActive || t.gameObject.isAsset) return false;
				return !destroyed;
			}
		}
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value) {
			if (selfActive == value || destroyed) return;
			bool before = activeInHierarchy;
			selfActive = value;
			bool after = activeInHierarchy;
			if (before != after) Propagate(this, after);
		}

		// Calls Awake/OnEnable (activation) or OnDisable (deactivation) down the subtree, like the engine.
		internal static void Propagate(GameObject go, bool on) {
			foreach (var c in go.components.ToArray()) {
				if (c.destroyed || c.gameObject != go) continue;
				if (on) c.Activate(); else c.Deactivate();
				if (on && !go.activeInHierarchy) return; // deactivated by a callback
			}
			foreach (var t in go.transform.children.ToArray())
				if (t.gameObject.selfActive && !t.gameObject.destroyed) Propagate(t.gameObject, on);
		}

		public static GameObject Find(string name) {
			if (name == null) return null;
			if (name.Contains('/')) {
				var path = name.TrimStart('/');
				int i = path.IndexOf('/');
				string first = i < 0 ? path : path.Substring(0, i);
				foreach (var go in all.ToArray())
					if (!go.destroyed && go.transform.parentRaw == null && go.name == first && go.activeInHierarchy) {
						var t = i < 0 ? go.transform : go.transform.Find(path.Substring(i + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				if (name.StartsWith("/")) return null;
			}
			foreach (var go in all.ToArray()) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		/// <summary>
		/// A tag that is not defined gives an empty array here, and so null from FindWithTag,
		/// unlike Unity, which throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
		/// <summary>
		/// The stub gives a bare object that holds only its Transform and is named after the type,
		/// unlike Unity, which also adds a mesh filter, a mesh renderer and a collider for the
		/// shape.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());

		// components
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			if (destroyed) return null;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type.IsInstanceOfType(transform)) return transform;
				var rt = (Transform)Activator.CreateInstance(type, true);
				rt.gameObject = this;
				rt.TakeOver(transform);
				components[0] = rt;
				return rt;
			}
			if (type.GetCustomAttribute<DisallowMultipleComponent>(true) != null && GetComponent(type) != null) return null;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) c.Activate();
			return c;
		}

		public Component GetComponent(Type type) { foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { foreach (var c in components) if (!c.destroyed && c is T t) return t; return default; }
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		internal IEnumerable<GameObject> Descendants(bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var t in transform.children.ToArray())
				if (!t.gameObject.destroyed && (includeInactive || t.gameObject.selfActive))
					foreach (var g in t.gameObject.Descendants(includeInactive)) yield return g;
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { foreach (var g in Descendants(includeInactive)) { var c = g.GetComponent<T>(); if (c != null) return c; } return default; }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => Descendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Descendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		internal IEnumerable<GameObject> Ancestors(bool includeInactive) {
			for (var t = transform; t != null; t = t.parentRaw) if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
		}
		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive) { foreach (var g in Ancestors(includeInactive)) { var c = g.GetComponent<T>(); if (c != null) return c; } return default; }
		public Component GetComponentInParent(Type type) => Ancestors(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => Ancestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

		// messages
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options, false);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value, options, true);
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasArg) {
			bool found = false;
			if (activeInHierarchy)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour mb && !c.destroyed && Messages.Has(mb, methodName)) { found = true; Messages.Send(mb, methodName, value, hasArg); }
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			// The options argument is ignored: each object gets the message with
			// DontRequireReceiver, so no error is logged when nothing receives it, unlike Unity
			// with RequireReceiver. A null value is sent as a call with no argument.
			foreach (var g in Descendants(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver, value != null);
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			// As in BroadcastMessage, options are ignored and a missing receiver never logs an
			// error here, unlike Unity with RequireReceiver.
			foreach (var g in Ancestors(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver, value != null);
		}

		internal override void DestroyNow() {
			if (destroyed) return;
			bool wasActive = activeInHierarchy;
			if (wasActive) Propagate(this, false);
			DestroyTree();
			transform.DetachFromParent();
		}
		void DestroyTree() {
			foreach (var t in transform.children.ToArray()) t.gameObject.DestroyTree();
			foreach (var c in components.ToArray()) c.DestroyComponent(false);
			destroyed = true;
			PlayerLoop.objectsDirty = true;
		}
	}

	public class Component : Object {
		internal bool awoken, started, enabledCalled;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject?.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		internal override string GetName() => gameObject?.name ?? "";
		internal override void SetName(string v) { gameObject.name = v; }
		public bool CompareTag(string t) => gameObject.CompareTag(t);

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObject.GetComponentsInChildren(includeInactive, results);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T GetComponentInParent<T>(bool includeInactive) => gameObject.GetComponentInParent<T>(includeInactive);
		public Component GetComponentInParent(Type type) => gameObject.GetComponentInParent(type);
		public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive) => gameObject.GetComponentsInParent<T>(includeInactive);
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(methodName, value, options);

		internal virtual bool isEnabledForMessages => true;
		// the GameObject became active in the hierarchy (or the component was added to an active one)
		internal void Activate() {
			if (!awoken) {
				awoken = true;
				if (this is MonoBehaviour) { Messages.Send(this, "Awake"); PlayerLoop.Register((MonoBehaviour)this); }
				if (destroyed || !gameObject.activeInHierarchy) return;
			}
			if (isEnabledForMessages && !enabledCalled) { enabledCalled = true; if (this is MonoBehaviour) Messages.Send(this, "OnEnable"); }
		}
		internal void Deactivate() {
			if (enabledCalled) { enabledCalled = false; if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); Messages.Send(this, "OnDisable"); } }
			else if (this is MonoBehaviour mb) mb.StopAllCoroutines();
		}
		internal void DestroyComponent(bool detach) {
			if (destroyed) return;
			if (detach && gameObject.activeInHierarchy) Deactivate();
			if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); if (awoken) Messages.Send(this, "OnDestroy"); }
			destroyed = true;
			if (detach) gameObject.components.Remove(this);
			PlayerLoop.objectsDirty = true;
		}
		internal override void DestroyNow() {
			if (this is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			DestroyComponent(true);
		}
	}

	public class Behaviour : Component {
		internal bool enabledRaw = true;
		internal override bool isEnabledForMessages => enabledRaw;
		public bool enabled {
			get => enabledRaw;
			set {
				if (enabledRaw == value) return;
				enabledRaw = value;
				if (gameObject == null || !gameObject.activeInHierarchy || destroyed) return;
				if (value) Activate();
				else if (enabledCalled) { enabledCalled = false; if (this is MonoBehaviour) Messages.Send(this, "OnDisable"); }
			}
		}
		public bool isActiveAndEnabled => enabledRaw && gameObject != null && gameObject.activeInHierarchy && enabledCalled;
	}

	public class MonoBehaviour : Behaviour {
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (gameObject == null || !gameObject.activeInHierarchy) {
				Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			PlayerLoop.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = Messages.Find(GetType(), methodName);
			if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
			var r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
			if (r == null) return null;
			var c = StartCoroutine(r);
			if (c != null) c.methodName = methodName;
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.ToArray()) if (c.root == routine) c.Stop(); }
		public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

		/// <summary>
		/// Invoke and InvokeRepeating run here as coroutines on this behaviour, so
		/// StopAllCoroutines cancels them too; in Unity they are not coroutines, and
		/// StopAllCoroutines leaves pending invokes in place.
		/// </summary>
		public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time, -1)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { StartCoroutine(InvokeLater(methodName, time, repeatRate)); }
		IEnumerator InvokeLater(string methodName, float time, float repeat) {
			yield return new WaitForSeconds(time);
			do { Messages.Send(this, methodName); if (repeat >= 0) yield return new WaitForSeconds(repeat); } while (repeat >= 0);
		}
		public void CancelInvoke() { foreach (var c in coroutines.ToArray()) if (c.root is IEnumerator e && e.GetType().Name.Contains("InvokeLater")) c.Stop(); }
		public static void print(object message) => Debug.Log(message);
	}
}
