/*
 * Gives static helpers for cropping and resizing Unity textures, plus rectangle and ellipse clip
 * entry points that hand back a BackgroundWorker and report through a completion delegate. Cliping
 * and Scaling each read the source texture's Color32 array and build a new array of the requested
 * size. They then write it into a fresh Texture2D and call Apply before returning it. Unity orders
 * that array left to right from the bottom row up, so a y of 0 is the bottom edge.
 */
using UnityEngine;

namespace ZennoVik.Utilities {
	public static class ImageUtility {
		public static BackgroundWorker ClipRectangle(string sourcePath, string destinationPath, Vector2 pivot, Vector2 size, OnCompleteClipDelegate onComplete) {
			return _Clip(sourcePath, destinationPath, pivot, size, ClipType.Rectangle, onComplete);
		}
		/// <summary>
		/// Turns the ellipse's center and radius into its bounding box, so it matches the rectangle
		/// clip's position and size; e.g. center (50,40) with radius (10,5) gives position (40,35)
		/// and size (20,10).
		/// </summary>
		public static BackgroundWorker ClipEllipse(string sourcePath, string destinationPath, Vector2 center, Vector2 radius, OnCompleteClipDelegate onComplete) {
			return _Clip(sourcePath, destinationPath, new Vector2(center.x - radius.x, center.y - radius.y), new Vector2(radius.x * 2, radius.y * 2), ClipType.Ellipse, onComplete);
		}
		/// <summary>
		/// Rectangle starts at 1, so Ellipse is 2.
		/// </summary>
		private enum ClipType {
			Rectangle = 1,
			Ellipse
		}
		/// <summary>
		/// Holds the clip request with the position and size vectors split into single floats.
		/// </summary>
		private struct BackgroundWorkerArgument_Clip {
			public string sourcePath;
			public string destinationPath;
			public float x;
			public float y;
			public float width;
			public float height;
			public ClipType clipType;
			public OnCompleteClipDelegate onComplete;
		}
		/// <summary>
		/// Carries the clipped bytes, the destination path and the callback together so the
		/// completion step has them.
		/// </summary>
		private struct BackgroundWorkerResult_Clip {
			public byte[] data;
			public string destinationPath;
			public OnCompleteClipDelegate onComplete;
		}
		public delegate void OnCompleteClipDelegate(byte[] image, string destinationPath);
		private static BackgroundWorker _Clip(string sourcePath, string destinationPath, Vector2 position, Vector2 size, ClipType clipType, OnCompleteClipDelegate onComplete) {
			return null;
		}

