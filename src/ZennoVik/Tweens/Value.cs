/*
 * Tweens a bare float and touches no object. By default it runs from 0 to 1. Each step goes first
 * to onUpdateCallback and then, with the value, to callback. Completion goes through the base
 * OnCompleteTween.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	public class Value : Base {
		public delegate void OnUpdateTweenValueDelegate(float value);
		
		#region public
		/// <summary>
		/// Receives each interpolated float. It may stay null, and is then skipped.
		/// </summary>
		private OnUpdateTweenValueDelegate _callback;
		public OnUpdateTweenValueDelegate callback {
			get { return _callback; }
			set { _callback = value; }
		}
		
		new public float from {
			get { return floatFrom; }
			set { floatFrom = value; }
		}
		
		new public float to {
			get { return floatTo; }
			set { floatTo = value; }
		}
		
		/// <summary>
		/// Setting isReverse to a new value overwrites from and to with 1 to 0, or 0 to 1, and
		/// discards any custom endpoints. Setting the value it already holds changes nothing.
		/// </summary>
		private bool _isReverse;
		public bool isReverse {
			get { return _isReverse; }
			set {
				if (_isReverse != value) {
					_isReverse = value;
					if (value) {
						this.from = 1.0f;
						this.to = 0.0f;
					}
					else {
						this.from = 0.0f;
						this.to = 1.0f;
					}
				}
			}
		}
		
		new public void Awake () {
			this.ID = this.GetInstanceID().ToString();
			this.valueType = ValueType.Float;
			
			// Awake resets the endpoints to 0 and 1 whatever isReverse holds.
			this.from = 0.0f;
			this.to = 1.0f;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenValue((float)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenValue();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenValue(float value) {
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
			if (this.callback != null) {
				this.callback(value);
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenValue () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
