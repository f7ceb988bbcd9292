// Stand-in for the game's art and prefabs, which the repository does not hold: blank placeholders
// that the framework can load. A sprite sheet is blank and answers every sprite name with a blank
// sprite; a raw image, an audio item and a part's prefab hold their component with no art, and a
// part whose picture its prefab named does not wait for one. Compiled into the game assembly
// (src/Game.csproj), since the components are the game's own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using ZennoVik.Assemblies.Components;

namespace Stubs.Art
{
	public static class BlankArt
	{
		[ModuleInitializer]
		internal static void Install()
		{
			Resources.placeholder = Placeholder;
		}

		/// <summary>Every name is the same name, so the one blank sprite answers them all.</summary>
		private class AnyName : IEqualityComparer<string>
		{
			public bool Equals(string a, string b) { return true; }
			public int GetHashCode(string s) { return 0; }
		}

		private static Dictionary<string, Type> _parts;

		/// <summary>The pictures a prefab names that the code relies on: the transition's tinted backdrop is the blank raw image it protects.</summary>
		private static readonly Dictionary<Type, string> PrefabPictures = new Dictionary<Type, string> {
			{ typeof(Assemblies.Common.Transition.Background), "Common/blank" },
		};

		private static UnityEngine.Object Placeholder(string path, Type type)
		{
			if (type != typeof(GameObject)) return null;
			if (path.StartsWith("IncludeBinaries/") || path.StartsWith("AssetBundles/") || path.StartsWith("AssetArchives/")) {
				var kind = path.Split('/')[1];
				if (kind == "SpriteSheets") return SpriteSheet(path);
				if (kind == "RawImages") return Holding<RawImage>(path, x => x.textureNormal = new Texture2D(100, 100) { name = path });
				if (kind == "AudioItems") return Holding<AudioItem>(path, x => x.audioClip = (AudioClip)Resources.Load(path, typeof(AudioClip)));
				return null;
			}
			Type part;
			if (!Parts().TryGetValue(path, out part)) return null;
			var go = GameObject.CreateAsset(path);
			var component = go.AddComponent(part);
			var image = component as ZennoVik.Assemblies.Core.Image;
			string picture;
			if (PrefabPictures.TryGetValue(part, out picture)) {
				typeof(ZennoVik.Assemblies.Core.Image).GetField("_imageName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, picture);
			} else if (null != image) {
				image.skipWaitForLoadImage = true;
			}
			// serialized prefab data: the field is set as loading sets it, and Prepare registers the part
			if (component is ZennoVik.Assemblies.Core.Rect && HandlesPointer(part)) {
				typeof(ZennoVik.Assemblies.Core.Rect).GetField("_eventReceivable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, true);
			}
			return go;
		}

		/// <summary>
		/// A prefab left the parts that take the finger receivable: those with a pointer event handler
		/// (an EventSystems handler interface, or a method, its own or a lambda's, taking PointerEventData).
		/// </summary>
		private static bool HandlesPointer(Type part)
		{
			const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			if (typeof(UnityEngine.EventSystems.IEventSystemHandler).IsAssignableFrom(part)) return true;
			return new[] { part }.Concat(part.GetNestedTypes(all)).Any(t => t.GetMethods(all).Any(m => m.GetParameters().Any(p => p.ParameterType == typeof(UnityEngine.EventSystems.PointerEventData))));
		}

		private static GameObject Holding<T>(string path, Action<T> fill) where T : Component
		{
			var go = GameObject.CreateAsset(path);
			fill(go.AddComponent<T>());
			return go;
		}

		private static GameObject SpriteSheet(string path)
		{
			var meta = GameObject.CreateAsset(path + "/MetaData").AddComponent<SpriteSheetMetaData>();
			meta.spriteMap = new Dictionary<string, SpriteSheetMetaData.SpriteData>(new AnyName()) {
				{ string.Empty, new SpriteSheetMetaData.SpriteData { rect = new UnityEngine.Rect(0, 0, 100, 100), pivot = new Vector2(0.5f, 0.5f), pixelsPerUnit = 100 } }
			};
			return Holding<ZennoVik.Assemblies.Components.SpriteSheet>(path, x => {
				x.textureNormal = new Texture2D(100, 100) { name = path };
				x.goMetaData = meta.gameObject;
			});
		}

		/// <summary>Prefab path to part type, as Base and Root derive the path from the type.</summary>
		private static Dictionary<string, Type> Parts()
		{
			if (null != _parts) return _parts;
			var parts = new Dictionary<string, Type>();
			foreach (var t in typeof(BlankArt).Assembly.GetTypes().Where(x => typeof(ZennoVik.Assemblies.Core.Base).IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters)) {
				var path = t.FullName.Replace('.', '/').Replace('+', '/');
				parts[path] = t;
				parts[Regex.Replace(path, @"/([^/]+)/Container$", "/$1/Container$1")] = t;
			}
			return _parts = parts;
		}
	}
}
