/*
 * Swaps scenes behind an animated cover. ToggleScene records the active and target scene names in
 * static fields and loads the Transition scene additively. That scene's Root then picks a stencil
 * from the two names and shows the main container, whose Perform calls Transition. Transition runs
 * a timed sequence: it shows the cover, swaps the scenes, waits for the new scene's root to finish
 * performing, hides the cover and unloads itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;

using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Transition {
	public class Root : ZennoVik.Assemblies.Core.Root
	{
		private const string TRANSITION_SCENE_NAME = "Transition";
		
		private static string _currentSceneName = string.Empty;
		private static string _nextSceneName = string.Empty;
		private static readonly Dictionary<string, Main.StencilType> STENCIL_TYPE_MAP = new Dictionary<string, Main.StencilType>()
		{
			 {"Cake", Main.StencilType.Flower}
			,{"Ice", Main.StencilType.Star}
			,{"Cookie", Main.StencilType.Hat}
			,{"LunchPlate", Main.StencilType.Heart}
		};
		
		private static Root _instance = null;
		
		public static Root instance { get { return _instance; } }
		
		public override void Awake() {
			base.Awake();
			
			_instance = this;
			Root.currentRoot = this;
		}
		
		public override void Prepare()
		{
			base.Prepare();
		}
		
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			// The next scene's mapping wins over the current one's, and Ribbon is the fallback.
			// Cake to Ice gives Star, Cake to an unmapped scene gives Flower, and two unmapped
			// scenes give Ribbon.
			Main.StencilType stencilType = Main.StencilType.Ribbon;

			if (STENCIL_TYPE_MAP.ContainsKey(_currentSceneName))
			{
				stencilType = STENCIL_TYPE_MAP[_currentSceneName];
			}

			if (STENCIL_TYPE_MAP.ContainsKey(_nextSceneName))
			{
				stencilType = STENCIL_TYPE_MAP[_nextSceneName];
			}
			
			ShowContainer<Main.Container>(x =>
			{
				x.stencilType = stencilType;
			});
		}
		
		public void Transition() 
		{
			sequence.Init(TRANSITION_SCENE_NAME, false)
					.Add(() =>
					{
						GetContainer<Main.Container>().Show();
					})
					
					.Wait(1.5f)
					
					.Add(() =>
					{
						// This step runs after the 1.5 s wait, which is longer than the 1 s
						// stencil shrink, so the old scene unloads only once that tween has ended.
						SceneManager.UnloadScene(_currentSceneName);
						SceneManager.LoadSceneAsync(_nextSceneName, LoadSceneMode.Additive);
					})
					
					.WaitForResult(() =>
					{
						// Polls until the next scene is loaded and one of its root objects carries
						// a Root whose performed flag is set.
						if (!SceneManager.GetSceneByName(_nextSceneName).isLoaded)
						{
							return false;
						}
							
						var gameObjects = SceneManager.GetSceneByName(_nextSceneName).GetRootGameObjects();
						
						foreach (var gameObject in gameObjects)
						{
							if (gameObject.HasComponent<ZennoVik.Assemblies.Core.Root>() && gameObject.GetComponent<ZennoVik.Assemblies.Core.Root>().performed)
							{
								return true;
							}
						}
						
						return false;
					})
					
					.Add(() =>
					{
						SceneManager.SetActiveScene(SceneManager.GetSceneByName(_nextSceneName));
						
						GetContainer<Main.Container>().Hide();
					})
					
					.Wait(1.5f)
					
					.Add(() =>
					{
						_currentSceneName = string.Empty;
						_nextSceneName = string.Empty;
						
						SceneManager.UnloadScene(TRANSITION_SCENE_NAME);
					})
					.Run();
		}

		public static void ToggleScene(string sceneName)
		{
			_currentSceneName = SceneManager.GetActiveScene().name;
			_nextSceneName = sceneName;
			
			SceneManager.LoadSceneAsync(TRANSITION_SCENE_NAME, LoadSceneMode.Additive);
		}
	}
}
