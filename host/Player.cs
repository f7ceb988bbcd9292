// The start: does what the Unity player does for this game and no more. It fills the scene table
// (each scene is a GameObject holding its Root), loads "Main" as the built player would, runs
// frames on simulated time and plays the commands a person types (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Player
	{
		/// <summary>Scene name to the type of the Root its one GameObject holds.</summary>
		public static readonly Dictionary<string, Type> Scenes = new Dictionary<string, Type>
		{
			{ "Main",       typeof(Assemblies.Main.Root) },
			{ "Transition", typeof(Assemblies.Transition.Root) },
			{ "Cake",       typeof(Assemblies.Cake.Root) },
			{ "Ice",        typeof(Assemblies.Ice.Root) },
			{ "Cookie",     typeof(Assemblies.Cookie.Root) },
			{ "LunchPlate", typeof(Assemblies.LunchPlate.Root) },
			{ "Movie",      typeof(Assemblies.Movie.Root) },
		};

		/// <summary>Simulated seconds run after each command so that its effects show.</summary>
		public const float SETTLE_SECONDS = 0.5f;

		/// <summary>Fills the scene table and loads the first scene, as the built player does.</summary>
		public static void Boot(string firstScene = "Main")
		{
			foreach (var scene in Scenes)
			{
				var rootType = scene.Value;
				var depth = scene.Key == "Transition" ? 1 : 0;
				SceneManager.Register(scene.Key, s => Build(rootType, depth));
			}
			SceneManager.LoadScene(firstScene);
			PlayerLoop.RunFrame();
		}

		/// <summary>
		/// What a scene file holds: a GameObject with the scene's Root and the child "Camera" the
		/// Root looks for (the Transition overlay's camera in front).
		/// </summary>
		private static void Build(Type rootType, int cameraDepth)
		{
			var root = new GameObject("Root");
			root.SetActive(false);
			var camera = new GameObject("Camera").AddComponent<Camera>();
			camera.orthographic = true;
			camera.depth = cameraDepth;
			camera.transform.SetParent(root.transform, false);
			root.AddComponent(rootType);
			root.SetActive(true);
		}

		/// <summary>Plays one command line; returns false when the program should end.</summary>
		public static bool Execute(string line, TextWriter output)
		{
			var words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			switch (words[0].ToLowerInvariant())
			{
			case "quit":
				return false;
			case "wait":
				PlayerLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				return !PlayerLoop.quitRequested;
			case "tap":
				Report(output, line, PointerInput.Tap(Find(words[1])));
				break;
			case "drag":
				Report(output, line, PointerInput.Drag(Find(words[1]), new Vector2(ParseFloat(words[2]), ParseFloat(words[3]))));
				break;
			case "drop":
				Report(output, line, PointerInput.Drop(Find(words[1]), Find(words[2])));
				break;
			case "key":
				Input.PressKey(words[1].ToLowerInvariant() == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "link":
				Report(output, line, AndroidWebView.FollowLink(words[1]));
				break;
			case "show":
				Show(output);
				return true;
			default:
				output.WriteLine("? unknown command: " + words[0]);
				return true;
			}
			PlayerLoop.Run(SETTLE_SECONDS);
			return !PlayerLoop.quitRequested;
		}

		/// <summary>
		/// The active object a person would mean by NAME: its GameObject name, the last part of that
		/// name, the text its label shows, or the class of one of its components; the most recently made
		/// one wins.
		/// </summary>
		public static GameObject Find(string name)
		{
			// NAME#N: the N-th (from 0) of the matching objects in the order `show` lists them
			var hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out var n)) return ActiveObjects().Where(o => Matches(o, name.Substring(0, hash))).ElementAtOrDefault(n);
			return ActiveObjects().LastOrDefault(o => Matches(o, name));
		}

		private static bool Matches(GameObject o, string name)
		{
			return o.name == name || o.name.EndsWith("/" + name) || Enumerable.Range(0, o.transform.childCount).Any(i => Shows(o.transform.GetChild(i).gameObject, name))
				|| o.GetComponents<Component>().Any(c => c != null && c.GetType().Name == name);
		}

		private static bool Shows(GameObject o, string text)
		{
			var label = o.GetComponent<UnityEngine.UI.Text>();
			return label != null && label.text == text;
		}

		private static IEnumerable<GameObject> ActiveObjects()
		{
			var all = new List<GameObject>();
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects()) Collect(root.transform, all);
			}
			return all;
		}

		private static void Collect(Transform t, List<GameObject> into)
		{
			if (!t.gameObject.activeInHierarchy) return;
			into.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), into);
		}

		private static void Report(TextWriter output, string line, bool done)
		{
			if (!done) output.WriteLine("? nothing to " + line.Trim());
		}

		/// <summary>Prints the active objects with the images and texts they show.</summary>
		public static void Show(TextWriter output)
		{
			foreach (var o in ActiveObjects())
			{
				var text = new StringBuilder();
				int depth = 0;
				for (var p = o.transform.parent; p != null; p = p.parent) depth++;
				text.Append(new string(' ', depth * 2)).Append(o.name);
				var image = o.GetComponent<UnityEngine.UI.Image>();
				var part = o.GetComponent<ZennoVik.Assemblies.Core.Image>();
				if (part != null && !string.IsNullOrEmpty(part.imageName)) text.Append("  [image ").Append(part.imageName).Append(']');
				else if (image != null && image.sprite != null) text.Append("  [image ").Append(image.sprite.name).Append(']');
				var raw = o.GetComponent<UnityEngine.UI.RawImage>();
				if (raw != null && raw.texture != null) text.Append("  [image ").Append(raw.texture.name).Append(']');
				var label = o.GetComponent<UnityEngine.UI.Text>();
				if (label != null && !string.IsNullOrEmpty(label.text)) text.Append("  \"").Append(label.text).Append('"');
				output.WriteLine(text.ToString());
			}
			if (AndroidWebView.visible) output.WriteLine("WebView " + AndroidWebView.url + "  links: " + string.Join(" ", AndroidWebView.links));
		}

		private static float ParseFloat(string s)
		{
			return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			Player.Boot();
			string line;
			while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
			{
				if (!Player.Execute(line, Console.Out)) break;
			}
			Console.WriteLine(PlayerLoop.quitRequested ? "The game quit." : "Bye.");
			return 0;
		}
	}
}
