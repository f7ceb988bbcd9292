/*
 * Three debug buttons built on one pattern. Prepare adds a canvas group, then a check that reports
 * not ready until uCanvasGroup exists. Perform creates the button's label and subscribes to single
 * taps. Each tap plays the select sound, squeezes the button and springs it back to full size over
 * half a second before its action runs. The floor status button steps the debug floor status shown
 * on its label, and the two timer buttons start the kids timer with 1 and 5.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
		/// <summary> 塔の表示状態を切り替える</summary>
		public class DebugButtonFloorStatus :
			ZennoVik.Assemblies.Core.Image, IAssemblySprite
		{

				/// <summary>
				/// Assigned in Perform before the tap subscription, so SingleTap always finds it
				/// set.
				/// </summary>
				DebugLabelFloorStatus label;

				public override void Prepare()
				{
						base.Prepare();


						onPrepareDelegateList.Add
						(
							() => {
								AddCanvasGroup();
								return true;
							}
						);

						onPrepareDelegateList.Add
						(
							() => {
								// Returns false until the canvas group added by the previous
								// delegate exists.
								if(uCanvasGroup == null) {
										return false;
								}

								return true;
							}
						);
				}

				public override IEnumerator Perform()
				{
						yield return StartCoroutine(base.Perform());



						label = Instantiate<DebugLabelFloorStatus>();

						this.OnSingleTapAsObservable().Subscribe(SingleTap);
				}

				void SingleTap(PointerEventData eventData)
				{
						sequence.InitOrLoad("SingleTapFloorStatusButton")
								.PlaySE("Common/SE_Select_01")
								.Add(
									() => {
										// Starts from 0.8 on x and y so the elastic tween back to
										// 1 gives a visible bounce.
										scale = new Vector3(0.8f, 0.8f, 0.5f);
								}
						)
						.ScaleToWithWait(this, new Vector3(1, 1, 1), 0.5f, EaseType.easeOutElastic)
						.Add(
							() => {

										// SetNextFloorStatus stores the next status as well as
										// updating the label, so each tap steps Nothing, Normal,
										// NewArrival, Sleep and back.
										switch(Models.Main.Tower.instance.debugFloorStatus) {
												// Only the Nothing case writes debugFloorStatus
												// here; the other cases pass the next status to the
												// label alone. Container.Prepare reads this value to
												// pick how floors start.
												case Models.Main.Tower.FloorStatus.Nothing:
														Models.Main.Tower.instance.debugFloorStatus = Models.Main.Tower.FloorStatus.Normal;

														label.SetNextFloorStatus(Models.Main.Tower.FloorStatus.Normal);
														break;
												case Models.Main.Tower.FloorStatus.Normal:
														label.SetNextFloorStatus(Models.Main.Tower.FloorStatus.NewArrival);
														break;
												case Models.Main.Tower.FloorStatus.NewArrival:
														label.SetNextFloorStatus(Models.Main.Tower.FloorStatus.Sleep);
														break;
												case Models.Main.Tower.FloorStatus.Sleep:
														label.SetNextFloorStatus(Models.Main.Tower.FloorStatus.Nothing);
														break;
										}

						}
						)
						.Run();
				}
		}

		/// <summary>キッズタイマー１分開始</summary>
		public class DebugButtonKidsTimer1m :
			ZennoVik.Assemblies.Core.Image, IAssemblySprite
		{

			public override void Prepare()
			{
				base.Prepare();


				onPrepareDelegateList.Add(
					() => {
						AddCanvasGroup();
						return true;
					}
				);

				onPrepareDelegateList.Add(
					() => {
						if(uCanvasGroup == null) {
							return false;
						}

						return true;
					}
				);
			}

			public override IEnumerator Perform()
			{
				yield return StartCoroutine(base.Perform());

				Instantiate<DebugLabelKidsTimer1m>();

				this.OnSingleTapAsObservable().Subscribe(SingleTap);
			}

			void SingleTap(PointerEventData eventData)
			{
				sequence.InitOrLoad("SingleTapKidsTimer1mButton")
						.PlaySE("Common/SE_Select_01")
						.Add(
							() => {
								scale = new Vector3(0.8f, 0.8f, 0.5f);
							}
				)
				.ScaleToWithWait(this, new Vector3(1, 1, 1), 0.5f, EaseType.easeOutElastic)
				.Add(
					() => {
						// Runs only after the bounce finishes, so the timer starts about half a
						// second after the tap.
						SingletonMonoBehaviour<Common.KidsTimer.Manager>.instance.StartKidsTimer(1);
					}
				)
				.Run();
			}

			/// <summary>
			/// Nothing in this class sets eventReceivable back to false.
			/// </summary>
			public void Activate()
			{
				eventReceivable = true;
			}
		}

		/// <summary>キッズタイマー５分開始</summary>
		public class DebugButtonKidsTimer5m :
			ZennoVik.Assemblies.Core.Image, IAssemblySprite
		{

			public override void Prepare()
			{
				base.Prepare();


				onPrepareDelegateList.Add(
					() => {
						AddCanvasGroup();
						return true;
					}
				);

				onPrepareDelegateList.Add(
					() => {
						if(uCanvasGroup == null) {
							return false;
						}

						return true;
					}
				);
			}

			public override IEnumerator Perform()
			{
				yield return StartCoroutine(base.Perform());

				Instantiate<DebugLabelKidsTimer5m>();

				this.OnSingleTapAsObservable().Subscribe(SingleTap);
			}

			void SingleTap(PointerEventData eventData)
			{
				sequence.InitOrLoad("SingleTapKidsTimer5mButton")
						.PlaySE("Common/SE_Select_01")
						.Add(
							() => {
								scale = new Vector3(0.8f, 0.8f, 0.5f);
							}
				)
				.ScaleToWithWait(this, new Vector3(1, 1, 1), 0.5f, EaseType.easeOutElastic)
				.Add(
					() => {
						// Same flow as the 1-minute button, with 5 passed to StartKidsTimer.
						SingletonMonoBehaviour<Common.KidsTimer.Manager>.instance.StartKidsTimer(5);
					}
				)
				.Run();
			}

			public void Activate()
			{
				eventReceivable = true;
			}
		}
}
