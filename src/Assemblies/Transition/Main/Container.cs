/*
 * Hosts the transition visuals. It stays unprepared until a stencil type is set, then creates the
 * stencil and background and starts the transition sequence. That sequence later calls Show and
 * Hide.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Transition.Main{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		static Container()
		{
		}
		
		private Stencil _stencil;
		private StencilType _stencilType;
		private static Container _instance;
		
		public StencilType stencilType
		{
			get { return _stencilType; }
			set
			{
				if (_stencilType != value)
				{
					_stencilType = value;
				}
			}
		}
		
		public static Container instance { get { return _instance; } }
		
		public override void Awake() {
			_instance = this;
		}

		public override void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				// Returns false while the stencil type still holds its default value.
				// Transition.Root assigns it in its ShowContainer callback.
				if (stencilType == default(StencilType))
				{
					return false;
				}
				
				return true;
			});
		}
		
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			_stencil = this.Instantiate<Stencil>();
			this.Instantiate<Background>();
			
			Root.instance.Transition();
			
			yield break;
		}
		
		/// <summary>
		/// _stencil is assigned only in Perform, so calling Show or Hide before then throws.
		/// </summary>
		public void Show()
		{
			alpha = 1;
			_stencil.Shrink();
		}
		
		public void Hide()
		{
			_stencil.Expand();
		}
	}
}
