/*
 * Sponge base of the house. After appearing it creates the left, right and top walls, plays a
 * rise-and-squash animation, and then advances the container to the next process. Pointer down
 * clears the selected icon. Pointer up applies whichever icon is selected at that moment,
 * according to the current process. Wall colour tints all three walls with the icon's index, while
 * pillar and roof show those parts; each case reports full progress to the gauge.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using UniRx;

namespace Assemblies.Cookie.Decoration
{
	public class Sponge : Image, IAssemblySprite
	{
		private Wall wallLeft;
		private Wall wallRight;
		private Wall wallTop;

		public Sponge()
			: base()
		{
		}

		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate
			{
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			// Each wall gets its side straight after creation, since Wall's prepare check rejects
			// Side.Unknown.
			wallLeft = Instantiate<Wall>();
			wallLeft.side = Wall.Side.Left;
			wallRight = Instantiate<Wall>();
			wallRight.side = Wall.Side.Right;
			wallTop = Instantiate<Wall>();
			wallTop.side = Wall.Side.Top;

			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
			AddEventHandler(EventTriggerType.PointerUp, OnPointerUp);
			AddEventHandler(EventTriggerType.Drag, delegate { });
			AddEventHandler(EventTriggerType.BeginDrag, delegate { });
			AddEventHandler(EventTriggerType.EndDrag, delegate { });

			// The sponge rises to y 100 over 0.5 s, waits 0.4 s, then squashes to 1.2 x 0.8 and
			// back in 0.1 s steps. NextProcess is called only after this animation ends.
			sequence.InitOrLoad("Init").
				MoveToY(this, 100f, 0.5f, EaseType.easeOutSine).
				Wait(0.4f).
				ScaleToWithWait(this, new Vector3(1.2f, 0.8f, 1f), 0.1f).
				ScaleToWithWait(this, Vector3.one, 0.1f).
				Add(delegate
				{
					Container.instance.NextProcess();
				}).
				Run();

			Container.instance.PrepareCorrectCheckAsObservable().Subscribe(delegate
			{
				AlphaTo(0.5f, 1f, EaseType.linear);
			}).AddTo(gameObject);
			Container.instance.FinishCorrectCheckAsObservable().Subscribe(delegate
			{
				FadeIn(0.5f, EaseType.linear);
			}).AddTo(gameObject);
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			Container.instance.nowSelectedIcon = null;
		}

		private void OnPointerUp(PointerEventData eventData)
		{
			if (Container.instance.nowSelectedIcon != null)
			{
				switch (Models.Cookie.Decoration.instance.nowProcess)
				{
				case Models.Cookie.Decoration.Process.WallColor:
					wallLeft.SetColor(Container.instance.nowSelectedIcon.index);
					wallRight.SetColor(Container.instance.nowSelectedIcon.index);
					wallTop.SetColor(Container.instance.nowSelectedIcon.index);
					// Wall colour passes the chosen colour index to the gauge, while pillar and
					// roof pass -1.
					Container.instance.ProgressGauge(1f, Container.instance.nowSelectedIcon.index);
					break;
				case Models.Cookie.Decoration.Process.Pillar:
					Container.instance.ShowPillar();
					Container.instance.ProgressGauge(1f, -1);
					break;
				case Models.Cookie.Decoration.Process.Roof:
					Container.instance.ShowRoof();
					Container.instance.ProgressGauge(1f, -1);
					break;
				}
			}
		}
	}
}
