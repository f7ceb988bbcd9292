// Stand-in for UnityEngine rendering types (engine not available): nothing is drawn; cameras and canvases compute
// screen/world geometry, the rest keeps the values it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum SpriteMeshType { FullRect, Tight }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name) {
			// An unknown name creates and caches a new Shader, so Find never gives null here,
			// unlike Unity, which returns null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public class Material : Object {
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		internal override void OnCloned() { typeof(Material).GetField(nameof(props), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(this, new Dictionary<string, object>(props)); }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public Vector2 mainTextureOffset { get => Get("_MainTex_ST_off", Vector2.zero); set => props["_MainTex_ST_off"] = value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		T Get<T>(string key, T def) => props.TryGetValue(key, out var v) && v is T t ? t : def;
		/// <summary>
		/// True only for a name set on this material (or its texture scale), unlike Unity, which
		/// answers from the shader's properties.
		/// </summary>
		public bool HasProperty(string name) => props.ContainsKey(name) || props.ContainsKey(name + "_ST");
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public void SetTextureScale(string name, Vector2 value) { props[name + "_ST"] = value; }
		public Vector2 GetTextureScale(string name) => Get(name + "_ST", Vector2.one);
		public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST_off"] = value; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) => Get(name, 0f);
		public void SetInt(string name, int value) { props[name] = (float)value; }
		public int GetInt(string name) => (int)Get(name, 0f);
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public Vector4 GetVector(string name) => Get(name, Vector4.zero);
	}

	public class Font : Object {
		public Font() { }
		public Font(string name) { this.name = name; }
		public int fontSize => 16;
		public bool dynamic => true;
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Vector4 border { get; private set; }
		public bool packed => false;
		public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
		// pivot is given normalized (0..1) and kept in pixels, as the engine does
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) =>
			new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
		// a blank placeholder of the given size (art is not in the repository)
		internal static Sprite Placeholder(string name, int width = 100, int height = 100) {
			var s = Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}
	}

	public class Camera : Behaviour {
		public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ;
		public static Camera current => main;
		public static Camera[] allCameras => GameObject.all.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray();
		public static int allCamerasCount => allCameras.Length;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		/// <summary>
		/// pixelRect, pixelWidth, pixelHeight and aspect ignore rect and cover the whole screen
		/// here, unlike Unity, which scales the viewport rect to the screen; the screen and world
		/// conversions below ignore rect too.
		/// </summary>
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)Screen.width / Screen.height;
		public bool allowHDR { get; set; }
		public bool allowMSAA { get; set; }
		// world units per screen pixel at a distance in front of the camera
		internal float UnitsPerPixel(float distance) => orthographic ? 2f * orthographicSize / Screen.height : 2f * distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float u = UnitsPerPixel(p.z);
			var local = new Vector3((p.x - Screen.width * 0.5f) * u, (p.y - Screen.height * 0.5f) * u, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float u = UnitsPerPixel(local.z);
			if (u == 0) u = 1e-6f;
			return new Vector3(local.x / u + Screen.width * 0.5f, local.y / u + Screen.height * 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
		public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
		public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
		public Ray ScreenPointToRay(Vector3 p) {
			var o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : (o - transform.position));
		}
		/// <summary>
		/// Render draws nothing in this stub, unlike Unity, which renders the camera's view on this
		/// call.
		/// </summary>
		public void Render() { }
	}

	public struct Ray {
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get => o; set => o = value; }
		public Vector3 direction { get => d; set => d = value.normalized; }
		public Vector3 GetPoint(float distance) => o + d * distance;
	}

	public class Renderer : Behaviour {
		Material[] mats = new Material[0];
		/// <summary>
		/// material and sharedMaterial give the same instance here, unlike Unity, where reading
		/// material makes a copy for this renderer.
		/// </summary>
		public Material material { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
		public Material[] sharedMaterials { get => mats; set => materials = value; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		/// <summary>
		/// isVisible only checks enabled and active state here, unlike Unity, which reports whether
		/// any camera sees the renderer.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		/// <summary>
		/// bounds has zero size at the transform position, unlike Unity, which takes it from the
		/// mesh or sprite.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}
	public class ParticleSystemRenderer : Renderer { }
	public sealed class MeshFilter : Component {
		public Mesh mesh { get; set; }
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}
	public sealed class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int vertexCount => vertices.Length;
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
	}

	public struct UIVertex {
		public Vector3 position, normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector2 uv0, uv1, uv2, uv3;
		public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1) };
	}

	public static class SortingLayer {
		// the project's sorting layers in order (the project settings are not in the repository): Default, then P0..P20
		public static readonly List<string> layers = new[] { "Default" }.Concat(Enumerable.Range(0, 21).Select(i => "P" + i)).ToList();
		public static int GetLayerValueFromName(string name) => Math.Max(0, layers.IndexOf(name));
		public static int NameToID(string name) => GetLayerValueFromName(name);
		public static string IDToName(int id) => id >= 0 && id < layers.Count ? layers[id] : "";
	}

	public class ParticleSystem : Component {
		bool playing;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public bool isPaused { get; private set; }
		public bool loop { get; set; } = true;
		/// <summary>
		/// duration is fixed at 1 and particleCount at 0, and Emit, Simulate and Clear do nothing,
		/// unlike Unity's ParticleSystem, which spawns and counts particles.
		/// </summary>
		public float duration => 1f;
		public int particleCount => 0;
		public void Play() => Play(true);
		public void Play(bool withChildren) { playing = true; isPaused = false; if (withChildren) foreach (var p in ChildSystems()) p.Play(false); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in ChildSystems()) p.Stop(false); }
		/// <summary>
		/// Pause ignores withChildren here, unlike Unity, which also pauses child systems by
		/// default.
		/// </summary>
		public void Pause(bool withChildren = true) { isPaused = true; }
		public void Clear(bool withChildren = true) { }
		public void Simulate(float t, bool withChildren = true, bool restart = true) { }
		public void Emit(int count) { }
		public bool IsAlive(bool withChildren = true) => playing;
		IEnumerable<ParticleSystem> ChildSystems() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		/// <summary>
		/// Play ignores its arguments and triggers are never consumed here, unlike Unity, where
		/// Play switches state and a trigger resets once a transition uses it.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0) { }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
	}

	// canvas (UnityEngine part of uGUI)
	public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour {
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
		public bool pixelPerfect { get; set; }
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int renderOrder => sortingOrder;
		public int targetDisplay { get; set; }
		public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parentRaw; t != null; t = t.parentRaw) { var c = t.gameObject.GetComponent<Canvas>(); if (c != null) r = c; } return r; } }
		public bool isRootCanvas => rootCanvas == this;
		public static void ForceUpdateCanvases() => UpdateRootCanvases();

		// The engine drives a root canvas' RectTransform to cover the screen (overlay: in screen pixels;
		// camera: on the plane planeDistance in front of the camera).
		internal static void UpdateRootCanvases() {
			foreach (var go in GameObject.all.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.GetComponents<Canvas>()) if (c.enabled && c.isRootCanvas) c.Drive();
		}
		internal void Drive() {
			if (!(transform is RectTransform rt) || renderMode == RenderMode.WorldSpace) return;
			float s = scaleFactor <= 0 ? 1 : scaleFactor;
			rt.anchorMin = rt.anchorMax = Vector2.zero;
			rt.pivot = new Vector2(0.5f, 0.5f);
			rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
			var cam = worldCamera;
			if (renderMode == RenderMode.ScreenSpaceCamera && cam != null) {
				float u = cam.UnitsPerPixel(planeDistance);
				rt.localScale = new Vector3(u * s, u * s, u * s);
				rt.rotation = cam.transform.rotation;
				rt.position = cam.transform.position + cam.transform.forward * planeDistance;
			} else {
				rt.localScale = new Vector3(s, s, s);
				rt.rotation = Quaternion.identity;
				rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
			}
		}
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public sealed class CanvasRenderer : Component {
		Color color = Color.white;
		public bool cull { get; set; }
		public int materialCount { get; set; }
		public bool hasMoved => false;
		public void SetColor(Color c) { color = c; }
		public Color GetColor() => color;
		public void SetAlpha(float a) { color.a = a; }
		public float GetAlpha() => color.a;
		public void Clear() { }
		public void SetMesh(Mesh mesh) { }
		public void SetMaterial(Material material, Texture texture) { }
		public void SetMaterial(Material material, int index) { }
		public void SetTexture(Texture texture) { }
		public void EnableRectClipping(Rect rect) { }
		public void DisableRectClipping() { }
	}

	// physics (data only: nothing simulates)
	public class Collider : Behaviour { public bool isTrigger { get; set; } }
	public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
	public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
	public class Collider2D : Behaviour { public bool isTrigger { get; set; } public Vector2 offset { get; set; } }
	public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
	public sealed class Rigidbody2D : Component {
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
	}
	public sealed class Rigidbody : Component {
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
	}
}