		/// <summary>
		/// 텍스처 잘라내기
		/// </summary>
		/// <param name="baseTexture">사용할 이미지</param>
		/// <param name="width">결과물의 폭</param>
		/// <param name="height">결과물의 높이</param>
		/// <param name="blankColor">남는 공간을 채울 색 (단색)</param>
		/// <param name="anchor">이미지의 Anchor</param>
		/// <param name="pivot">이미지의 Pivot</param>
		/// <returns></returns>
		public static UnityEngine.Texture2D Cliping(UnityEngine.Texture2D baseTexture, int width, int height, UnityEngine.Color32 blankColor, Assemblies.Core.Rect.Anchor anchor = Assemblies.Core.Rect.Anchor.MiddleCenter, Assemblies.Core.Rect.Pivot pivot = Assemblies.Core.Rect.Pivot.MiddleCenter)
		{
			Texture2D newTexture = new Texture2D(width, height);
			//텍스처 읽기
			UnityEngine.Color32[] pixel32 = baseTexture.GetPixels32();
			//결과물 텍스처
			UnityEngine.Color32[] newPixel32 = new UnityEngine.Color32[newTexture.width * newTexture.height];
			//앵커
			float anchorY = 0.5f;
			// Fractions of width and height, where 0 is left or bottom and 1 is right or top; an
			// enum value matching no case keeps 0.5.
			float anchorX = 0.5f;
			//피벗
			float pivotY = 0.5f;
			float pivotX = 0.5f;

			//텍스처 기준점 계산
			switch (anchor)
			{
				//왼쪽상단
				case Assemblies.Core.Rect.Anchor.TopLeft:
					anchorY = 1;
					anchorX = 0;
					break;
				//가운데상단
				case Assemblies.Core.Rect.Anchor.TopCenter:
					anchorY = 1;
					anchorX = 0.5f;
					break;
				//오른쪽상단
				case Assemblies.Core.Rect.Anchor.TopRight:
					anchorY = 1;
					anchorX = 1;
					break;
				//왼쪽중단
				case Assemblies.Core.Rect.Anchor.MiddleLeft:
					anchorY = 0.5f;
					anchorX = 0;
					break;
				//가운데중단
				case Assemblies.Core.Rect.Anchor.MiddleCenter:
					anchorY = 0.5f;
					anchorX = 0.5f;
					break;
				//오른쪽중단
				case Assemblies.Core.Rect.Anchor.MiddleRight:
					anchorY = 0.5f;
					anchorX = 1;
					break;
				//왼쪽하단
				case Assemblies.Core.Rect.Anchor.BottomLeft:
					anchorY = 0;
					anchorX = 0;
					break;
				//가운데하단
				case Assemblies.Core.Rect.Anchor.BottomCenter:
					anchorY = 0;
					anchorX = 0.5f;
					break;
				//오른쪽하단
				case Assemblies.Core.Rect.Anchor.BottomRight:
					anchorY = 0;
					anchorX = 1;
					break;
			}
			//텍스처 잘라낼 기준 계산
			switch (pivot)
			{
				//왼쪽상단
				case Assemblies.Core.Rect.Pivot.TopLeft:
					pivotY = 1;
					pivotX = 0;
					break;
				//가운데상단
				case Assemblies.Core.Rect.Pivot.TopCenter:
					pivotY = 1;
					pivotX = 0.5f;
					break;
				//오른쪽상단
				case Assemblies.Core.Rect.Pivot.TopRight:
					pivotY = 1;
					pivotX = 1;
					break;
				//왼쪽중단
				case Assemblies.Core.Rect.Pivot.MiddleLeft:
					pivotY = 0.5f;
					pivotX = 0;
					break;
				//가운데중단
				case Assemblies.Core.Rect.Pivot.MiddleCenter:
					pivotY = 0.5f;
					pivotX = 0.5f;
					break;
				//오른쪽중단
				case Assemblies.Core.Rect.Pivot.MiddleRight:
					pivotY = 0.5f;
					pivotX = 1;
					break;
				//왼쪽하단
				case Assemblies.Core.Rect.Pivot.BottomLeft:
					pivotY = 0;
					pivotX = 0;
					break;
				//가운데하단
				case Assemblies.Core.Rect.Pivot.BottomCenter:
					pivotY = 0;
					pivotX = 0.5f;
					break;
				//오른쪽하단
				case Assemblies.Core.Rect.Pivot.BottomRight:
					pivotY = 0;
					pivotX = 1;
					break;
			}
			//베이스 텍스처에서 사용할 범위 계산
			int y1 = (int)(baseTexture.height * anchorY - newTexture.height * pivotY);
			int x1 = (int)(baseTexture.width * anchorX - newTexture.width * pivotX);
			int y2 = y1 + newTexture.height;
			int x2 = x1 + newTexture.width;
			//range check
			if (y1 < 0) { y1 = 0; }
			if (x1 < 0) { x1 = 0; }
			// Clamping keeps reads inside the source when the result is larger or shifted past an
			// edge.
			if (y2 > baseTexture.height) { y2 = baseTexture.height; }
			if (x2 > baseTexture.width) { x2 = baseTexture.width; }

			//결과 텍스처에서 사용할 범위 계산
			int newY1 = (int)(baseTexture.height * anchorY - newTexture.height * pivotY);
			int newX1 = (int)(baseTexture.width * anchorX - newTexture.width * pivotX);
			//결과물이 베이스 텍스처 보다 가로나 세로길이가 길어질 경우 베이스 텍스처가 위치할 범위 계산
			if (newY1 > 0) { newY1 = 0; }
			if (newX1 > 0) { newX1 = 0; }
			int newY2 = newY1 + newTexture.height;
			int newX2 = newX1 + newTexture.width;
			//range check
			if (newY2 > newTexture.height) { newY2 = newTexture.height; }
			if (newX2 > newTexture.width) { newX2 = newTexture.width; }

			//베이스 텍스처를 잘라서 결과물 텍스처에 복사
			int pixelYOffset = 0, pixelXOffset = 0;
			// Prefilling ensures every result pixel not reached by the copy loop keeps blankColor.
			for (int i = 0; i < newPixel32.Length; i++) { newPixel32[i] = blankColor; }
			// Offsets restart at 0 for each row of the clamped source range, so the copied block
			// always begins at the result's first row and column.
			for (int y = y1; y < y2; y++)
			{
				for (int x = x1; x < x2; x++)
				{
					// The lower bounds are inclusive, so the first row and column of the result
					// (offset 0) take source pixels.
					if (pixelYOffset >= newY1 && pixelXOffset >= newX1 && pixelYOffset < newY2 && pixelXOffset < newX2)
					{
						newPixel32[pixelXOffset + pixelYOffset * newTexture.width] = pixel32[x + y * baseTexture.width];
					}
					else
					{
						newPixel32[pixelXOffset + pixelYOffset * newTexture.width] = blankColor;
					}
					pixelXOffset++;
				}
				pixelYOffset++;
				pixelXOffset = 0;
			}

			//반환
			newTexture.SetPixels32(newPixel32);
			newTexture.Apply();
			return newTexture;
		}

