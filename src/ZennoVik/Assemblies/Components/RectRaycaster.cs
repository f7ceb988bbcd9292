/*
 * Event-system raycaster that tests pointer positions against a cached list of Rect components,
 * using Root.currentRoot.camera2D as the event camera. AddRaycastee registers Rects, and a sort
 * deferred to the end of the frame keeps them ordered by descending absolute depth. Raycast
 * reports only the first hit, so this order decides which Rect receives the event. A reactive flag
 * freezes and melts event reception, and its changes are exposed as observables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace ZennoVik.Assemblies.Components
{
	public class RectRaycaster : BaseRaycaster
	{
		[SerializeField]
		private BoolReactiveProperty			_rpEventReceivable					= new BoolReactiveProperty(true);
		/// <summary>
		/// After each sort, ordered from highest to lowest CalculateAbsoluteDepth. Destroyed
		/// entries are purged only during a sort.
		/// </summary>
		[SerializeField]
		private List<Rect>						_cachedRaycasteeList				= new List<Rect>();

		private Camera							_eventCamera						= null;

		/// <summary>
		/// While true, sort requests are ignored, so many adds can be batched into one sort.
		/// </summary>
		private bool							_forceStopSort						= false;
		/// <summary>
		/// Ensures several requests in one frame start only a single sort coroutine.
		/// </summary>
		private bool							_willSortRaycastee					= false;


		#region --------------------------------------- Public properties ---------------------------------------

		/// <summary>
		/// Looked up once on first access and cached afterwards.
		/// </summary>
		public override Camera eventCamera
		{
			get
			{
				if(null == this._eventCamera)
				{
					this._eventCamera = Root.currentRoot.camera2D;
				}

				return this._eventCamera;
			}
		}

		/// <summary>
		/// Setting true, adding 50 Rects, then setting false yields one sort at the end of that
		/// frame instead of 50 requests.
		/// </summary>
		public bool forceStopSort
		{
			set
			{
				this._forceStopSort = value;

				if(false == value)
				{
					this.SortRaycastee();
				}
			}
		}

		public bool eventReceivable
		{
			get { return this._rpEventReceivable.Value;}
		}

		#endregion


		#region --------------------------------------- Public methods ---------------------------------------

		public void FreezeEventReceivable()
		{
			this._rpEventReceivable.Value = false;
		}

		public void MeltEventReceivable()
		{
			this._rpEventReceivable.Value = true;
		}

		#endregion


		#region --------------------------------------- Observables ---------------------------------------

		/// <summary>
		/// ReactiveProperty sends its current value to each new subscriber, then later changes.
		/// </summary>
		public IObservable<bool> OnChangeEventReceivableAsObservable()
		{
			return this._rpEventReceivable.AsObservable();
		}

		/// <summary>
		/// Because the current value is replayed, subscribing while frozen fires at once.
		/// </summary>
		public IObservable<Unit> OnFreezeEventReceivableAsObservable()
		{
			return this._rpEventReceivable.Where(x => !x).Select(_ => Unit.Default).AsObservable();
		}

		public IObservable<Unit> OnMeltEventReceivableAsObservable()
		{
			return this._rpEventReceivable.Where(x => x).Select(_ => Unit.Default).AsObservable();
		}

		#endregion


		#region --------------------------------------- Public propertie ---------------------------------------

		public List<Rect> cachedRaycasteeList
		{
			get { return this._cachedRaycasteeList; }
			set
			{
				if(this._cachedRaycasteeList != value)
				{
					this._cachedRaycasteeList = value;
				}
			}
		}

		#endregion


		#region --------------------------------------- Public events ---------------------------------------

		/// <summary>
		/// Returns nothing while frozen. Otherwise it reports the first Rect in list order whose
		/// IsRaycastLocationValid passes.
		/// </summary>
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			if(false == eventReceivable)
			{
				return;
			}

			foreach(Rect raycastee in this._cachedRaycasteeList)
			{
				if(CheckRaycast(raycastee, eventData))
				{
					resultAppendList.Add(new RaycastResult()
					{
						distance			= 0.0f,
						gameObject			= raycastee.gameObject,
						index				= 0.0f,
						module				= this
					});
					// Only one result per raycast, so deeper entries earlier in the list shadow
					// later ones.
					break;
				}
			}
		}

		#endregion


		#region --------------------------------------- Public methods ---------------------------------------

		public bool CheckRaycast(Rect raycastee, PointerEventData eventData)
		{
			return null != raycastee && raycastee.IsRaycastLocationValid(eventData.position, this.eventCamera);
		}

		/// <summary>
		/// Duplicates are detected by instance ID. Each real addition requests a deferred sort.
		/// </summary>
		public void AddRaycastee(Rect rect)
		{
			if(ExistsRaycastee(rect))
			{
				return;
			}

			this._cachedRaycasteeList.Add(rect);

			this.SortRaycastee();
		}

		public void RemoveRaycastee(Rect rect)
		{
			if(false == ExistsRaycastee(rect))
			{
				return;
			}

			// Removing an entry keeps the relative order of the rest, so no sort is requested.
			this._cachedRaycasteeList.Remove(rect);
		}

		public void SortRaycastee()
		{
			if(false == this._willSortRaycastee && false == this._forceStopSort)
			{
				this._willSortRaycastee = true;
				
				StartCoroutine(SortRaycasteeCoroutine());
			}
		}

		public bool ExistsRaycastee(Rect rect)
		{
			// Matches by GetInstanceID and skips null entries, so a destroyed Rect never matches.
			return this._cachedRaycasteeList.Exists((obj) => null != obj && null != rect && obj.GetInstanceID() == rect.GetInstanceID());
		}

		#endregion


		#region --------------------------------------- Private methods ---------------------------------------

		protected override void OnEnable()
		{
			base.OnEnable();

			// A sort coroutine pending when the object was deactivated has stopped with it, so the
			// sort is requested again here.
			this._willSortRaycastee = false;
			this.SortRaycastee();
		}

		private IEnumerator SortRaycasteeCoroutine()
		{
			// Waiting until the end of the frame lets all additions made in that frame share one
			// sort.
			yield return new WaitForEndOfFrame();

			// Unity's overloaded null check also drops Rects or GameObjects that have been
			// destroyed.
			this.CleanRaycastee();

			this._cachedRaycasteeList.Sort(this.RaycasteeComparer);

			this._willSortRaycastee = false;
		}

		private void CleanRaycastee()
		{
			List<Rect> nextResult = new List<Rect>();

			foreach(Rect raycastee in this._cachedRaycasteeList)
			{
				if(null != raycastee && null != raycastee.gameObject)
				{
					nextResult.Add(raycastee);
				}
			}

			// Replaces the list instance, so a list obtained earlier from cachedRaycasteeList is
			// no longer the live one.
			this._cachedRaycasteeList = nextResult;
		}

		/// <summary>
		/// Sorts in descending depth: comparing depth 3 with 5 returns 1, so 5 comes first.
		/// List.Sort is unstable, so Rects of equal depth may swap places.
		/// </summary>
		private int RaycasteeComparer(Rect x, Rect y)
		{
			if(null == x || null == y || x == y || null == x.gameObject || null == y.gameObject || x.CalculateAbsoluteDepth() == y.CalculateAbsoluteDepth())
			{
				return 0;
			}
			else if(x.CalculateAbsoluteDepth() < y.CalculateAbsoluteDepth())
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
		#endregion
	}
}
