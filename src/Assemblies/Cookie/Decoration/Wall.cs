/*
 * One face of the house wall. Its side must be set before the prepare check passes, and that side
 * picks the anchor, pivot, offset and image name. SetColor tints it from the same decoration
 * colour list that IconPut uses for wall-colour icons, so an icon index maps to the same colour on
 * icon and wall. It dims during the correct check and fades back afterwards.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UniRx;
using ZennoVik.Tweens;
using Models.Cookie;

namespace Assemblies.Cookie.Decoration
{
	public class Wall : Image, IAssemblySprite
	{
		public enum Side
		{
			Top,
			Left,
			Right,
			Unknown,
		}

		public Wall.Side side = Wall.Side.Unknown;

		public Wall()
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
				case Side.Top:
					anchor = ZennoVik.Assemblies.Core.Rect.Anchor.TopCenter;
					pivot = ZennoVik.Assemblies.Core.Rect.Pivot.TopCenter;
					// Offsets are measured from the chosen anchor and pivot, not from the centre.
					position = new Vector2(-10f, 0f);
					break;
				case Side.Left:
					anchor = ZennoVik.Assemblies.Core.Rect.Anchor.BottomLeft;
					pivot = ZennoVik.Assemblies.Core.Rect.Pivot.BottomLeft;
					position = new Vector2(15f, 20f);
					break;
				case Side.Right:
					anchor = ZennoVik.Assemblies.Core.Rect.Anchor.BottomRight;
					pivot = ZennoVik.Assemblies.Core.Rect.Pivot.BottomRight;
					position = new Vector2(-30f, 20f);
					break;
				}
				// The lower-cased side builds the name: Side.Left gives "wall_left".
				imageName = "wall_{0}".Sprintf(side.ToString().ToLower());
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

		public void SetColor(int colorIndex)
		{
			// colorIndex must be a valid index into COLOR_LIST; Sponge passes the selected icon's
			// index here.
			color = Models.Cookie.Decoration.COLOR_LIST[colorIndex];
		}
	}
}
