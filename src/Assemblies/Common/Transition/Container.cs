/*
 * The loading-transition screen: it registers itself as the shared instance, waits until a stencil
 * type is chosen, then builds a Stencil and a Background that read that type back through
 * instance. Show makes the screen opaque and shrinks the stencil; Hide expands it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Common 
	{
		namespace Transition
		{
			public class Container : ZennoVik.UI.Loading.Container
			{
				#region Fields
				Stencil      _stencil;

				StencilType  _stencilType = StencilType.None;

				/// <summary>
				/// Set in Awake; Stencil and Background read stencilType through it during their
				/// Prepare.
				/// </summary>
				static Container _instance = null;
				#endregion

				#region Attributes
				public StencilType stencilType
				{
					get {return _stencilType;}
					set
					{
						if(_stencilType == value)
							return;

						_stencilType = value;
					}
				}
					
				static public Container instance
				{
					get {return _instance;}
				}
				#endregion

				#region Methods
				public Container()
				{
				}

				override public void Awake()
				{
					_instance = this;
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						if(stencilType == StencilType.None)
							return false;

						sortingLayerName = "P10";

						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					_stencil = Instantiate<Stencil>();

					Instantiate<Background>();
				}

				/// <summary>
				/// Show and Hide need _stencil, which only exists once Perform has run.
				/// </summary>
				override public void Show()
				{
					alpha = 1f;

					_stencil.Shrink();
				}

				override public void Hide()
				{
					_stencil.Expand();
				}
				#endregion
			}
		}
	}
}
