/*
 * Information screen container. Perform adds the background and the announcement dialog and binds
 * Escape to Hide. Hide waits the given delay, fades the container out over 0.25 s, then removes it
 * from the root. The close button, Escape, and the dialog's nothing and error paths all go through
 * Hide.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using UnityEngine;

namespace Assemblies.Main.Information
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		#region Instance

		private static Container _instance;
		public static Container instance{
			get {
				return _instance;
			}
		}
		
		#endregion

		public override void Awake	()
		{
			_instance = this;
		}

		
		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());
			this.Instantiate<Background>();
			this.Instantiate<Dialog>();
			Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, OnBackKeyDown);
		}

		private bool OnBackKeyDown()
		{
			Hide();
			return true;
		}

		/// <summary>
		/// With the default delay the screen is gone after 0.5 s. Dialog passes 3 s so its message
		/// stays readable, for 3.25 s in total.
		/// </summary>
		public void Hide(float duration=0.25f)
		{
			this.sequence
			.InitOrLoad("HideInformationScreen", false)
				.Wait(duration)
				.FadeOutWithWait(this, 0.25f)
				.Add(() => {
				Root.instance.HideContainer<Container>();
			})
				.Run();
		}
	}
}
