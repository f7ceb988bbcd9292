// Stand-in for UnityEngine.Object (engine not available): identity, destroyed-equals-null, Destroy, Instantiate (clones hierarchies), Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object {
		static int lastId;
		readonly int id = System.Threading.Interlocked.Increment(ref lastId);
		internal bool destroyed;
		string objName;
		public HideFlags hideFlags { get; set; }

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objName ?? "";
		internal virtual void SetName(string v) { objName = v; }
		public int GetInstanceID() => id;
		public override int GetHashCode() => id;
		public override bool Equals(object o) => o is Object b ? this == b : o == null && !IsAlive(this);
		public override string ToString() => $"{name} ({GetType().FullName})";

		static bool IsAlive(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool la = IsAlive(a), lb = IsAlive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => IsAlive(o);

		// destruction
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (IsAlive(obj)) PlayerLoop.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) obj.DestroyNow(); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored in this stub, so any live object is destroyed
		/// at once; Unity refuses to destroy an asset with this call unless the flag is true and
		/// logs an error instead.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
		public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.sceneHandle = GameObject.DontDestroyScene;
		}

		// find
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) {
			var list = new List<Object>();
			foreach (var go in GameObject.all.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		// instantiate
		public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) {
			if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo is null) {
				// A lone object that is neither a GameObject nor a Component is copied here with a
				// shallow MemberwiseClone, so reference-type fields such as lists and arrays are
				// shared with the original. Unity instead copies such an object through
				// serialization, which gives the clone its own lists and arrays.
				var copy = (Object)original.MemberwiseCloneWithNewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(srcGo, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) { CopyFields(c, pair.Value, map, 0); (pair.Value as ISerializationCallbackReceiver)?.OnAfterDeserialize(); }
				else if (pair.Key is Transform t) ((Transform)pair.Value).CopyLocalFrom(t);
			root.name = srcGo.name + "(Clone)";
			root.sceneHandle = GameObject.currentSceneHandle;
			foreach (var o in map.Values) if (o is GameObject g) GameObject.all.Add(g);
			if (parent != null) root.transform.SetParentRaw(parent, worldStays);
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			if (root.activeInHierarchy) GameObject.Propagate(root, true);
			return map[original];
		}

		Object MemberwiseCloneWithNewId() {
			var c = (Object)MemberwiseClone();
			typeof(Object).GetField(nameof(id), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, System.Threading.Interlocked.Increment(ref lastId));
			c.OnCloned();
			return c;
		}
		internal virtual void OnCloned() { }

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject(src, true);
			map[src] = go;
			foreach (var c in src.components) {
				if (c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
				if (nc is Behaviour b) b.enabledRaw = ((Behaviour)c).enabledRaw;
			}
			foreach (var child in src.transform.children) {
				if (child.gameObject.destroyed) continue;
				var cc = CloneTree(child.gameObject, map);
				cc.transform.parentRaw = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		// Copies fields as Unity serialization would: engine stand-in types copy every field not marked
		// [NonSerialized]; game types copy public or [SerializeField] fields. Object references inside the
		// cloned hierarchy are remapped; lists/arrays and [Serializable] classes are copied; a field of a type
		// Unity does not serialize keeps the clone's own value (its initializer), never the original's object.
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;
		static FieldInfo[] Fields(Type t) {
			lock (fieldCache) {
				if (fieldCache.TryGetValue(t, out var f)) return f;
				var list = new List<FieldInfo>();
				for (var ty = t; ty != null && ty != typeof(object) && ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component) && ty != typeof(Object); ty = ty.BaseType)
					foreach (var fi in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (fi.IsInitOnly || fi.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
						if (ty.Assembly != engine && !fi.IsPublic && fi.GetCustomAttribute<SerializeField>() == null) continue;
						list.Add(fi);
					}
				return fieldCache[t] = list.ToArray();
			}
		}
		static readonly object Unserialized = new object();
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth) {
			foreach (var f in Fields(src.GetType())) {
				var v = CopyValue(f.GetValue(src), map, depth);
				if (v != Unserialized) f.SetValue(dst, v);
			}
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
			switch (v) {
				case null: return null;
				case string _: return v;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
			}
			var t = v.GetType();
			if (t.IsValueType || depth > 8) return v;
			if (v is Array arr) {
				var na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) {
					var e = CopyValue(arr.GetValue(i), map, depth + 1);
					if (e == Unserialized) return e;
					na.SetValue(e, i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) {
					var ne = CopyValue(e, map, depth + 1);
					if (ne == Unserialized) return ne;
					nl.Add(ne);
				}
				return nl;
			}
			if ((t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == engine) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && !(v is IDictionary)) {
				var n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return Unserialized;
		}
	}

	public class ScriptableObject : Object {
		public static ScriptableObject CreateInstance(Type type) {
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Messages.Send(so, "Awake");
			Messages.Send(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public void SetDirty() { }
	}

	// attributes (declaration only)
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// Both constructors drop the menu name and order, so nothing can read them back; Unity keeps
	/// the menu path for reading back.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	/// <summary>
	/// The tooltip text is dropped here; Unity keeps it in a public readonly tooltip field.
	/// </summary>
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// The header text is dropped here; Unity keeps it in a public readonly header field.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

	public interface ISerializationCallbackReceiver {
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	// Finds and calls Unity messages by name (any visibility, declared in any base class), like the engine.
	static class Messages {
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Find(Type type, string name) {
			lock (cache) {
				if (cache.TryGetValue((type, name), out var m)) return m;
				for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
						.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
					if (m != null) break;
				}
				return cache[(type, name)] = m;
			}
		}
		internal static bool Has(object target, string name) => Find(target.GetType(), name) != null;
		// Calls the message; exceptions are logged like the engine does. Returns the method's result.
		internal static object Send(object target, string name, object arg = null, bool hasArg = false) {
			var m = Find(target.GetType(), name);
			if (m == null) return null;
			try {
				var ps = m.GetParameters();
				return m.Invoke(target, ps.Length == 0 ? null : new[] { hasArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e, target as Object);
				return null;
			}
		}
	}
}
