/*
 * Declares easing curves, loop modes, callback delegates and animated value kinds for the tween
 * code.
 */
using System;
using UnityEngine;

namespace ZennoVik.Tweens
{
	/**
	 * @brief イージング種別
	 */
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	/// <summary>
	/// Both callbacks take no arguments and return nothing.
	/// </summary>
	public delegate void OnCompleteCallback();

	public delegate void OnUpdateCallback ();

	public enum ValueType
	{
		/// <summary>
		/// Float is 1 and the rest follow in order, so Color is 4.
		/// </summary>
		Float = 1,
		Vector3,
		Vector2,
		Color
	}
} 
