/*
 * Runs a step-by-step decoration activity on a house image: it builds hidden placement grids (64
 * cells for each wall side, 36 for the garden), lets the selected icon be checked and placed on
 * them, and advances a process enum one step at a time until completion. Other components call
 * CheckPut, CreatePutDeco, ShowPillar or ShowRoof for the currently selected icon, and NextProcess
 * when a step ends. Placement updates a shared putCount that drives the gauge. At completion,
 * names collected through AddHoldOnPutList are scored against the model's selected list, the
 * result is announced through the Subject streams, and control passes to a result container.
 */
using DAO;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

using Prefs = DAO.Prefs;

namespace Assemblies.Cookie.Decoration
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		/// <summary>
		/// Every side key is filled with an empty list by the constructor, so lookups by side never
		/// miss; grids are added in index order, so a list position equals the grid's index.
		/// </summary>
		private Dictionary<Grid.Side, List<Grid>> gridList;
		private bool _isDragging;
		private Icon _nowSelectedIcon;

		private IconPanel _panel;
		private Pillar pillarLeft;
		private Pillar pillarCenter;
		private Pillar pillarRight;
		private Roof roof;
		private Gauge gauge;
		private Basket basket;
		/// <summary>
		/// Placements made in the current process step; reset to 0 on each step change and used
		/// both for the gauge rate and for the WindowDoor limit in CheckPut.
		/// </summary>
		private int putCount;

		private Background background;

		/// <summary>
		/// Setting this to false also resets the basket image to "basket01", but only when a basket
		/// exists.
		/// </summary>
		private bool _nowOnBascket;

		public Container()
		{
			Dictionary<Grid.Side, List<Grid>> dictionary = new Dictionary<Grid.Side, List<Grid>>();
			dictionary.Add(Grid.Side.Left, new List<Grid>());
			dictionary.Add(Grid.Side.Right, new List<Grid>());
			dictionary.Add(Grid.Side.Garden, new List<Grid>());
			this.gridList = dictionary;
			this._subjectHoldOn = new Subject<Unit>();
			this.holdOnPutList = new List<string>();
			this._subjectPrepareCorrectCheck = new Subject<Unit>();
			this._subjectCorrectAppealRoof = new Subject<Unit>();
			this._subjectCorrectAppealWall = new Subject<Unit>();
			this._subjectCorrectAppealGarden = new Subject<Unit>();
			this._subjectFinishCorrectCheck = new Subject<Unit>();

		}

		public bool isDragging { get { return _isDragging; } set { _isDragging = value; } }
		public Icon nowSelectedIcon { get { return _nowSelectedIcon; } set { _nowSelectedIcon = value; } }

		public IconPanel panel { get { return _panel; } }

		public bool nowOnBascket
		{
			get
			{
				return _nowOnBascket;
			}
			set
			{
				_nowOnBascket = value;
				if(value == false && basket != null)
				{
					basket.imageName = "basket01";
				}
			}
		}

		private bool _isPreparedGridSide;
		public bool isPreparedGridSide { get { return _isPreparedGridSide; } }

		/// <summary>
		/// Set once all 64 left-side grids exist, before the right side is built; Prepare's
		/// readiness predicate waits on this flag, not on the full set.
		/// </summary>
		private bool _isPreparedGridSideHalf;
		public bool isPreparedGridSideHalf { get { return _isPreparedGridSideHalf; } }

		/// <summary>
		/// Assigned in Awake, so it refers to the most recently awakened instance.
		/// </summary>
		private static Container _instance;

		public static Container instance { get { return _instance; } }

		override public void Awake()
		{
			_instance = this;
		}

		override public void Prepare()
		{
			// Asset loads are queued before base.Prepare runs, and grid building starts here so
			// its per-frame coroutines overlap with loading.
			this.AddPrepareRawImage("Cookie/Decoration/background");
			this.AddPrepareSpriteSheet("Cookie/Decoration/Parts01");
			this.AddPrepareSpriteSheet("Cookie/Decoration/Parts02");
			this.AddPrepareSpriteSheet("Common/Praise/Parts01");
			this.AddPrepareAudioItem("Common/SE_OK");
			this.AddPrepareAudioItem("Cookie/Decoration/VO_cookiehouse_wall_color_select");
			this.AddPrepareAudioItem("Cookie/Decoration/VO_cookiehouse_wall_deco_select_01");
			this.AddPrepareAudioItem("Cookie/Decoration/VO_cookiehouse_wall_deco_select_03");
			this.AddPrepareAudioItem("Cookie/Decoration/VO_cookiehouse_pillar_select_01");
			this.AddPrepareAudioItem("Cookie/Decoration/VO_cookiehouse_roof_select_01");
			this.AddPrepareAudioItem("Cookie/Decoration/VO_cookiehouse_garden_select_01");

			this.ShowGridSide();
			this.ShowGridGarden();

			base.Prepare();
			// Readiness predicate that stays false until the left-side grid batch has finished;
			// the right side and the garden may still be building afterwards.
			onPrepareDelegateList.Add(delegate
			{
				if (!this._isPreparedGridSideHalf)
				{
					return false;
				}
				return true;
			});
		}

		private int correctNum;
		private Sponge sponge;

		override public IEnumerator Perform()
		{
			// The base perform must finish before scene objects are created; performed is set only
			// after all of them exist.
			yield return StartCoroutine(base.Perform());

			//裏戻りダイアログ表示処理
			Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.ConfirmBackToHome);


			background = Instantiate<Background>();

			sponge = Instantiate<Sponge>();

			_panel = Instantiate<IconPanel>();

			// The left and right pillars are created through sponge, while the center pillar, like
			// the other objects, is created through this container.
			pillarLeft = sponge.Instantiate<Pillar>();
			pillarLeft.side = Pillar.Side.Left;

			pillarCenter = Instantiate<Pillar>();
			pillarCenter.side = Pillar.Side.Center;

			pillarRight = sponge.Instantiate<Pillar>();
			pillarRight.side = Pillar.Side.Right;

			roof = Instantiate<Roof>();

			performed = true;
		}

		private Subject<Unit> _subjectHoldOn;
		/// <summary>
		/// Fires at the start of NextProcess, before the step's layout is undone.
		/// </summary>
		public IObservable<Unit> HoldOnAsObservable() { return _subjectHoldOn.AsObservable();}
		/// <summary>
		/// Names added through AddHoldOnPutList; duplicates are allowed here and are collapsed only
		/// when CompleteDecoration scores them.
		/// </summary>
		private List<string> holdOnPutList;
		private Subject<Unit> _subjectPrepareCorrectCheck;
		public IObservable<Unit> PrepareCorrectCheckAsObservable() { return _subjectPrepareCorrectCheck.AsObservable(); }
		private Subject<Unit> _subjectCorrectAppealRoof;
		public IObservable<Unit> CorrectAppealRoofAsObservable() { return _subjectCorrectAppealRoof.AsObservable(); }
		private Subject<Unit> _subjectCorrectAppealWall;
		public IObservable<Unit> CorrectAppealWallAsObservable() { return _subjectCorrectAppealWall.AsObservable(); }
		private Subject<Unit> _subjectCorrectAppealGarden;
		public IObservable<Unit> CorrectAppealGardenAsObservable() { return _subjectCorrectAppealGarden.AsObservable(); }
		private Subject<Unit> _subjectFinishCorrectCheck;
		public IObservable<Unit> FinishCorrectCheckAsObservable() { return _subjectFinishCorrectCheck.AsObservable(); }

		public void NextProcess()
		{
			// The selection is cleared and all grids hidden at once, before the one-second layout
			// animation begins.
			_nowSelectedIcon = null;
			HideAllGrid();

			_subjectHoldOn.OnNext(Unit.Default);

			this.sequence.InitOrLoad("NextProcess", false, -1)
			.Add(delegate
			{
				// This first delegate undoes the layout of the step that is ending: WallDeco zooms
				// back to scale 1 and shifts -150 in x, and Roof returns y to 0 and lowers the
				// gauge by the 350 it rose.
				if(Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco)
				{
					basket.Hide();
					DestroyGridSide();
					this.ScaleTo(Vector3.one, 1f, EaseType.linear, LoopType.none);
					this.MoveByX(-150, 1f, EaseType.easeOutSine, LoopType.none);
					gauge.ScaleTo(Vector3.one, 1f, EaseType.linear, LoopType.none);
					gauge.MoveBy(new Vector2(250f, -100f), 1f, EaseType.linear, LoopType.none);
				}
				else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.Roof)
				{
					this.MoveToY(0f, 1f, EaseType.linear, LoopType.none);
					gauge.MoveByY(-350, 1f, EaseType.linear, LoopType.none);
				}
				else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.Garden)
				{
					DestroyGridGarden();
				}

				_panel.HideIcons();
			})
			.Wait(1f)
			.Add(delegate
			{
				putCount = 0;

				// Advances by enum arithmetic, so this depends on the Process values being
				// declared in play order, ending with Complete.
				Models.Cookie.Decoration.instance.nowProcess = Models.Cookie.Decoration.instance.nowProcess + 1;

				// On reaching Complete, the panel, gauge and basket for a new step are skipped and
				// the finishing sequence starts instead.
				if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.Complete)
				{
					CompleteDecoration();
					return;
				}
					
				_panel.ShowIcons();
					ShowGauge();

				// Sets up the layout for the step just entered: WallDeco zooms the house to 1.25
				// and moves it +150 in x, while shrinking the gauge to 0.75 and moving it by
				// (-250,125); Roof lowers the house to y -350 and raises the gauge by 350.
				switch (Models.Cookie.Decoration.instance.nowProcess)
				{
					case Models.Cookie.Decoration.Process.WindowDoor:
					case Models.Cookie.Decoration.Process.Garden:
						ShowBasket(Vector2.zero);
						break;
					case Models.Cookie.Decoration.Process.WallDeco:
						ShowBasket(new Vector2(-50f,100f));
						this.ScaleTo(Vector3.one * 1.25f, 1f, EaseType.linear, LoopType.none);
						this.MoveByX(150, 1f, EaseType.easeOutSine, LoopType.none);
						gauge.ScaleTo(Vector3.one * 0.75f, 1f, EaseType.linear, LoopType.none);
						gauge.MoveBy(new Vector2(-250f, 125f), 1f, EaseType.linear, LoopType.none);
						break;
					case Models.Cookie.Decoration.Process.Roof:
						this.MoveToY(-350f, 1f, EaseType.linear, LoopType.none);
						gauge.MoveByY(350, 1f, EaseType.linear, LoopType.none);
						break;
				}
			})
			.Run();
		}

		private void ShowBasket(Vector2 positionAdjust)
		{
			// Any previous basket is hidden, and a new one is created for each step rather than
			// reused.
			if (basket != null)
			{
				basket.Hide();
			}

			basket = Instantiate<Basket>();
			basket.position += (Vector3)positionAdjust;
		}

		private void ShowGauge()
		{
			// Any previous gauge is hidden and replaced, so each step's gauge starts fresh.
			if (gauge != null)
			{
				gauge.Hide();
			}

			gauge = Instantiate<Gauge>();
		}

		/// <summary>
		/// Passing -1 for rate asks for it to be computed from putCount. For example, 3 placements
		/// against a required count of 5 gives 0.6, and 7 against 5 gives 1.4, which is clamped to
		/// 1.
		/// </summary>
		public void ProgressGauge(float rate = -1, int colorIndex = -1)
		{
			if (rate == -1)
			{
				// The float cast is needed; without it the integer division would give 0 until the
				// required count is reached.
				rate = (float)putCount / Models.Cookie.Decoration.PUT_AT_LEAST_NUM_LIST[Models.Cookie.Decoration.instance.nowProcess];
			}

			if (rate > 1)
				rate = 1;

			if (rate < 0)
				rate = 0;

			gauge.Progress(rate, colorIndex);
		}

		public void DestroyGridSide()
		{
			// Clears both wall sides and skips the garden list.
			foreach (Grid.Side side in gridList.Keys)
			{
				if (side == Grid.Side.Garden)
					continue;

				foreach (Grid grid in gridList[side])
				{
					Destroy(grid.gameObject);
				}
				gridList[side].Clear();
			}
		}

		public void DestroyGridGarden()
		{
			// Destroys and clears the grids of every side, including the walls.
			foreach (Grid.Side side in gridList.Keys)
			{
				foreach (Grid grid in gridList[side])
				{
					Destroy(grid.gameObject);
				}
				gridList[side].Clear();
			}
		}

		/// <summary>
		/// Hides the grids but keeps them in the lists, so ShowGridSide or ShowGridGarden can show
		/// them again without rebuilding.
		/// </summary>
		public void HideAllGrid()
		{
			foreach (Grid.Side side in gridList.Keys)
			{
				foreach (Grid grid in gridList[side])
				{
					grid.Hide();
				}
			}
		}

		IEnumerator InstantiateGridSide()
		{ 
			// One grid is built per frame (yield return 0), so the 128 side grids take 128 frames.
			// Left cells step +65 in x per column and fall 37.5 per column and 75 per row. For
			// example, i=9 is column 1, row 1, giving (-282.5, 237.5).
			for (int i = 0; i < 64; i++)
			{
				Grid gridLeft = Instantiate<Grid>();
				gridLeft.side = Grid.Side.Left;
				gridLeft.scale *= 0.5f;
				gridLeft.index = i;
				gridLeft.position = new Vector2(-347.5f + 65 * (i % 8), 350 - 75 * (i/8) - 37.5f * (i % 8));
				gridLeft.Hide();
				gridList[Grid.Side.Left].Add(gridLeft);

				yield return 0;
			}

			// Marks the left half as done; Prepare's readiness predicate reads this flag.
			_isPreparedGridSideHalf = true;

			for (int i = 0; i < 64; i++)
			{
				//右
				Grid gridRight = Instantiate<Grid>();
				gridRight.side = Grid.Side.Right;
				gridRight.scale *= 0.5f;
				gridRight.index = i;
				// The right side rises 37.5 per column instead of falling. For example, i=9 gives
				// (247.5, 50).
				gridRight.position = new Vector2(182.5f + 65 * (i % 8), 87.5f - 75 * (i / 8) + 37.5f * (i % 8));
				gridRight.Hide();
				gridList[Grid.Side.Right].Add(gridRight);

				yield return 0;
			}
				
			_isPreparedGridSide = true;

			// Resets the flag that ShowGridSide raises before starting this coroutine, once all
			// 128 side grids exist.
			Root.instance.rectRaycaster.forceStopSort = false;
		}

		IEnumerator InstantiateGridGarden()
		{
			int tmpIndex = 0;
			// The 36 garden cells come in four runs. i 0-8 form a descending row, (-365+65i,
			// -230-37.5i). i 9-16 form a rising row starting at (215,-495). i 17-26 map to
			// tmpIndex 10-19, which is a second descending row offset by (-70,-37.5). i 27 is
			// fixed at (215,-570). i 28-35 map to tmpIndex 18-25, a second rising row offset by
			// (+70,-37.5).
			for (int i = 0; i < 36; i++)
			{
				Grid gridGarden = Instantiate<Grid>();
				gridGarden.side = Grid.Side.Garden;
				gridGarden.scale *= 0.5f;
				gridGarden.index = i;

				if(i < 17)
				{
					// Because i is below 17 here, i % 18 equals i, and tmpIndex / 10 is 0 in the
					// first branch.
					tmpIndex = i % 18;

					if (0 <= tmpIndex && tmpIndex < 9)
					{
						gridGarden.position = new Vector2(-365 + 65 * (tmpIndex % 10) - 70f * (tmpIndex / 10), -230 - 37.5f * (tmpIndex / 10) - 37.5f * (tmpIndex % 10));
					}
					else
					{
						gridGarden.position = new Vector2(215 + 65 * ((tmpIndex - 9) % 8) + 70 * ((tmpIndex - 9) / 8), -495 - 37.5f * ((tmpIndex - 9) / 8) + 37.5f * ((tmpIndex - 9) % 8));
					}
				}
				else if(i < 27)
				{
					// For example, i=17 gives (18%18)+10 = 10, which is column 0 of the lower row
					// at (-435, -267.5); i=26 gives 19.
					tmpIndex = ((i + 1) % 18) + 10;
					gridGarden.position = new Vector2(-365 + 65 * (tmpIndex % 10) - 70f * (tmpIndex / 10), -230 - 37.5f * (tmpIndex / 10) - 37.5f * (tmpIndex % 10));
				}
				else
				{

					// For example, i=28 gives 18, so tmpIndex-10 = 8 lands in column 0 of the
					// second row at (285, -532.5); i=35 gives 25, which is (740, -270).
					tmpIndex = (i % 18) + 10 - 2;
					if (i == 27)
					{
						gridGarden.position = new Vector2(215, -570);
					}
					else
					{
						gridGarden.position = new Vector2(215 + 65 * ((tmpIndex - 10) % 8) + 70 * ((tmpIndex - 10) / 8), -495 - 37.5f * ((tmpIndex - 10) / 8) + 37.5f * ((tmpIndex - 10) % 8));
					}
				}



				gridGarden.Hide();
				gridList[Grid.Side.Garden].Add(gridGarden);

				yield return 0;
			}
		}

		public void ShowGridSide(bool eventFlag = false)
		{
			// An empty left list means nothing has been built yet; the raycaster sort flag stays
			// on until InstantiateGridSide has built all 128 grids.
			if (gridList[Grid.Side.Left].Count == 0)
			{
				Root.instance.rectRaycaster.forceStopSort = true;
				StartCoroutine("InstantiateGridSide");
			}
			else
			{
				// A pending wait sequence is not duplicated, so repeated calls during construction
				// show the grids only once.
				if(sequence.Exists("WaitForInstantiate"))
				{
					return;
				}
				this.sequence.InitOrLoad("WaitForInstantiate", false, -1)
				.WaitForResult(delegate
				{
					return _isPreparedGridSide;
				})
				.Add(delegate
				{
					// Indexes 0-63 on both sides, which is why this waits for _isPreparedGridSide
					// rather than the half flag.
					for (int i = 0; i < 64; i++)
					{
						gridList[Grid.Side.Left][i].Show(eventFlag);
						gridList[Grid.Side.Right][i].Show(eventFlag);
					}
				})
				.Run();
			}
		}

		public void ShowGridGarden()
		{
			// This does not wait for construction to finish; once the list is non-empty, it
			// indexes all 36 cells directly.
			if (gridList[Grid.Side.Garden].Count == 0)
			{
				StartCoroutine("InstantiateGridGarden");
			}
			else
			{
				for (int i = 0; i < 36; i++)
				{
					gridList[Grid.Side.Garden][i].Show(true);
				}
			}
		}


		public void CreatePutDeco(Vector2 gridPosition, Grid.Side side, int putIndex)
		{
			// Requires _nowSelectedIcon to be set, because the placed item takes its index and
			// putSize from it.
			IconPut put = Instantiate<IconPut>();
			put.putIndex = putIndex;
			put.side = side;
			put.index = _nowSelectedIcon.index;

			ResourceLoader.instance.PlaySE("Cookie/Decoration/SE_deco");

			Vector2 positionAdjust = Vector2.zero;
			// Per-side offsets shift the item from the grid cell's anchor. Left and the garden's
			// lower indexes use larger offsets, and the left WindowDoor item with index 4 moves a
			// further 15 left.
			switch (side)
			{
				case Grid.Side.Left:
					positionAdjust = new Vector2(-37f, 60f);
					if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WindowDoor
						&& put.index == 4)
					{
						positionAdjust = new Vector2(-52, 60f);
					}
					break;
				case Grid.Side.Right:
					positionAdjust = new Vector2(-18f, 30f);
					break;
				case Grid.Side.Garden:
					if(putIndex < 27)
					{
						positionAdjust = new Vector2(0f, 170f);
					}
					else
					{
						positionAdjust = new Vector2(-50, 120f);
					}
					break;
			}

			if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco)
			{
				// Dividing by Vector2.one.x (1) leaves scaleX equal to putSize.x. For example, a
				// putSize of (2,1) on the left turns (-37,60) into (-74,60).
				var scaleX = _nowSelectedIcon.putSize.x / Vector2.one.x;
				if(scaleX != 1)
				{
					positionAdjust = new Vector2(positionAdjust.x * scaleX, positionAdjust.y);
				}
				var scaleY = _nowSelectedIcon.putSize.y / Vector2.one.y;
				if(scaleY != 1)
				{
					positionAdjust = new Vector2(positionAdjust.x, positionAdjust.y * scaleY);
				}

				// These four WallDeco icons get an extra (+10,-10) after scaling.
				switch(_nowSelectedIcon.index)
				{
					case 4:
					case 5:
					case 8:
					case 9:
						positionAdjust += new Vector2(10f,-10f);
						break;
				}
			}

			put.position = positionAdjust + gridPosition;

			// The counter and gauge are updated for every placement; a praise badge appears only
			// when the icon's default image name is in the model's selected list.
			putCount++;
			ProgressGauge();

			if (Models.Cookie.Decoration.instance.subjectSelectedList.Contains(_nowSelectedIcon.GetImageNameDefault()))
			{
				Instantiate<global::Assemblies.Common.Praise.PraiseBadge>();
			}
		}

		/// <summary>
		/// Calls RewindColor on every cell, whereas Rewind only touches the cells covered by one
		/// item.
		/// </summary>
		public void RewindAll()
		{
			foreach (Grid.Side side in gridList.Keys)
			{
				foreach (Grid grid in gridList[side])
				{
					grid.RewindColor();
				}
			}
		}

		void Rewind(Grid.Side side, int putIndex, Vector2 putSize)
		{
			// limit is the row stride used to turn (row, column) into a list index. Wall sides use
			// 8; the garden chooses 17 or 19 by index range, the same way as CheckPut.
			int limit = 8;

			if (side == Grid.Side.Garden)
			{
				if(putIndex < 17)
				{
					if(putIndex < 9)
					{
						limit = 17;
					}
					else
					{
						limit = 19;
					}
				}
				else if(putIndex < 26)
				{
					limit = 17;
				}
				else if(putIndex > 27)
				{
					limit = 19;
				}
				else
				{
					// Garden indexes 26 and 27 bypass the block calculation and always affect
					// cells 8, 25, 26 and 27.
					List<int> withholes = new List<int>()
					{
						8,25,26,27
					};
					foreach (int withhole in withholes)
					{
						gridList[side][withhole].Rewind();
					}

					return;
				}
			}

			// Covers a block of width 2*putSize.x by height 2*putSize.y around putIndex. For
			// putSize (1,1) at index 9 with stride 8, the cells are 0, 8, 1 and 9.
			for (float row = putIndex - putSize.x; row < putIndex + putSize.x; row++)
			{
				for (float column = -1 * putSize.y; column < putSize.y; column++)
				{
					gridList[side][Mathf.CeilToInt(row) + (Mathf.CeilToInt(column) * limit)].Rewind();
				}
			}
		}

		public void RewindGrid(Grid.Side side, int putIndex)
		{
			Rewind(side, putIndex, _nowSelectedIcon.putSize);
		}

		/// <summary>
		/// Pairs with CreatePutDeco's increment; the gauge is recomputed from the new count and
		/// clamped at 0 if the count goes negative.
		/// </summary>
		public void ReducePutCount()
		{
			putCount--;
			ProgressGauge();
		}

		bool CheckPut(Grid.Side side,int index, Vector2 putSize)
		{
			// Same stride rules as Rewind. On failure the block cells get Put(true) and false is
			// returned; on success all colors are rewound and the block gets Put(false).
			int limit = 8;

			if (side == Grid.Side.Garden)
			{

				if (index < 17)
				{
					if (index < 9)
					{
						limit = 17;
					}
					else
					{
						limit = 19;
					}
				}
				else if (index < 26)
				{
					limit = 17;
				}
				else if (index > 27)
				{
					limit = 19;
				}
				else
				{
					List<int> withholes = new List<int>()
					{
						8,25,26,27
					};
					foreach (int withhole in withholes)
					{
						// If any of the four fixed cells is already occupied, the normal block
						// around index is marked and the check fails.
						if (gridList[side][withhole].isPut)
						{
							for (float row = index - putSize.x; row < index + putSize.x; row++)
							{
								for (float column = -1 * putSize.y; column < putSize.y; column++)
								{
									gridList[side][Mathf.CeilToInt(row) + (Mathf.CeilToInt(column) * limit)].Put(true);
								}
							}
							return false;
						}
					}

					foreach (Grid grid in gridList[side])
					{
						grid.RewindColor();
					}
					foreach (int withhole in withholes)
					{
						gridList[side][withhole].Put(false);
					}

					return true;
				}
			}

			//右端にはおけないようにする
			if (index % limit >= (int)putSize.x && index % limit <= limit - (int)putSize.x
				&& index /limit >= (int)putSize.y && index / limit <= limit - (int)putSize.y)
			{
				for (float row = index - putSize.x; row < index + putSize.x; row++)
				{
					for (float column = -1 * putSize.y; column < putSize.y; column++)
					{
						if (gridList[side][Mathf.CeilToInt(row) + (Mathf.CeilToInt(column) * limit)].isPut
						   || (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WindowDoor && putCount == 2))
						{
							//置こうとした場所 + ずらして置ける箇所かチェック
							for (float putRow = index - putSize.x; putRow < index + putSize.x; putRow++)
							{
								for (float putColumn = -1 * putSize.y; putColumn < putSize.y; putColumn++)
								{
									gridList[side][Mathf.CeilToInt(putRow) + (Mathf.CeilToInt(putColumn) * limit)].Put(true);
								}
							}
							return false;
						}
					}
				}

				foreach (Grid grid in gridList[side])
				{
					grid.RewindColor();
				}
				for (float putRow = index - putSize.x; putRow < index + putSize.x; putRow++)
				{
					for (float putColumn = -1 * putSize.y; putColumn < putSize.y; putColumn++)
					{
						gridList[side][Mathf.CeilToInt(putRow) + (Mathf.CeilToInt(putColumn) * limit)].Put(false);
					}
				}

				return true;
			}
			return false;
		}

		public bool CheckPut(Grid.Side side, int index)
		{
			// Previous highlighting is cleared first, so only the latest check's marks remain.
			RewindAll();
				
			// Only the three grid-based steps are checked; every other process returns false.
			// Pillars and the roof are shown directly through ShowPillar and ShowRoof.
			switch (Models.Cookie.Decoration.instance.nowProcess)
			{
				case Models.Cookie.Decoration.Process.WindowDoor:
					return CheckPut(side, index, _nowSelectedIcon.putSize);
				case Models.Cookie.Decoration.Process.WallDeco:
					return CheckPut(side, index, _nowSelectedIcon.putSize);
				case Models.Cookie.Decoration.Process.Garden:
					return CheckPut(side, index, _nowSelectedIcon.putSize);
				default:
					break;
			}

			return false;
		}

		public void ShowPillar()
		{
			ResourceLoader.instance.PlaySE("Cookie/Decoration/SE_deco2");
			// All three pillars take the same selected index.
			pillarLeft.Show(_nowSelectedIcon.index);
			pillarCenter.Show(_nowSelectedIcon.index);
			pillarRight.Show(_nowSelectedIcon.index);
		}

		public void ShowRoof()
		{
			ResourceLoader.instance.PlaySE("Cookie/Decoration/SE_deco");
			roof.Show(_nowSelectedIcon.index);
			// Unlike CreatePutDeco, this compares the icon's imageName rather than
			// GetImageNameDefault, and places the badge at (0,350).
			if (Models.Cookie.Decoration.instance.subjectSelectedList.Contains(_nowSelectedIcon.imageName))
			{
				var praiseBadge = Instantiate<global::Assemblies.Common.Praise.PraiseBadge>();
				praiseBadge.position = new Vector2(0, 350);
			}
		}

		void CompleteDecoration()
		{
			global::Assemblies.Common.KidsTimer.Manager.instance.SetKidsTimerShowable(false);

			_panel.Hide();
			// Requires a basket to exist; ShowBasket creates one in the WindowDoor, WallDeco and
			// Garden steps.
			Destroy(basket.gameObject);

			sequence.InitOrLoad("Complete", false, -1)
			.MoveByYWithWait(this, -200f, 1f, EaseType.linear, LoopType.none)
			.Add(delegate {
				background.CompleteDecoration();
				Instantiate<ParticleTwinkle>();
			})
			.Wait(0.5f)
			.ScaleTo(this, Vector3.one * 0.75f, 1f, EaseType.linear, LoopType.none)
			.PlayVoice("Cookie/Decoration/VO_cookiehouse_completion")
			.Wait(4f)
			.WaitForFinishPlayVoice()
			.Wait(2f)
			.Add(delegate {
				//正解数の判定
				List<string> already = new List<string>();
				// Counts distinct names that are also in the model's selected list. For example, a
				// held list [a,a,b] against selected [a,c] adds 1. correctNum is only ever
				// incremented, starting from its default of 0.
				foreach (string nameTag in holdOnPutList)
				{
					if (already.Contains(nameTag))
					{
						continue;
					}

					if (Models.Cookie.Decoration.instance.subjectSelectedList.Contains(nameTag))
					{
						already.Add(nameTag);
						correctNum++;
					}
				}

				Instantiate<AnswerTitle>();
			})
			.PlayVoice("Common/CorrectCheck/VO_Answer")
			.Wait(1f)
			.WaitForFinishPlayVoice()
			.PlaySE("Common/CorrectCheck/SE_HideAllDecoration")
			.Add(delegate {
				//正解チェック準備の通知
				_subjectPrepareCorrectCheck.OnNext(Unit.Default);
			})
			.WaitForFinishPlayVoice()
			.Add(delegate {
				// A score of zero takes the all-incorrect path, which shows every board at once
				// and never fires the three appeal streams.
				if(correctNum > 0)
				{
					FinalCorrectCheck();
				}
				else
				{
					InCorrectAll();
				}
			})
			.Run();
		}

		void FinalCorrectCheck()
		{
			AnswerBoard answerBorad1 = null;
			AnswerBoard answerBorad2 = null;
			AnswerBoard answerBorad3 = null;

			// The three boards appear roof, wall, garden in that order, each followed 0.75 s later
			// by its judge display and its matching appeal stream, with 3 s between them.
			this.sequence.InitOrLoad("FinalCorrectCheck", false, -1)
			.Wait(3f)
			.Add(delegate
			{
				answerBorad1 = Instantiate<AnswerBoard>();
				answerBorad1.boardIndex = 0;
			})
			.Wait(0.75f)
			.Add(delegate
			{
				answerBorad1.ShowJudge();
				_subjectCorrectAppealRoof.OnNext(Unit.Default);
			})
			.Wait(3.0f)
			.Add(delegate
			{
				answerBorad2 = Instantiate<AnswerBoard>();
				answerBorad2.boardIndex = 1;
			})
			.Wait(0.75f)
			.Add(delegate
			{
				answerBorad2.ShowJudge();
				_subjectCorrectAppealWall.OnNext(Unit.Default);
			})
			.Wait(3.0f)
			.Add(delegate
			{
				answerBorad3 = Instantiate<AnswerBoard>();
				answerBorad3.boardIndex = 2;
			})
			.Wait(0.75f)
			.Add(delegate
			{
				answerBorad3.ShowJudge();
				_subjectCorrectAppealGarden.OnNext(Unit.Default);
			})
			.Wait(3.0f)
			.Add(delegate
			{
				_subjectFinishCorrectCheck.OnNext(Unit.Default);
			})
			.Wait(0.5f)
			.PlayVoice("Common/CorrectCheck/VO_Answer_02")
			.Wait(1f)
			.WaitForFinishPlayVoice()
			.Add(delegate
			{
				FinishAllProcess();
			})
			.Run();
		}

		void InCorrectAll()
		{
			AnswerBoard answerBorad1 = null;
			AnswerBoard answerBorad2 = null;
			AnswerBoard answerBorad3 = null;

			// The three boards appear 0.25 s apart, followed by the all-incorrect label and sound;
			// only the finish stream is fired here.
			this.sequence.InitOrLoad("InCorrectAll", false, -1)
			.Wait(3f)
			.Add(delegate
			{
				answerBorad1 = Instantiate<AnswerBoard>();
				answerBorad1.boardIndex = 0;
			})
			.Wait(0.25f)
			.Add(delegate
			{
				answerBorad2 = Instantiate<AnswerBoard>();
				answerBorad2.boardIndex = 1;
			})
			.Wait(0.25f)
			.Add(delegate { 
				answerBorad3 = Instantiate<AnswerBoard>();
				answerBorad3.boardIndex = 2;
			})			
			.Wait(1f)
			.Add(delegate
			{
				Instantiate<AnswerIncorrectAllLabel>();
			})
			.PlaySE("Common/CorrectCheck/SE_IncorrectAll")
			.Wait(1f)
			.WaitForFinishPlaySE()
			.Add(delegate
			{
				_subjectFinishCorrectCheck.OnNext(Unit.Default);
			})
			.Wait(0.5f)
			.PlayVoice("Common/CorrectCheck/VO_IncorrectAll_01")
			.Wait(1f)
			.WaitForFinishPlayVoice()
			.PlayVoice("Common/CorrectCheck/VO_IncorrectAll_02")
			.Wait(1f)
			.WaitForFinishPlayVoice()
			.Add(delegate
			{
				FinishAllProcess();
			})
			.Run();
		}


		private void FinishAllProcess()
		{
			// The nine character values are shuffled before being handed to the result model.
			List<Models.Common.Result.Chara> correctList = new List<Models.Common.Result.Chara>()
				{
					Models.Common.Result.Chara.Hellokitty,
					Models.Common.Result.Chara.Cinnamon,
					Models.Common.Result.Chara.Kuromi,
					Models.Common.Result.Chara.Keroppi,
					Models.Common.Result.Chara.Badtzmaru,
					Models.Common.Result.Chara.Mysweetpiano,
					Models.Common.Result.Chara.Mymelody,
					Models.Common.Result.Chara.Kiki,
					Models.Common.Result.Chara.Lala
				};
			correctList.Shuffle();

			Models.Common.Result.instance.Initialize(
				correctList,
				(Models.Common.Result.CorrectState)correctNum,
				"Cookie/Common/BGM_cookiehouse",
				delegate
				{
					Models.Main.Tower.instance.selectFloorName = "Main";
					Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
					Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.CookieHouse;
					Root.instance.ShowContainer<global::Assemblies.Common.Download.Container>();
				},
				delegate {

					// The background track is restarted only if it is not playing or is a
					// different clip, so the current one continues without a restart.
					if (!ResourceLoader.instance.IsPlaying("BGM") || ResourceLoader.instance.GetAudioSource("BGM").clip.name != "BGM_cookiehouse")
					{
						ResourceLoader.instance.PlayBGM("Cookie/Common/BGM_cookiehouse");
					}

					Models.Cookie.Decoration.instance.Initialize();
					int stampNum = Prefs.GameDataReward.GetStampNum();
					// Stamp counts of 99, 199, 299, 399 and 499 go to the download container with
					// floor "Cookie". Any other count below 500 toggles to the reward container,
					// and 500 or more toggles to the result container.
					switch (stampNum)
					{
						case 99:
						case 199:
						case 299:
						case 399:
						case 499:
							Models.Main.Tower.instance.selectFloorName = "Cookie";
							Root.instance.ShowContainer<global::Assemblies.Common.Download.Container>();
							break;
						default:

							if (stampNum < 500)
							{
								TransitionRoot<global::Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<global::Assemblies.Common.Subject.Container, global::Assemblies.Common.Reward.Container>();
							}
							else
							{
								TransitionRoot<global::Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<global::Assemblies.Common.Subject.Container, global::Assemblies.Common.Result.Container>();
							}
							break;
					}
				});

			// The last-played time is recorded before this container hands over to the result
			// container.
			Prefs.GameDataPretendCookieHouse.SetLastPlayedTime();
			Root.instance.ToggleContainer<global::Assemblies.Common.Result.Container, Container>();
		}

		/// <summary>
		/// Entries feed CompleteDecoration's scoring and may repeat.
		/// </summary>
		public void AddHoldOnPutList(string name)
		{
			holdOnPutList.Add(name);
		}

		public bool ContainsHoldOnPutList(string name)
		{
			return holdOnPutList.Contains(name);
		}
	}
}
