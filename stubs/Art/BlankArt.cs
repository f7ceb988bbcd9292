// Stand-in for the game's art and prefabs, which the repository does not hold: blank placeholders
// that the framework can load. A sprite sheet is blank and answers every sprite name with a blank
// sprite; a raw image, an audio item and a part's prefab hold their component with no art, and a
// part whose picture its prefab named does not wait for one; a particle part names the blank particle
// (a bare ParticleSystem) that the seed resource list holds. Compiled into the game assembly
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
		/// <summary>Whether a part type takes the finger, found once per type (a part's prefab loads at every Instantiate).</summary>
		private static readonly Dictionary<Type, bool> _handlesPointer = new Dictionary<Type, bool>();

		/// <summary>The pictures a prefab names that the code relies on: the transitions' tinted backdrops are the blank raw image they protect; an empty cake hole is told from a filled one by its picture's name.</summary>
		private static readonly Dictionary<Type, string> PrefabPictures = new Dictionary<Type, string> {
			{ typeof(Assemblies.Common.Transition.Background), "Common/blank" },
			{ typeof(Assemblies.Transition.Main.Background), "Common/blank" },
			{ typeof(Assemblies.Cake.Decoration.TargetHole), "target_hole" },
		};

		/// <summary>
		/// Whether a prefab left a part taking the finger, where the code relies on it and the part's pointer handlers
		/// don't tell: a cookie grid cell takes it only once Show(true) asks, and so do the result's End and Replay
		/// buttons, the cream screen's Next (once a cream is chosen), the friend screen's (once a friend is) and the
		/// title's Play (once it is shown and pumps); the carousel's list flicks itself and takes it as its container
		/// does (it follows the container's freeze and melt, which start from the container's prefab setting).
		/// </summary>
		private static readonly Dictionary<Type, bool> PrefabReceivable = new Dictionary<Type, bool> {
			{ typeof(Assemblies.Cookie.Decoration.Grid), false }, { typeof(Assemblies.Common.Result.ButtonEnd), false }, { typeof(Assemblies.Common.Result.ButtonReplay), false },
			{ typeof(Assemblies.Cake.RubCream.ButtonNext), false }, { typeof(Assemblies.LunchPlate.Choice.ButtonNext), false }, { typeof(Assemblies.Main.Title.ButtonPlay), false },
			{ typeof(Assemblies.Movie.Preview.Container), true }, { typeof(Assemblies.Movie.Preview.ItemList), true },
		};
		/// <summary>Sizes a prefab gave that the code keeps: the thumbnails' scroll view is as tall as its list (812; the code sets its width), so a drag between the thumbnails scrolls it; the carousel's list spans a card's slot (1705 wide, Item.MOVE_AMOUNT) and the screen's height, so a flick lands on it.</summary>
		private static readonly Dictionary<Type, Vector2> PrefabSizes = new Dictionary<Type, Vector2> {
			{ typeof(Assemblies.Movie.List.ThumbnailScrollView), new Vector2(0, 812) }, { typeof(Assemblies.Movie.Preview.ItemList), new Vector2(1705, 1280) },
		};
		/// <summary>Depths prefabs gave (raycasts take the deepest first; a part's depth adds to its parents'): the cookie panel and placed parts stand before the grid cells (depth 0 to 63), the basket before a dragged part; the cake's sponge before a dragged cream icon; the carousel's cards before its list, its buttons before both, all before their container; the search's result window before the category window.</summary>
		private static readonly Dictionary<Type, float> PrefabDepths = new Dictionary<Type, float> {
			{ typeof(Assemblies.Cookie.Decoration.IconPanel), 100 }, { typeof(Assemblies.Cookie.Decoration.IconPut), 100 }, { typeof(Assemblies.Cookie.Decoration.Basket), 200 }, { typeof(Assemblies.Cake.RubCream.Sponge), 1 },
			{ typeof(Assemblies.Movie.Preview.ItemList), 1 }, { typeof(Assemblies.Movie.Preview.Item), 1 }, { typeof(Assemblies.Movie.Preview.ButtonList), 2 }, { typeof(Assemblies.Movie.Common.ButtonHome), 2 },
			{ typeof(Assemblies.Main.SearchMovie.WindowResult), 1 },
		};

		/// <summary>Components a part's prefab holds beside the part: the search lists' scrollbars hold the UI Scrollbar that their handles join to the lists' ScrollRects.</summary>
		private static readonly Dictionary<Type, Type> PrefabComponents = new Dictionary<Type, Type> {
			{ typeof(Assemblies.Main.SearchMovie.SubCategoriesScrollbar), typeof(UnityEngine.UI.Scrollbar) }, { typeof(Assemblies.Main.SearchMovie.ResultsScrollbar), typeof(UnityEngine.UI.Scrollbar) },
		};

		/// <summary>The events a part passes on to the part behind the finger (a dragged cookie part to the grid cell or the house; a carousel card a flick's down and up to its list).</summary>
		private static readonly Dictionary<Type, ZennoVik.Assemblies.Core.Rect.PenetrateEventType> PrefabPenetrates = new Dictionary<Type, ZennoVik.Assemblies.Core.Rect.PenetrateEventType> {
			{ typeof(Assemblies.Cookie.Decoration.Icon), ZennoVik.Assemblies.Core.Rect.PenetrateEventType.PointerUp | ZennoVik.Assemblies.Core.Rect.PenetrateEventType.Drag },
			{ typeof(Assemblies.Cookie.Decoration.IconPut), ZennoVik.Assemblies.Core.Rect.PenetrateEventType.PointerUp | ZennoVik.Assemblies.Core.Rect.PenetrateEventType.Drag },
			{ typeof(Assemblies.Movie.Preview.Item), ZennoVik.Assemblies.Core.Rect.PenetrateEventType.PointerDown | ZennoVik.Assemblies.Core.Rect.PenetrateEventType.PointerUp },
		};

		/// <summary>Anchors a prefab set that the code counts from: the ice area stands on the decoration screen's bottom edge (Ice.Decoration.Container.CalcTouchPos).</summary>
		private static readonly Dictionary<Type, ZennoVik.Assemblies.Core.Rect.Anchor> PrefabAnchors = new Dictionary<Type, ZennoVik.Assemblies.Core.Rect.Anchor> {
			{ typeof(Assemblies.Ice.Decoration.IceArea), ZennoVik.Assemblies.Core.Rect.Anchor.BottomCenter },
		};

		private static UnityEngine.Object Placeholder(string path, Type type)
		{
			if (type != typeof(GameObject)) return null;
			if (path.StartsWith("IncludeBinaries/") || path.StartsWith("AssetBundles/") || path.StartsWith("AssetArchives/")) {
				var kind = path.Split('/')[1];
				if (kind == "SpriteSheets") return SpriteSheet(path);
				if (kind == "RawImages") return Holding<RawImage>(path, x => x.textureNormal = new Texture2D(100, 100) { name = path });
				if (kind == "AudioItems") return Holding<AudioItem>(path, x => x.audioClip = (AudioClip)Resources.Load(path, typeof(AudioClip)));
				if (kind == "Particles") return Holding<ParticleSystem>(path, x => x.gameObject.AddComponent<ParticleSystemRenderer>());
				return null;
			}
			Type part;
			if (!Parts().TryGetValue(path, out part)) return null;
			var go = GameObject.CreateAsset(path);
			var component = go.AddComponent(part);
			Type beside;
			if (PrefabComponents.TryGetValue(part, out beside)) go.AddComponent(beside);
			var image = component as ZennoVik.Assemblies.Core.Image;
			string picture;
			if (PrefabPictures.TryGetValue(part, out picture)) {
				Serialize(component, typeof(ZennoVik.Assemblies.Core.Image), "_imageName", picture);
				// a sprite part's picture is named without its (blank) sheet: nothing to wait for
				if (image is ZennoVik.Assemblies.Core.IAssemblySprite) image.skipWaitForLoadImage = true;
			} else if (null != image) {
				image.skipWaitForLoadImage = true;
			}
			// a particle part's prefab names its particle: the blank one the seed resource list holds
			if (component is ZennoVik.Assemblies.Core.Particle) {
				Serialize(component, typeof(ZennoVik.Assemblies.Core.Particle), "_particleName", "Common/blank");
			}
			// Prepare registers a receivable part
			bool receivable;
			if (!PrefabReceivable.TryGetValue(part, out receivable)) receivable = HandlesPointer(part);
			if (component is ZennoVik.Assemblies.Core.Rect && receivable) {
				Serialize(component, typeof(ZennoVik.Assemblies.Core.Rect), "_eventReceivable", true);
			}
			ZennoVik.Assemblies.Core.Rect.PenetrateEventType penetrates;
			if (PrefabPenetrates.TryGetValue(part, out penetrates)) ((ZennoVik.Assemblies.Core.Rect)component).penetrateEventType = penetrates;
			Vector2 size;
			if (PrefabSizes.TryGetValue(part, out size)) Serialize(component, typeof(ZennoVik.Assemblies.Core.Rect), "_size", size);
			float depth;
			if (PrefabDepths.TryGetValue(part, out depth)) Serialize(component, typeof(ZennoVik.Assemblies.Core.Base), "_depth", depth);
			// a preview card's movie is named by its model after the prefab's wait for a movie: its prefab skips that wait
			if (component is Assemblies.Movie.Preview.ItemMovie) ((ZennoVik.Assemblies.Core.Movie)component).skipWaitForLoadMovie = true;
			ZennoVik.Assemblies.Core.Rect.Anchor anchor;
			if (PrefabAnchors.TryGetValue(part, out anchor)) Serialize(component, typeof(ZennoVik.Assemblies.Core.Rect), "_anchor", anchor);
			return go;
		}

		/// <summary>Serialized prefab data: the private field is set as loading a prefab sets it, with no setter run.</summary>
		private static void Serialize(Component component, Type owner, string field, object value)
		{
			owner.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
		}

		/// <summary>
		/// A prefab left the parts that take the finger receivable: those with a pointer event handler
		/// (an EventSystems handler interface, or a method, its own or a lambda's, taking PointerEventData).
		/// </summary>
		private static bool HandlesPointer(Type part)
		{
			const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			bool handles;
			if (!_handlesPointer.TryGetValue(part, out handles)) {
				handles = typeof(UnityEngine.EventSystems.IEventSystemHandler).IsAssignableFrom(part)
					|| new[] { part }.Concat(part.GetNestedTypes(all)).Any(t => t.GetMethods(all).Any(m => m.GetParameters().Any(p => p.ParameterType == typeof(UnityEngine.EventSystems.PointerEventData))));
				_handlesPointer[part] = handles;
			}
			return handles;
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
