/*
 * Slides the menu field sideways. Move queues a 0.25 s linear slide of 396 units against the
 * direction, then after 0.5 s adds the direction to moveCounter. The moveCounter setter snaps x
 * back to 0 whenever the counter is even, so with a direction value of 1 two moves reach x = -792
 * and then jump home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Menu
{
	public class Field : Image, IAssemblySprite
	{
		private const int BORDER_SIZE = 4;
		private int _moveCounter = 0;
		public int moveCounter
		{
			get
			{
				return _moveCounter;
			}
			set
			{
				if(_moveCounter != value)
				{
					_moveCounter = value;
				}
				
				// This runs on every assignment, including one that leaves the value unchanged, so
				// an even counter always re-snaps x to 0.
				ResetPositionIfNeeded();
			}
		}
		
		public Field(){}
		
		override public void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
		
		public void Move(Container.MoveDirection moveDirection)
		{
			sequence.InitOrLoad("Move", false).
			Add(() => {
				
				MoveByX(396f * -(float)moveDirection, 0.25f, EaseType.linear, LoopType.none);
			})
			.
			Wait(0.5f).
			Add(() => {
				
				moveCounter += (int)moveDirection;
			}).
			Run();
		}
		
		private void ResetPositionIfNeeded()
		{
			if(_moveCounter % 2 == 0)
			{
				position = new Vector3(0f, position.y);
			}
		}	
	}
}
