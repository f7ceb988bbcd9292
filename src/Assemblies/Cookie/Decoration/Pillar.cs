/*
 * Pillar sprite placed at a fixed position chosen by its side, which must be set before the
 * prepare check passes. It dims to half alpha when the correct check starts and fades back in when
 * the check ends. Show switches it to a numbered pillar image at full alpha.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UniRx;
using ZennoVik.Tweens;

namespace Assemblies.Cookie.Decoration
{
	public class Pillar : Image, IAssemblySprite
	{
		public enum Side
		{
			Left,
			Center,
			Right,
			Unknown,
		}

		public Pillar.Side side = Pillar.Side.Unknown;

		public Pillar()
			: base()
		{
		}

		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate
			{
				if (side == Side.Unknown)
				{
					return false;
				}
				switch (side)
				{
				case Side.Left:
					position = new Vector3(-530f, 0f, 0f);
					break;
				case Side.Center:
					position = new Vector3(150f, -200f, 0f);
					// Only the centre pillar gets a fixed sorting order; the other sides keep
					// their default.
					sortingOrder = 195;
					break;
				case Side.Right:
					position = new Vector3(510f, 0f, 0f);
					break;
				}
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			Container.instance.PrepareCorrectCheckAsObservable().Subscribe(delegate
			{
				AlphaTo(0.5f, 1f, EaseType.linear);
			}).AddTo(gameObject);
			Container.instance.FinishCorrectCheckAsObservable().Subscribe(delegate
			{
				FadeIn(0.5f, EaseType.linear);
			}).AddTo(gameObject);
		}

		public void Show(int index)
		{
			// Index is zero-based; index 0 gives "pillar01".
			imageName = "pillar{0:D2}".Sprintf(index + 1);
			alpha = 1f;
		}
	}
}
