/*
 * Builds the decoration-stage cake base and handles placing decorations on it. Prepare names and
 * tints the base sprite from the shared Cake's shape and cream colour. Perform then spawns one
 * TargetHole per point in that shape's position table. Each drop handler turns a screen touch into
 * base-local coordinates with CalcTouchPos and accepts it only within a set radius of a target. It
 * then slides the decoration from the touch point to the target and plays a sound. Top decorations
 * reuse holes, while the plate and the side decoration are single objects created on the first
 * drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Tweens;
using Models;
using Models.Cake;
using Models.Cake.Enumerates;
using DateTime = System.DateTime;

namespace Assemblies.Cake.Decoration
{
	using Cake = Models.Cake.Cake;

	/// <summary>
	/// holePosList holds four tables of 24 local points each, indexed by (int)Cake.instance.shape,
	/// so the shape value must lie in 0–3 or Perform throws. holeList keeps every spawned hole in
	/// table order, decorated or not.
	/// </summary>
	public class CakeBase : Image, IAssemblySprite
	{
		// ケーキのかたち別のウロのでき方
		private List<List<Vector2>> holePosList = new List<List<Vector2>>() {
			new List<Vector2>() {new Vector2(-260, 360),
			                 	 new Vector2(-130, 350),
			                 	 new Vector2(0, 350),
			                 	 new Vector2(130, 350),
			                 	 new Vector2(260, 360),

			                 	 new Vector2(-280, 260),
			                 	 new Vector2(-130, 270),
			                 	 new Vector2(0, 290),
			                 	 new Vector2(130, 270),
			                 	 new Vector2(280, 260),

			                 	 new Vector2(-290, 170),
			                 	 new Vector2(-170, 190),
			                 	 new Vector2(170, 190),
			                 	 new Vector2(290, 170),

			                 	 new Vector2(-320, 90),
			                 	 new Vector2(-160, 80),
			                 	 new Vector2(0, 70),
			                 	 new Vector2(160, 80),
			                 	 new Vector2(320, 90),

			                 	 new Vector2(-330, -20),
			                 	 new Vector2(-180, -10),
			                 	 new Vector2(0, -30),
			                 	 new Vector2(180, -10),
			                 	 new Vector2(330, -20)
			                 	},

			new List<Vector2>() {new Vector2(0, 380),
			                 	 new Vector2(-130, 350),
			                 	 new Vector2(130, 350),

			                 	 new Vector2(-240, 310),
			                 	 new Vector2(0, 310),
			                 	 new Vector2(240, 310),

			                 	 new Vector2(-330, 260),
			                 	 new Vector2(-140, 270),
			                 	 new Vector2(140, 270),
			                 	 new Vector2(330, 260),

			                 	 new Vector2(-360, 190),
			                 	 new Vector2(-240, 220),
			                 	 new Vector2(240, 220),
			                 	 new Vector2(360, 190),

			                 	 new Vector2(-330, 120),
			                 	 new Vector2(-160, 80),
			                 	 new Vector2(0, 50),
			                 	 new Vector2(160, 80),
								 new Vector2(330, 120),

			                 	 new Vector2(-270, 40),
			                 	 new Vector2(270, 40),

			                 	 new Vector2(-160, -10),
			                 	 new Vector2(160, -10),

			                 	 new Vector2(0, -40)
			                 	},

			new List<Vector2>() {new Vector2(-160, 360),
			                 	 new Vector2(160, 360),

			                 	 new Vector2(-280, 330),
			                 	 new Vector2(280, 330),

			                 	 new Vector2(-380, 280),
			                 	 new Vector2(-200, 290),
			                 	 new Vector2(-80, 310),
			                 	 new Vector2(80, 310),
			                 	 new Vector2(200, 290),
			                 	 new Vector2(380, 280),

			                 	 new Vector2(-340, 200),
			                 	 new Vector2(-200, 220),
			                 	 new Vector2(200, 220),
			                 	 new Vector2(340, 200),

			                 	 new Vector2(-300, 130),
			                 	 new Vector2(-160, 150),
			                 	 new Vector2(160, 150),
			                 	 new Vector2(300, 130),

			                 	 new Vector2(-210, 60),
			                 	 new Vector2(0, 70),
			                 	 new Vector2(210, 60),

			                 	 new Vector2(-110, -10),
			                 	 new Vector2(110, -10),

			                 	 new Vector2(0, -80)
			                 	},

			new List<Vector2>() {new Vector2(0, 410),
			                 	 new Vector2(-100, 370),
			                 	 new Vector2(100, 370),

			                 	 new Vector2(-280, 280),
			                 	 new Vector2(0, 280),
			                 	 new Vector2(280, 280),

			                 	 new Vector2(-380, 220),
			                 	 new Vector2(-220, 210),
			                 	 new Vector2(220, 210),
			                 	 new Vector2(380, 220),

			                 	 new Vector2(-340, 140),
			                 	 new Vector2(-210, 130),
			                 	 new Vector2(210, 130),
			                 	 new Vector2(340, 140),

			                 	 new Vector2(-260, 0),
			                 	 new Vector2(-130, 20),
			                 	 new Vector2(0, 40),
			                 	 new Vector2(130, 20),
			                 	 new Vector2(260, 0),

			                 	 new Vector2(-260, -80),
			                 	 new Vector2(-130, -60),
			                 	 new Vector2(0, -40),
			                 	 new Vector2(130, -60),
			                 	 new Vector2(260, -80)
			                 	}
		};

		// ターゲット・ウロのリスト
		private List<TargetHole> holeList = new List<TargetHole>();

		// カスタマイズデコ用のプレート
		private DecoImage plate;

		// カスタマイズデコ用の横デコ
		private DecoImage side;

		public CakeBase()
		{
		}

		/// <summary>
		/// 事前準備処理
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(delegate () {

				// The sprite name is the lower-cased shape name, e.g. a shape printing as Heart
				// gives "base_heart".
				imageName = "base_{0}".Sprintf(Cake.instance.shape).ToLower(); // ベースの画像
				color = ColorParser.RGB(Cake.instance.CreamColorHexCode()); // ベースの色 = ケーキのクリームの色

				return true;
			});
		}

		/// <summary>
		/// 実行処理
		/// </summary>
		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// ケーキのかたちに合ったウロを描画
			List<Vector2> holePos = holePosList[(int)Cake.instance.shape];
			// Each hole's sortingOrder equals its table index 0–23, the range the plate's
			// per-shape orders in SetDecoPlate fall within. orgPos keeps the table point as the
			// home that SetDecoTop slides decorations back to.
			for (int i = 0; i < holePos.Count; i++) {

				TargetHole hole = Instantiate<TargetHole>();
				hole.position = holePos[i];
				hole.orgPos = holePos[i];
				hole.sortingOrder = i;

				holeList.Add(hole);
			}
		}

		/// <summary>
		/// ケーキの上にデコを置く
		/// </summary>
		public bool SetDecoTop(Vector2 position)
		{
			// Only holes strictly closer than tolerance count, and a later hole replaces the pick
			// only when strictly nearer, so ties keep the earlier hole. Example: a local touch at
			// (10, 300) is about 14.1 from (0, 290) and picks that hole unless another is nearer.
			float dx = 0, dy = 0, dist = 0;
			float minDist = float.MaxValue;
			float tolerance = 200f;
			TargetHole holeNear = null;

			// タッチ位置を中心位置からの座標に変換
			Vector2 calcPos = CalcTouchPos(position);

			// ウロが近くにあったら
			foreach (TargetHole hole in holeList) {

				dx = calcPos.x - hole.position.x;
				dy = calcPos.y - hole.position.y;
				dist = Mathf.Sqrt(dx * dx + dy * dy);
				if (dist < tolerance && dist < minDist) {
					minDist = dist;
					holeNear = hole;
				}
			}

			// Decorated holes stay in holeList, so a drop near one swaps its decoration for the
			// currently selected one.
			if (holeNear != null) {

				// ウロの位置を保存
				Vector2 orgPos = holeNear.orgPos;

				// ウロの画像をデコの画像に変更して、ウロのあった位置に置く
				holeNear.position = calcPos;
				holeNear.imageName = string.Empty;
				holeNear.spriteSheetName = "Cake/Decoration/Parts06";
				holeNear.imageName = "item_{0}_{1:D2}".Sprintf(Container.instance.selectDeco.kind, Container.instance.selectDeco.index);
				// The decoration first appears at the touch point, then slides back to the hole's
				// saved orgPos over 0.5 s before the put sound plays. The tick count gives each
				// call its own sequence name.
				sequence
					.Init("SetDecoTop{0}".Sprintf(DateTime.Now.Ticks))
					.MoveToWithWait(holeNear, orgPos.x, orgPos.y, 0.5f, EaseType.easeOutSine)
					.Add(delegate() {

						ResourceLoader.instance.PlaySE("Cake/Decoration/SE_Put");
					})
					.Run();

				return true;
			}

			// Reached only when no hole lies within 200 units of the touch.
			return false;
		}

		/// <summary>
		/// ウロに置いたデコが何枚あるか返す
		/// </summary>
		public int CountDecoratedHole()
		{
			int count = 0;

			// デコが置かれているウロを数える
			foreach (TargetHole hole in holeList) {

				// A hole still named "target_hole" is empty. Any other name, such as one set by
				// SetDecoTop, counts as decorated.
				if (!hole.imageName.Equals("target_hole")) {

					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// デコが置かれていないウロを削除する
		/// </summary>
		public void RemoveHole()
		{
			// Only the GameObjects of empty holes are destroyed; their entries remain in holeList.
			foreach (TargetHole hole in holeList) {
				
				if (hole.imageName.Equals("target_hole")) {
					
					Destroy(hole.gameObject);
				}
			}
		}

		/// <summary>
		/// ケーキの上にプレートを置く
		/// </summary>
		public bool SetDecoPlate(int index, Vector2 position)
		{
			// プレートをケーキ上の定位置
			Vector2 calcPos1 = new Vector2(0, 150);

			// タッチ位置を中心位置からの座標に変換
			Vector2 calcPos2 = CalcTouchPos(position);

			// ケーキから近くにあったら
			float dx = calcPos2.x - calcPos1.x;
			// Accepts drops within 300 units of the plate's fixed spot (0, 150). A local touch at
			// (100, 350) is about 223.6 away and is accepted, while (0, 500) is 350 away and is
			// rejected.
			float dy = calcPos2.y - calcPos1.y;
			float dist = Mathf.Sqrt(dx * dx + dy * dy);
			if (dist > 300f) {
				return false;
			}

			// プレートをProtoで生成（初回）
			if (plate == null) {

				// The plate is created once and reused, so later drops only change its image and
				// replay the slide. Its sortingOrder is set per shape and stays at its default for
				// any shape not listed.
				plate = Instantiate<DecoImage>();
				switch (Cake.instance.shape) {

					case CakeShape.Square: plate.sortingOrder = 13; break;
					case CakeShape.Circle: plate.sortingOrder = 10; break;
					case CakeShape.Heart: plate.sortingOrder = 17; break;
					case CakeShape.Star: plate.sortingOrder = 12; break;
				}
				plate.alpha = 1;
			}

			// プレートの位置と画像を設定
			plate.position = calcPos2;
			plate.spriteSheetName = "Cake/Decoration/Parts07";
			// Index 3 yields "plate_03" in the Parts07 sheet.
			plate.imageName = "plate_{0:D2}".Sprintf(index);
			sequence
				.Init("SetDecoPlate{0}".Sprintf(DateTime.Now.Ticks))
				.MoveToWithWait(plate, calcPos1.x, calcPos1.y, 0.5f, EaseType.easeOutSine)
					.Add(delegate() {

						ResourceLoader.instance.PlaySE("Cake/Decoration/SE_Put");
					})
				.Run();

			return true;
		}

		/// <summary>
		/// ケーキの横に横デコを置く
		/// </summary>
		public bool SetDecoSide(int index, Vector2 position)
		{
			// 横デコをケーキ横の定位置
			Vector2 calcPos1 = new Vector2(0, -15);

			// タッチ位置を中心位置からの座標に変換
			Vector2 calcPos2 = CalcTouchPos(position);

			// ケーキから近くにあったら
			float dx = calcPos2.x - calcPos1.x;
			// The side spot is (0, -15) and the radius is wider at 400 units, so a touch at (300,
			// 200), about 369.1 away, still lands.
			float dy = calcPos2.y - calcPos1.y;
			float dist = Mathf.Sqrt(dx * dx + dy * dy);
			if (dist > 400f) {
				return false;
			}

			// 横デコをProtoで生成（初回）
			if (side == null) {

				// As with the plate, one side object is made on the first drop and its image is
				// replaced by later drops.
				side = Instantiate<DecoImage>();
				side.alpha = 1f;
			}

			// 横デコの位置と画像を設定
			side.position = calcPos2 + new Vector2(0f, size.y / 4);
			// The start point sits a quarter of the base height above the touch. The sheet number
			// is the shape value plus one, and the name uses the lower-cased shape: value 2 named
			// Heart with index 4 gives "Parts03" and "side_heart_04".
			side.spriteSheetName = "Cake/Decoration/Parts{0:D2}".Sprintf((int)Cake.instance.shape + 1);
			side.imageName = "side_{0}_{1:D2}".Sprintf(Cake.instance.shape.ToString().ToLower(), index);
			sequence
				.Init("SetDecoPlate{0}".Sprintf(DateTime.Now.Ticks))
				.MoveToWithWait(side, calcPos1.x, calcPos1.y, 0.5f, EaseType.easeOutSine)
					.Add(delegate() {

						// Side drops play their own sound rather than the put sound used for holes
						// and the plate.
						ResourceLoader.instance.PlaySE("Cake/Decoration/SE_Side");
					})
				.Run();

			return true;
		}

		/// <summary>
		/// タッチ位置を中心位置の座標からの座標に変換して返す
		/// </summary>
		private Vector2 CalcTouchPos(Vector2 position)
		{
			Vector2 result = Vector2.zero;

			// Maps the screen point into the base's local space through the 2D camera, then
			// subtracts half the base height. With size.y 800, a local y of 400 becomes 0.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, position, Root.instance.camera2D, out result);
			result -= new Vector2(0f, size.y / 2f);

			return result;
		}
	}
}
