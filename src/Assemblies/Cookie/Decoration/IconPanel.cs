/*
 * Side panel holding the decoration choices for the current process. Perform slides the panel in.
 * ShowIcons starts a coroutine that plays the process's intro voice and shows the grids that
 * process uses. The coroutine then creates the icons one per frame while the raycaster's sorting
 * is stopped. HideIcons destroys the icons and undoes the panel moves or scaling made for WallDeco
 * and Roof. Hide slides the panel out and destroys it once the tween ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using Models.Cookie;
using Assemblies.Cookie;
using UnityEngine.EventSystems;

namespace Assemblies.Cookie.Decoration
{
	public class IconPanel :
		Image, IAssemblySprite
	{
		// Single Sprite
		
		private List<Icon> iconList = new List<Icon> ();

		public override void Prepare ()
		{
			base.Prepare ();
			
			onPrepareDelegateList.Add (delegate() {
				return true;
			});
		}
		
		public override IEnumerator Perform ()
		{
			yield return StartCoroutine (base.Perform ());

			MoveToX (50, 0.5f, EaseType.easeOutBack);
		}
		
		public void ShowIcons ()
		{
			// Started by name, which lets it be stopped by name; it spreads icon creation over
			// several frames.
			StartCoroutine ("InstantiateIcon");
		}
		
		private IEnumerator InstantiateIcon ()
		{
			// Raycaster sorting stays stopped while icons are added across frames.
			Root.instance.rectRaycaster.forceStopSort = true;

			switch (Models.Cookie.Decoration.instance.nowProcess) {

			case Models.Cookie.Decoration.Process.WallColor:
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_wall_color_select");
				for (int i = 0; i < Models.Cookie.Decoration.COLOR_LIST.Count; ++ i) {
					var icon = Instantiate<Icon> ();
					icon.index = i;
					// Two columns at x -100 and 100, with rows 200 apart starting at y 300; e.g. i
					// = 3 lands at (100, 100).
					icon.position = new Vector2 (-100 + 200 * (i % 2), 300 - 200 * (i / 2));

					iconList.Add (icon);
					yield return null;
				}
				break;
			
			case Models.Cookie.Decoration.Process.WindowDoor:
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_wall_deco_select_01");
				Container.instance.ShowGridSide (true);
				for (int i = 0; i < 6; ++ i) {
					var icon = Instantiate<Icon> ();
					icon.scale *= 0.8f;
					icon.index = i;
					// Rows here are 350 apart; e.g. i = 5 lands at (110, -450).
					icon.position = new Vector2 (-110 + 220 * (i % 2), 250 - 350 * (i / 2));

					iconList.Add (icon);
					yield return null;
				}
				break;


			case Models.Cookie.Decoration.Process.WallDeco:
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_wall_deco_select_03");
				// WallDeco shifts the panel 100 right and scales it to 0.75; HideIcons reverses
				// both.
				MoveByX (100, 1.0f);
				ScaleTo (Vector3.one * 0.75f, 1.0f);
				Container.instance.ShowGridSide (false);
				for (int i = 0; i < 10; ++ i) {
					var icon = Instantiate<Icon> ();
					icon.index = i;
					icon.position = new Vector2 (-100 + 200 * (i % 2), 300 - 200 * (i / 2));

					iconList.Add (icon);
					yield return null;
				}
				break;
			
			case Models.Cookie.Decoration.Process.Pillar:
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_pillar_select_01");
				for (int i = 0; i < 4; ++ i) {
					var icon = Instantiate<Icon> ();
					icon.index = i;
					icon.position = new Vector2 (-100 + 200 * (i % 2), 150 - 500 * (i / 2));

					iconList.Add (icon);
					yield return null;
				}
				break;
			
			case Models.Cookie.Decoration.Process.Roof:
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_roof_select_01");
				// Roof raises the panel by 350, which HideIcons reverses, and uses one column with
				// icons 260 apart.
				MoveByY (350, 1.0f);
				for (int i = 0; i < 4; ++ i) {
					var icon = Instantiate<Icon> ();
					icon.index = i;
					icon.position = new Vector2 (0, 300 - 260 * i);

					iconList.Add (icon);
					yield return null;
				}
				break;
			
			case Models.Cookie.Decoration.Process.Garden:
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_garden_select_01");
				Container.instance.ShowGridGarden ();
				for (int i = 0; i < 5; ++ i) {
					var icon = Instantiate<Icon> ();
					icon.index = i;
					// Five icons leave the last one alone in its row; i = 4 lands at (-110, -400).
					icon.position = new Vector2 (-110 + 220 * (i % 2), 300 - 350 * (i / 2));

					iconList.Add (icon);
					yield return null;
				}
				break;
			}

			// Sorting resumes only if the side grids are prepared; otherwise it is stopped again.
			Root.instance.rectRaycaster.forceStopSort = false;

			if (!Container.instance.isPreparedGridSide) {
				Root.instance.rectRaycaster.forceStopSort = true;
			}
		}
		
		public void HideIcons ()
		{
			// Each icon destroys its own object, then the list is emptied so a later ShowIcons
			// starts fresh.
			foreach (var icon in iconList) {
				icon.Hide ();
			}
			iconList.Clear ();

			// Reverses the move and scale applied in InstantiateIcon for WallDeco and Roof; this
			// reads the current process, so it must run before the process changes.
			if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
				MoveByX (-100, 1.0f);
				ScaleTo (Vector3.one, 1.0f);
			} else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.Roof) {
				MoveByY (-350, 1.0f);
			}
		}
		
		public void Hide ()
		{
			MoveToX (-500, 0.5f, EaseType.easeInBack);
			// Destruction is delayed 0.55 seconds, just past the 0.5-second slide-out.
			GameObject.Destroy (gameObject, 0.55f);
		}
	}
}
