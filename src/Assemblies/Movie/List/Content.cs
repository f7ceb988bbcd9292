/*
 * Tracks whether the movie list shows the character list or the thumbnail list, builds that
 * screen's child elements, and slides itself vertically between the two. Input elements call the
 * two move methods, and children subscribe to the two observables to switch their event handling
 * when the shown list changes.
 */
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;

using ZennoVik.Tweens;

namespace Assemblies.Movie.List {
	public class Content : ZennoVik.Assemblies.Core.Rect {
		/// <summary>
		/// Starts at CharacterList and changes only when a move tween ends.
		/// </summary>
		private ReactiveProperty<ViewportType> _rpViewportType = new ReactiveProperty<ViewportType>(ViewportType.CharacterList);

		public enum ViewportType
		{
			CharacterList = 1,
			ThumbnailList = 2
		}

		/// <summary>
		/// ThumbnailBlocker clears this on finger down, and FlickReceiver sets both flags back on
		/// finger up.
		/// </summary>
		public ReactiveProperty<bool> rpCharacterScrollViewEnabled = new ReactiveProperty<bool>(true);
		public bool characterScrollViewEnabled {
			get { return rpCharacterScrollViewEnabled.Value; }
			set { if (rpCharacterScrollViewEnabled.Value != value) rpCharacterScrollViewEnabled.Value = value; }
		}

		public ReactiveProperty<bool> rpThumbnailScrollViewEnabled = new ReactiveProperty<bool>(true);
		public bool thumbnailScrollViewEnabled {
			get { return rpThumbnailScrollViewEnabled.Value; }
			set { if (rpThumbnailScrollViewEnabled.Value != value) rpThumbnailScrollViewEnabled.Value = value; }
		}

		public override void Prepare() {
			base.Prepare();

			// Always ready; the content takes the list container's size.
			onPrepareDelegateList.Add(() => {
				size = Container.instance.size;
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<Background>();
			Instantiate<ThumbnailListBackground>();

			Instantiate<FlickReceiver>();

			Instantiate<CharacterBlocker>();
			Instantiate<ThumbnailBlocker>();

			Instantiate<CharacterScrollView>();
			Instantiate<ThumbnailScrollView>();

			Instantiate<Curtain>();
			Instantiate<CurtainString>();
			Instantiate<ButtonPreview>();
		}

		public System.IObservable<UniRx.Unit> OnCharacterListEnabled() {
			// A UniRx ReactiveProperty replays its current value to each new subscriber, so a
			// subscriber is told at once if the character list is already shown.
			return _rpViewportType.Where(x => x == ViewportType.CharacterList).Select(_ => UniRx.Unit.Default);
		}

		public System.IObservable<UniRx.Unit> OnThumbnailListEnabled() {
			return _rpViewportType.Where(x => x == ViewportType.ThumbnailList).Select(_ => UniRx.Unit.Default);
		}

		public void MoveViewportToThumbnailList() {
			if (_rpViewportType.Value == ViewportType.ThumbnailList)
				return;

			// Container events stay frozen for the slide and are melted before the type is set.
			// The target y is 1542 minus the screen height: a 1334-high screen moves the content
			// to 208 over 0.25 s.
			sequence.InitOrLoad("MoveViewportToThumbnailList").Add(() => {
                Container.instance.FreezeEventReceivable();
            }).MoveToYWithWait(this, 1542 - Root.instance.screenDimension.y, 0.25f, EaseType.easeOutBounce).Add(() => {
                Container.instance.MeltEventReceivable();
				_rpViewportType.Value = ViewportType.ThumbnailList;
			}).Run();
		}

		public void MoveViewportToCharacterList() {
			if (_rpViewportType.Value == ViewportType.CharacterList)
				return;

			sequence.InitOrLoad("MoveViewportToCharacterList").Add(() => {
				Container.instance.FreezeEventReceivable();
			}).MoveToYWithWait(this, 0, 0.25f, EaseType.easeOutBounce).Add(() => {
                Container.instance.MeltEventReceivable();
				_rpViewportType.Value = ViewportType.CharacterList;
			}).Run();
		}
	}
}
