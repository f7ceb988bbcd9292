/*
 * Shows the progress gauge for one decoration step. Perform builds three children: a GaugeMask
 * that draws the fill, an OK button linked back to this gauge, and an NG button. Progress is
 * called with a fill rate. At 1 or more it sets canNext, hides the NG button and plays a
 * completion voice chosen by the current process. Below 1 it clears canNext and shows NG. The OK
 * button reads canNext and, when it is set, advances the process and destroys this gauge.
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
	public class Gauge :
		Image, IAssemblySprite
	{
		// Single Sprite

		private bool doneInProgressVoiceHalf;

		/// <summary>
		/// Set the first time the WallDeco or Garden completion voice plays, so later full-rate
		/// calls do not replay it; nothing resets it while the gauge lives.
		/// </summary>
		private bool doneInProgressVoice;
		private bool _canNext = false;
		public bool canNext
		{
			get { return _canNext; }
		}

		private GaugeMask mask;

		private GaugeButtonNG buttonNg;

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

			// Progress uses mask and buttonNg, so it must not be called before Perform has created
			// them.
			mask = Instantiate<GaugeMask> ();

			// The OK button's prepare check returns false until parent is assigned here.
			Instantiate<GaugeButtonOK> ().parent = this;

			buttonNg = Instantiate<GaugeButtonNG> ();
		}

		public void Progress (float rate, int colorIndex)
		{
			if (rate >= 1.0f) {
				_canNext = true;
				buttonNg.Hide ();

				switch (Models.Cookie.Decoration.instance.nowProcess) {
				case Models.Cookie.Decoration.Process.WallColor:
					SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_wall_color_done");
					break;
				
				case Models.Cookie.Decoration.Process.WindowDoor:
					SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_done");
					break;
				
				case Models.Cookie.Decoration.Process.WallDeco:
					if (!doneInProgressVoice) {
						doneInProgressVoice = true;
						SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_done");
					}
					break;

				case Models.Cookie.Decoration.Process.Pillar:
					// Pillar and Roof chain two voices, each followed by a 3-second wait and a
					// wait for the voice to end.
					sequence
						.InitOrLoad ("PillarVoice")
						.PlayVoice ("Cookie/Decoration/VO_cookiehouse_pillar_select_02")
						.Wait (3.0f)
						.WaitForFinishPlayVoice ()
						.PlayVoice ("Cookie/Decoration/VO_done")
						.Wait (3.0f)
						.WaitForFinishPlayVoice ()
						.Run ();
					break;

				case Models.Cookie.Decoration.Process.Roof:
					sequence
						.InitOrLoad ("RoofVoice")
						.PlayVoice ("Cookie/Decoration/VO_cookiehouse_roof_select_02")
						.Wait (3.0f)
						.WaitForFinishPlayVoice ()
						.PlayVoice ("Cookie/Decoration/VO_done")
						.Wait (3.0f)
						.WaitForFinishPlayVoice ()
						.Run ();
					break;

				case Models.Cookie.Decoration.Process.Garden:
					if (!doneInProgressVoice) {
						doneInProgressVoice = true;
						SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_garden_select_02");
					}
					break;
				}
			} else {
				_canNext = false;
				buttonNg.Show ();
			}

			// The halfway voice plays once, only during WallDeco, on the first call whose rate
			// reaches 0.5; e.g. rates 0.3, 0.6, 0.8 play it on the 0.6 call.
			if (!doneInProgressVoiceHalf && rate >= 0.5f && Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
				doneInProgressVoiceHalf = true;
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice ("Cookie/Decoration/VO_cookiehouse_wall_deco_select_02");
			}
			
			// Runs on every call, after the voice logic, so the fill animates whether or not the
			// rate reached 1.
			mask.Progress (rate, colorIndex);
		}
		
		/// <summary>
		/// Destroys the whole gauge object; GaugeButtonOK calls this right after advancing the
		/// process.
		/// </summary>
		public void Hide ()
		{
			GameObject.Destroy (gameObject);
		}
	}
}
