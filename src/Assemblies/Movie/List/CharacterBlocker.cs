/*
 * Builds the character strip of the movie list and its supporting objects. The Container loads the
 * movie list and creates the Content, which the other pieces find through
 * ListExtension.GetContent. The scroll view adds a horizontal ScrollRect. The viewport and the
 * list register with that ScrollRect, and the list creates one Character per entry of a fixed type
 * list. On layouts flagged as similar to a tablet the strip simply scrolls. Elsewhere the blocker
 * and the scroll view take turns receiving events as the Content switches between the character
 * list and the thumbnail list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UniRx;
using ZennoVik;
using ZennoVik.Libraries;



namespace Assemblies.Movie.List
{
	public class CharacterBlocker : ZennoVik.Assemblies.Core.Rect
	{
		public CharacterBlocker()
		{
		}



		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() =>
			{



				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// On tablet-like layouts the blocker stops receiving events and subscribes to nothing.
			if (Root.instance.isSimilarTablet)
			{
				eventReceivable = false;

				yield break;
			}

			// A finger down turns off the thumbnail scroll view on the Content, and a single tap
			// asks the Content to move its viewport to the character list.
			this.OnFingerDownAsObservable(true).Subscribe(_ =>
			{
				ListExtension.GetContent(this).thumbnailScrollViewEnabled = false;
			});

			// Below, the blocker is switched off while the character list is active and back on
			// when the thumbnail list is active. The where clauses recheck the tablet flag each
			// time a value arrives.
			this.OnSingleTapAsObservable(true).Subscribe(_ =>
			{
				ListExtension.GetContent(this).MoveViewportToCharacterList();
			});

			(from x in ListExtension.GetContent(this).OnCharacterListEnabled() where !Root.instance.isSimilarTablet select x).Subscribe(DeactivateEventReceivable);
			(from x in ListExtension.GetContent(this).OnThumbnailListEnabled() where !Root.instance.isSimilarTablet select x).Subscribe(ActivateEventReceivable);

		}
	}

	public class CharacterList : ZennoVik.Assemblies.Core.Rect
	{
		public CharacterList()
		{
		}

		/// <summary>
		/// Fixed display order of the ten character types; CharacterList creates one Character per
		/// entry, in this order.
		/// </summary>
		private static readonly System.Collections.Generic.List<Models.Movie.CharacterType> characterList = new System.Collections.Generic.List<Models.Movie.CharacterType> {

			Models.Movie.CharacterType.HelloKitty,
			Models.Movie.CharacterType.MyMelody,
			Models.Movie.CharacterType.LittleTwinStars,
			Models.Movie.CharacterType.Cinnamon,
			Models.Movie.CharacterType.PomPomPurin,
			Models.Movie.CharacterType.Charmmy,
			Models.Movie.CharacterType.SugerBunnies,
			Models.Movie.CharacterType.Keroppi,
			Models.Movie.CharacterType.BadTZMaru,
			Models.Movie.CharacterType.Others
		};

		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() =>
			{



				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// The initializer captures index and increments it on each call, so characters are
			// numbered 0 to 9 in the order the initializers run. Each foreach iteration captures
			// its own characterType.
			var index = 0;

			foreach (var characterType in characterList)
			{
				Instantiate<Character>(x =>
				{
					x.index = index++;
					x.characterType = characterType;
				});
			}

			// Viewportを設定
			gameObject.GetComponentInParent<UnityEngine.UI.ScrollRect>().content = rect;
			// Once the list is the ScrollRect content, the scroll position is reset to 0, the left
			// edge.
			gameObject.GetComponentInParent<UnityEngine.UI.ScrollRect>().horizontalNormalizedPosition = 0f;
		}
	}



	public class CharacterScrollView : ZennoVik.Assemblies.Core.Rect
	{
		public CharacterScrollView()
		{
		}



		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() =>
			{






				// Unlike the thumbnail scroll view, this one spans the full screen width.
				size = new Vector2(Root.instance.screenDimension.x, size.y);
				gameObject.AddComponent<UnityEngine.UI.ScrollRect>(x =>
				{
					x.movementType = UnityEngine.UI.ScrollRect.MovementType.Elastic;
					x.horizontal = true;
					x.vertical = false;
				});

				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			Instantiate<CharacterViewport>();

			// On tablet-like layouts, scrolling and event receiving stay on permanently. Elsewhere
			// the ScrollRect follows the Content's character-scroll flag, and events turn on with
			// the character list and off with the thumbnail list, the reverse of CharacterBlocker.
			if (Root.instance.isSimilarTablet)
			{
				gameObject.GetComponent<UnityEngine.UI.ScrollRect>().enabled = true;
				eventReceivable = true;
			}
			else
			{
				ListExtension.GetContent(this).rpCharacterScrollViewEnabled.Subscribe(x =>
				{
					gameObject.GetComponent<UnityEngine.UI.ScrollRect>().enabled = x;
				});

				ListExtension.GetContent(this).OnCharacterListEnabled().Subscribe(ActivateEventReceivable);
				ListExtension.GetContent(this).OnThumbnailListEnabled().Subscribe(DeactivateEventReceivable);
			}
		}
	}



	public class CharacterViewport : ZennoVik.Assemblies.Core.Rect
	{
		public CharacterViewport()
		{
		}



		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() =>
			{



				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// The list is created first, then this object becomes the viewport of the ScrollRect
			// found in its parents.
			Instantiate<CharacterList>();

			// ScrollRectのViewportを設定
			gameObject.GetComponentInParent<UnityEngine.UI.ScrollRect>().viewport = rect;
		}
	}

	public class Container : ZennoVik.Assemblies.Core.Container
	{
		private Models.Movie.List _modelList = new Models.Movie.List();
		/// <summary>
		/// Set in Awake, so instance refers to the most recently awakened list Container and is
		/// null before any has awakened.
		/// </summary>
		private static Container _instance = null;

		public Container()
		{
		}

		static Container()
		{
		}

		public static Container instance
		{
			get
			{
				return _instance;
			}
		}

		public Models.Movie.List modelList
		{
			get { return _modelList; }
			set
			{
				if (_modelList != value)
				{
					_modelList = value;
				}
			}
		}

		public override void Awake()
		{
			_instance = this;
		}

		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() =>
			{
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			Root.instance.keyEventManager.RegisterKeyUpEventHandler(
				this,
				KeyCode.Escape,
				Root.instance.ConfirmBackToHome);

			Instantiate<Content>();
			Instantiate<Assemblies.Movie.Common.ButtonHome>();

			// Purchased users get the normal list with the New order type, and others get it with
			// the Sample order type.
			modelList.LoadMovieList(
				Models.Movie.List.Type.Normal,
				(DAO.Prefs.Purchasing.IsPurchased()) ?
				Models.Movie.List.OrderType.New :
				Models.Movie.List.OrderType.Sample);

			ZennoVik.Assemblies.Core.Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, OnBackKeyDown);
		}

		/// <summary>
		/// Escape handler: asks the root to confirm going back home, then always returns true.
		/// </summary>
		private bool OnBackKeyDown()
		{
			Root.instance.ConfirmBackToHome();

			return true;
		}
	}

	public static class ListExtension
	{
		/// <summary>
		/// Searches the caller's object and its ancestors for the list Content and returns null
		/// when none is found.
		/// </summary>
		public static Assemblies.Movie.List.Content GetContent(this ZennoVik.Assemblies.Core.Base self)
		{
			return self.gameObject.GetComponentInParent<Assemblies.Movie.List.Content>();
		}
	}
}
