using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Kind = Models.Ice.Ice.DecorationKind;

namespace Assemblies.Ice.Decoration
{
	/// <summary>
	/// Side panel holding the icons of the current phase: flavours, then small toppings, then large
	/// ones (as many as the model's default lists). Each Init slides the panel out, swaps the icons
	/// and slides it back in.
	/// </summary>
	public class Panel : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		private List<Icon> iconList = new List<Icon>();

		public void InitFlavor() { Init(Kind.Flavor, 20, 4); }

		public void InitSmall() { Init(Kind.Small, 10, 2); }

		public void InitLarge() { Init(Kind.Large, 5, 1); }

		public void Hide()
		{
			MoveToX(-1600, 0.5f, EaseType.easeInBack, LoopType.none);
		}

		/// <summary>
		/// Icons are numbered from 1 and laid out in the given number of columns, 220 apart.
		/// </summary>
		private void Init(Kind kind, int count, int columns)
		{
			sequence
				.Init("Init" + kind, false)
				.Add(() => { Hide(); })
				.Wait(0.5f)
				.Add(() => {
					foreach (var icon in iconList) Destroy(icon.gameObject);
					iconList.Clear();
					for (var i = 0; i < count; i++) {
						var icon = Instantiate<Icon>();
						icon.kind = kind;
						icon.index = i + 1;
						icon.position = new Vector2(110 * (1 - columns) + 220 * (i % columns), 440 - 220 * (i / columns));
						iconList.Add(icon);
					}
					MoveToX(-620, 0.5f, EaseType.easeOutBounce, LoopType.none);
				})
				.Run();
		}
	}
}
