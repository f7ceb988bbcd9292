/*
 * Roof sprite that only counts as placed after Show sets isPut. From then on, every hold-on
 * emission adds its image name to the container's hold-on list. During the correct check it dims
 * to half alpha. On the roof appeal stream it flashes and spawns stars if its name is a selected
 * subject, and it fades back in when the check finishes.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UniRx;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace Assemblies.Cookie.Decoration
{
	public class Roof : Image, IAssemblySprite
	{
		/// <summary>
		/// False until Show runs, so an unshown roof adds nothing on hold-on.
		/// </summary>
		private bool isPut;

		public Roof()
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
			// Unlike IconPut, this is not limited to the first emission, so each hold-on adds the
			// name again.
			Container.instance.HoldOnAsObservable().Subscribe(delegate
			{
				if (isPut)
				{
					Container.instance.AddHoldOnPutList(imageName);
				}
			}).AddTo(gameObject);

			Container.instance.PrepareCorrectCheckAsObservable().Subscribe(delegate
			{
				AlphaTo(0.5f, 1f, EaseType.linear);
			}).AddTo(gameObject);
			Container.instance.CorrectAppealRoofAsObservable().Subscribe(delegate
			{
				if (Models.Cookie.Decoration.instance.subjectSelectedList.Contains(imageName))
				{
					sequence.InitOrLoad("Appeal").
						AlphaToWithWait(this, 1f, 0.1f, EaseType.linear).
						AlphaToWithWait(this, 0.5f, 0.1f, EaseType.linear).
						Wait(0.25f).
						AlphaToWithWait(this, 1f, 0.1f, EaseType.linear).
						AlphaToWithWait(this, 0.5f, 0.1f, EaseType.linear).
						Wait(0.25f).
						AlphaToWithWait(this, 1f, 0.1f, EaseType.linear).
						Add(delegate
						{
							Instantiate<ParticleCorrectStars>();
						}).
						Wait(1f).
						AlphaToWithWait(this, 0.5f, 0.1f, EaseType.linear).
						Run();
				}
			}).AddTo(gameObject);
			Container.instance.FinishCorrectCheckAsObservable().Subscribe(delegate
			{
				FadeIn(0.5f, EaseType.linear);
			}).AddTo(gameObject);
		}

		public void Show(int index)
		{
			isPut = true;
			// Index is zero-based; index 0 gives "roof01".
			imageName = "roof{0:D2}".Sprintf(index + 1);
			alpha = 1f;
		}
	}
}