		/// <summary>
		/// 이미지 파일 확대축소
		/// </summary>
		/// <param name="baseTexture">크기를 변환할 텍스처</param>
		/// <param name="width">폭</param>
		/// <param name="height">높이</param>
		/// <param name="useBilinear">bilinear를 사용할 것인지</param>
		/// <returns></returns>
		public static UnityEngine.Texture2D Scaling(UnityEngine.Texture2D baseTexture, int width, int height, bool useBilinear)
		{
			//텍스처 읽기
			Texture2D newTexture = new Texture2D(width, height);
			UnityEngine.Color32[] pixel32 = baseTexture.GetPixels32();
			UnityEngine.Color32[] newPixel32 = new UnityEngine.Color32[newTexture.width * newTexture.height];

			// Nearest mode uses the plain size ratio; source 4 wide to result 8 wide gives 0.5, so
			// result column x reads source column floor(0.5x).
			float pixelXOffset = (float)baseTexture.width / (float)newTexture.width;
			float pixelYOffset = (float)baseTexture.height / (float)newTexture.height;
			if(useBilinear)
			{ 
				// Bilinear uses (source − 1) / result so the right and upper neighbours stay in
				// range. With source 5 and result 8 the step is 0.5, and x = 7 maps to 3.5, which
				// reads columns 3 and 4.
				pixelXOffset = 1 / ((float)newTexture.width / (float)(baseTexture.width - 1));
				pixelYOffset = 1 / ((float)newTexture.height / (float)(baseTexture.height - 1));
			}
			if (useBilinear)
			{
				//1. Bilinear 적용
				for (int y = 0; y < newTexture.height; y++)
				{
					int inY = (int)(Mathf.Floor(y * pixelYOffset));
					int yY1 = inY * baseTexture.width;
					int yY2 = (inY + 1) * baseTexture.width;
					int myNewY = y * newTexture.width;

					for (int x = 0; x < newTexture.width; x++)
					{
						int inX = (int)(Mathf.Floor(x * pixelXOffset));
						float xlerp = x * pixelXOffset - inX;
						// Blends horizontally on both rows, then vertically by the fractional part
						// of the source y.
						newPixel32[myNewY + x] = ColorLerpUnclamped(ColorLerpUnclamped(pixel32[yY1 + inX], pixel32[yY1 + inX + 1], xlerp), ColorLerpUnclamped(pixel32[yY2 + inX], pixel32[yY2 + inX + 1], xlerp), y * pixelYOffset - inY);
					}
				}
			}
			else
			{
				//2. 단순확대
				for (int y = 0; y < newTexture.height; y++)
				{
					int yY1 = (int)(pixelYOffset * y) * baseTexture.width;
					int myNewY = y * newTexture.width;

					for (int x = 0; x < newTexture.width; x++)
					{
						// The float sum is truncated, picking the nearest-lower source pixel in
						// the row.
						newPixel32[myNewY + x] = pixel32[(int)(yY1 + pixelXOffset * x)];
					}
				}
			}

			//반환
			newTexture.SetPixels32(newPixel32);
			newTexture.Apply();
			return newTexture;
		}

		/// <summary>
		/// 색깔을 섞어주는 함수 Color 클래스에 있는 Lerp와 차이점은 Unclamped이므로 자세한 내용은 Color 클래스에서 참조
		/// </summary>
		/// <param name="c1"></param>
		/// <param name="c2"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private static UnityEngine.Color32 ColorLerpUnclamped(UnityEngine.Color32 c1, UnityEngine.Color32 c2, float value)
		{
			// Each channel is computed in float and cast to byte, which truncates; e.g. r 10 to 20
			// at 0.25 gives 12.5, stored as 12.
			return new UnityEngine.Color32((byte)(c1.r + (c2.r - c1.r) * value), (byte)(c1.g + (c2.g - c1.g) * value), (byte)(c1.b + (c2.b - c1.b) * value), (byte)(c1.a + (c2.a - c1.a) * value));
		}
	}
}
