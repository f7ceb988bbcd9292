/*
 * Builds filtered copies of Unity Texture2D images: brightening, blurring, a centre glow, tinting,
 * contrast, inversion, grayscale, thresholding, gamma correction and small convolution kernels.
 * Each public method reads the source with GetPixels32, changes the red, green and blue bytes of
 * that array, then writes it into a new texture of the same size with SetPixels32 followed by
 * Apply. Alpha is never touched. Contrast and Ganma build a 256-entry lookup table first, and
 * Sharpness, Edge and Emboss share Filter, which convolves a kernel over the pixel array. No state
 * is kept between calls.
 */
using System;
using UnityEngine;

namespace ZennoVik.Utilities
{
	public class ImageFilter
	{
		/// <summary>
		/// 簡単にキラキラさせる
		/// </summary>
		public static Texture2D LikeInsta(Texture2D targetTexture)
		{
			// Inherits the checks of Lightup, so it throws ZennoVikException when the width or
			// height is odd or the width is smaller than the height.
			return Lightup(targetTexture, 50);
		}

		/// <summary>
		/// 弱めにぼかす
		/// </summary>
		public static Texture2D BlurLow(Texture2D targetTexture)
		{
			// The result goes into a new texture with the same dimensions, and the pixel array
			// from GetPixels32 is edited before being copied in.
			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			// The array is row-major, so a pixel's index is y * width + x, and the pixels directly
			// above and below are width entries away.
			Color32[] pixels = targetTexture.GetPixels32 ();
			
			// Each pixel is averaged with its existing up, down, left and right neighbours in a
			// cross shape. The branches test first row, last row, left column and right column so
			// that only neighbours inside the image are indexed.
			for(int i = 0; i < pixels.Length; i++) {
				if (i / targetTexture.width == 0) {
					if (i % targetTexture.width == 0) {
						// Top-left corner: three values are averaged, so 30, 60 and 90 give 180 /
						// 3 = 60. Integer division truncates the result.
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i + targetTexture.width].r) / 3);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i + targetTexture.width].g) / 3);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i + targetTexture.width].b) / 3);
					} else if (i % targetTexture.width == targetTexture.width - 1) {
						pixels [i].r = (byte)((pixels [i].r + pixels [i - 1].r + pixels [i + targetTexture.width].r) / 3);
						pixels [i].g = (byte)((pixels [i].g + pixels [i - 1].g + pixels [i + targetTexture.width].g) / 3);
						pixels [i].b = (byte)((pixels [i].b + pixels [i - 1].b + pixels [i + targetTexture.width].b) / 3);
					} else {
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - 1].r + pixels [i + targetTexture.width].r) / 4);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - 1].g + pixels [i + targetTexture.width].g) / 4);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - 1].b + pixels [i + targetTexture.width].b) / 4);
					}
				} else if (i / targetTexture.width == targetTexture.height - 1) {
					if (i % targetTexture.width == 0) {
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - targetTexture.width].r) / 3);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - targetTexture.width].g) / 3);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - targetTexture.width].b) / 3);
					} else if (i % targetTexture.width == targetTexture.width - 1) {
						pixels [i].r = (byte)((pixels [i].r + pixels [i - 1].r + pixels [i - targetTexture.width].r) / 3);
						pixels [i].g = (byte)((pixels [i].g + pixels [i - 1].g + pixels [i - targetTexture.width].g) / 3);
						pixels [i].b = (byte)((pixels [i].b + pixels [i - 1].b + pixels [i - targetTexture.width].b) / 3);
					} else {
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - 1].r + pixels [i - targetTexture.width].r) / 4);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - 1].g + pixels [i - targetTexture.width].g) / 4);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - 1].b + pixels [i - targetTexture.width].b) / 4);
					}
				} else if (i % targetTexture.width == 0) {
					pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - targetTexture.width].r + pixels [i + targetTexture.width].r) / 4);
					pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - targetTexture.width].g + pixels [i + targetTexture.width].g) / 4);
					pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - targetTexture.width].b + pixels [i + targetTexture.width].b) / 4);
				} else if (i % targetTexture.width == targetTexture.width - 1) {
					pixels [i].r = (byte)((pixels [i].r + pixels [i - 1].r + pixels [i - targetTexture.width].r + pixels [i + targetTexture.width].r) / 4);
					pixels [i].g = (byte)((pixels [i].g + pixels [i - 1].g + pixels [i - targetTexture.width].g + pixels [i + targetTexture.width].g) / 4);
					pixels [i].b = (byte)((pixels [i].b + pixels [i - 1].b + pixels [i - targetTexture.width].b + pixels [i + targetTexture.width].b) / 4);
				} else {
					// Interior pixel: five values are summed, so 10, 20, 30, 40 and 50 give 150 /
					// 5 = 30. The averages are written back into the same array as the loop runs,
					// so the left neighbour and the neighbour one row back already hold averaged
					// values when they are read.
					pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - 1].r + pixels [i - targetTexture.width].r + pixels [i + targetTexture.width].r) / 5);
					pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - 1].g + pixels [i - targetTexture.width].g + pixels [i + targetTexture.width].g) / 5);
					pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - 1].b + pixels [i - targetTexture.width].b + pixels [i + targetTexture.width].b) / 5);
				}
			}

			// Apply is needed to upload the pixels set on the CPU side into the returned texture.
			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}
				
		/// <summary>
		/// 強めにぼかす
		/// </summary>
		public static Texture2D BlurHigh(Texture2D targetTexture)
		{
			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			// Uses the same edge branches as BlurLow but averages the full 3×3 box, including the
			// diagonals. It also writes in place as it goes.
			for(int i = 0; i < pixels.Length; i++) {
				if (i / targetTexture.width == 0) {
					if (i % targetTexture.width == 0) {
						// Corner: the pixel, its row neighbour, its column neighbour and the
						// diagonal between them make four values.
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i + targetTexture.width].r + pixels [i + targetTexture.width + 1].r) / 4);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i + targetTexture.width].g + pixels [i + targetTexture.width + 1].g) / 4);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i + targetTexture.width].b + pixels [i + targetTexture.width + 1].b) / 4);
					} else if (i % targetTexture.width == targetTexture.width - 1) {
						pixels [i].r = (byte)((pixels [i].r + pixels [i - 1].r + pixels [i + targetTexture.width].r + pixels [i + targetTexture.width - 1].r) / 4);
						pixels [i].g = (byte)((pixels [i].g + pixels [i - 1].g + pixels [i + targetTexture.width].g + pixels [i + targetTexture.width - 1].g) / 4);
						pixels [i].b = (byte)((pixels [i].b + pixels [i - 1].b + pixels [i + targetTexture.width].b + pixels [i + targetTexture.width - 1].b) / 4);
					} else {
						// Non-corner pixel in the first row: two rows of three give a divisor of
						// 6.
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - 1].r + pixels [i + targetTexture.width].r + pixels [i + targetTexture.width - 1].r + pixels [i + targetTexture.width + 1].r) / 6);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - 1].g + pixels [i + targetTexture.width].g + pixels [i + targetTexture.width - 1].g + pixels [i + targetTexture.width + 1].g) / 6);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - 1].b + pixels [i + targetTexture.width].b + pixels [i + targetTexture.width - 1].b + pixels [i + targetTexture.width + 1].b) / 6);
					}
				} else if (i / targetTexture.width == targetTexture.height - 1) {
					if (i % targetTexture.width == 0) {
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - targetTexture.width].r + pixels [i - targetTexture.width + 1].r) / 4);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - targetTexture.width].g + pixels [i - targetTexture.width + 1].g) / 4);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - targetTexture.width].b + pixels [i - targetTexture.width + 1].b) / 4);
					} else if (i % targetTexture.width == targetTexture.width - 1) {
						pixels [i].r = (byte)((pixels [i].r + pixels [i - 1].r + pixels [i - targetTexture.width].r + pixels [i - targetTexture.width - 1].r) / 4);
						pixels [i].g = (byte)((pixels [i].g + pixels [i - 1].g + pixels [i - targetTexture.width].g + pixels [i - targetTexture.width - 1].g) / 4);
						pixels [i].b = (byte)((pixels [i].b + pixels [i - 1].b + pixels [i - targetTexture.width].b + pixels [i - targetTexture.width - 1].b) / 4);
					} else {
						pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - 1].r + pixels [i - targetTexture.width].r + pixels [i - targetTexture.width - 1].r + pixels [i - targetTexture.width + 1].r) / 6);
						pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - 1].g + pixels [i - targetTexture.width].g + pixels [i - targetTexture.width - 1].g + pixels [i - targetTexture.width + 1].g) / 6);
						pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - 1].b + pixels [i - targetTexture.width].b + pixels [i - targetTexture.width - 1].b + pixels [i - targetTexture.width + 1].b) / 6);
					}
				} else if (i % targetTexture.width == 0) {
					pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - targetTexture.width].r + pixels [i + targetTexture.width].r + pixels [i - targetTexture.width + 1].r + pixels [i + targetTexture.width + 1].r) / 6);
					pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - targetTexture.width].g + pixels [i + targetTexture.width].g + pixels [i - targetTexture.width + 1].g + pixels [i + targetTexture.width + 1].g) / 6);
					pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - targetTexture.width].b + pixels [i + targetTexture.width].b + pixels [i - targetTexture.width + 1].b + pixels [i + targetTexture.width + 1].b) / 6);
				} else if (i % targetTexture.width == targetTexture.width - 1) {
					pixels [i].r = (byte)((pixels [i].r + pixels [i - 1].r + pixels [i - targetTexture.width].r + pixels [i + targetTexture.width].r + pixels [i - targetTexture.width - 1].r + pixels [i + targetTexture.width - 1].r) / 6);
					pixels [i].g = (byte)((pixels [i].g + pixels [i - 1].g + pixels [i - targetTexture.width].g + pixels [i + targetTexture.width].g + pixels [i - targetTexture.width - 1].g + pixels [i + targetTexture.width - 1].g) / 6);
					pixels [i].b = (byte)((pixels [i].b + pixels [i - 1].b + pixels [i - targetTexture.width].b + pixels [i + targetTexture.width].b + pixels [i - targetTexture.width - 1].b + pixels [i + targetTexture.width - 1].b) / 6);
				} else {
					// Interior pixel: all nine values of the 3×3 block are summed. For example,
					// nine 100s and one centre of 190 make 990 / 9 = 110.
					pixels [i].r = (byte)((pixels [i].r + pixels [i + 1].r + pixels [i - 1].r + pixels [i - targetTexture.width].r + pixels [i + targetTexture.width].r + pixels [i - targetTexture.width - 1].r + pixels [i - targetTexture.width + 1].r + pixels [i + targetTexture.width - 1].r + pixels [i + targetTexture.width + 1].r) / 9);
					pixels [i].g = (byte)((pixels [i].g + pixels [i + 1].g + pixels [i - 1].g + pixels [i - targetTexture.width].g + pixels [i + targetTexture.width].g + pixels [i - targetTexture.width - 1].g + pixels [i - targetTexture.width + 1].g + pixels [i + targetTexture.width - 1].g + pixels [i + targetTexture.width + 1].g) / 9);
					pixels [i].b = (byte)((pixels [i].b + pixels [i + 1].b + pixels [i - 1].b + pixels [i - targetTexture.width].b + pixels [i + targetTexture.width].b + pixels [i - targetTexture.width - 1].b + pixels [i - targetTexture.width + 1].b + pixels [i + targetTexture.width - 1].b + pixels [i + targetTexture.width + 1].b) / 9);
				}
			}

			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}
		
		/// <summary>
		/// 中心だけをだんだん明るく
		/// 緩やかにハレーションを起こす
		/// </summary>
		public static Texture2D Lightup(Texture2D targetTexture, byte level)
		{
			// The quadrant loop below depends on even halves and on hXWidth being at least
			// hYHeight, so that hXWidthSubHYHeight is never negative.
			if (targetTexture.width % 2 != 0 || targetTexture.height % 2 != 0
				|| targetTexture.width < targetTexture.height) {
				throw new ZennoVikException ("targetTexture's width and height must be even number, And must be width >= height");
			}

			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			int i = 0;
			int u = 0;
			int d = 0;
			int du = 0;
			// These are the half sizes of the image and their squares, used as the radii of the
			// elliptical brightness falloff.
			int hXWidth = targetTexture.width / 2;
			int hYHeight = targetTexture.height / 2;
			int hXWidthSubHYHeight = hXWidth - hYHeight;
			float hXWidthPow2 = Mathf.Pow (targetTexture.width / 2, 2);
			float hYHeightPow2 = Mathf.Pow (targetTexture.height / 2, 2);
			int lightnessValue = 0;

			int x = 0;
			int y = 0;

			// Only the top-left quadrant (x < hXWidth, y < hYHeight) is walked. Each result is
			// mirrored into the other three quadrants, so each quadrant pixel fixes four output
			// pixels.
			for (int j = hYHeight - 1; j >= 0; j--) {
				for (int k = hXWidthSubHYHeight + j; k >= 0; k--) {
					// The falloff is level × (1 − dx²/hXWidth² − dy²/hYHeight²). It is positive
					// near the centre and negative toward the corners, so corners are darkened.
					// The int cast truncates toward zero. With a 4×4 image and level 50, the
					// centre gets 37 (from 37.5), the edge midpoints get 0 and the corners get −12
					// (from −12.5).
					lightnessValue = (int)(level * (1 - (Mathf.Pow (hXWidth - k, 2) / hXWidthPow2)
						- (Mathf.Pow (hYHeight - (1 + j), 2) / hYHeightPow2)));

					x = k;
					y = j;

					// Runs at most twice. The first pass handles (k, j). The second pass handles a
					// reflected quadrant pixel and gives it the same lightnessValue.
					for (int l = 0; l <= 1; l++) {
						// The indices are i at (x, y), u mirrored left-to-right, d mirrored
						// top-to-bottom and du mirrored both ways. In a 4×4 image, (1, 1) gives
						// i=5, u=6, d=9 and du=10, which are the four centre pixels.
						i = y * targetTexture.width + x;
						u = y * targetTexture.width + (targetTexture.width - x - 1);
						d = (targetTexture.height - y - 1) * targetTexture.width + x;
						du = (targetTexture.height - y - 1) * targetTexture.width + targetTexture.width - x - 1;
						// Every channel of the four pixels is clamped to 0–255 here, because
						// lightnessValue can push a byte past either end.
						if (pixels [i].r + lightnessValue > 255) {
							pixels [i].r = 255;
						} else if (pixels [i].r + lightnessValue < 0) {
							pixels [i].r = 0;
						} else {
							pixels [i].r = (byte)(pixels [i].r + lightnessValue);
						}
						
						if (pixels [i].g + lightnessValue > 255) {
							pixels [i].g = 255;
						} else if (pixels [i].g + lightnessValue < 0) {
							pixels [i].g = 0;
						} else {
							pixels [i].g = (byte)(pixels [i].g + lightnessValue);
						}
						
						if (pixels [i].b + lightnessValue > 255) {
							pixels [i].b = 255;
						} else if (pixels [i].b + lightnessValue < 0) {
							pixels [i].b = 0;
						} else {
							pixels [i].b = (byte)(pixels [i].b + lightnessValue);
						}
						
						if (pixels [u].r + lightnessValue > 255) {
							pixels [u].r = 255;
						} else if (pixels [u].r + lightnessValue < 0) {
							pixels [u].r = 0;
						} else {
							pixels [u].r = (byte)(pixels [u].r + lightnessValue);
						}
						
						if (pixels [u].g + lightnessValue > 255) {
							pixels [u].g = 255;
						} else if (pixels [u].g + lightnessValue < 0) {
							pixels [u].g = 0;
						} else {
							pixels [u].g = (byte)(pixels [u].g + lightnessValue);
						}
						
						if (pixels [u].b + lightnessValue > 255) {
							pixels [u].b = 255;
						} else if (pixels [u].b + lightnessValue < 0) {
							pixels [u].b = 0;
						} else {
							pixels [u].b = (byte)(pixels [u].b + lightnessValue);
						}
						
						if (pixels [d].r + lightnessValue > 255) {
							pixels [d].r = 255;
						} else if (pixels [d].r + lightnessValue < 0) {
							pixels [d].r = 0;
						} else {
							pixels [d].r = (byte)(pixels [d].r + lightnessValue);
						}
						
						if (pixels [d].g + lightnessValue > 255) {
							pixels [d].g = 255;
						} else if (pixels [d].g + lightnessValue < 0) {
							pixels [d].g = 0;
						} else {
							pixels [d].g = (byte)(pixels [d].g + lightnessValue);
						}
						
						if (pixels [d].b + lightnessValue > 255) {
							pixels [d].b = 255;
						} else if (pixels [d].b + lightnessValue < 0) {
							pixels [d].b = 0;
						} else {
							pixels [d].b = (byte)(pixels [d].b + lightnessValue);
						}
						
						if (pixels [du].r + lightnessValue > 255) {
							pixels [du].r = 255;
						} else if (pixels [du].r + lightnessValue < 0) {
							pixels [du].r = 0;
						} else {
							pixels [du].r = (byte)(pixels [du].r + lightnessValue);
						}
						
						if (pixels [du].g + lightnessValue > 255) {
							pixels [du].g = 255;
						} else if (pixels [du].g + lightnessValue < 0) {
							pixels [du].g = 0;
						} else {
							pixels [du].g = (byte)(pixels [du].g + lightnessValue);
						}

						if (pixels [du].b + lightnessValue > 255) {
							pixels [du].b = 255;
						} else if (pixels [du].b + lightnessValue < 0) {
							pixels [du].b = 0;
						} else {
							pixels [du].b = (byte)(pixels [du].b + lightnessValue);
						}

						// Moves to the reflection of (k, j) inside the quadrant, which is
						// (hXWidthSubHYHeight + j, k − hXWidthSubHYHeight). On a square image this
						// is (j, k). In the 4×4 case, (0, 1) maps to (1, 0).
						x = hXWidthSubHYHeight + j;
						y -= hXWidthSubHYHeight + j - k;
						// The loop stops when the point lies on the reflection line itself (k
						// equals hXWidthSubHYHeight + j), so it is not brightened twice. It also
						// stops when the reflected y falls outside the image.
						if(k == hXWidthSubHYHeight + j || y < 0)
						{
							break;
						}
					}
				}
			}

			// Like the other filters, the in-place edited array is copied into the fresh texture
			// and uploaded with Apply.
			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// 画像を全体的に白くしていく。levelが高すぎると全部真っ白になります。
		/// </summary>
		public static Texture2D WhiteUp(Texture2D targetTexture, byte level)
		{
			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			for (int i = 0; i < pixels.Length; i++) {
				// Performs a saturating add of level to each colour channel: 200 + 80 becomes 255
				// instead of wrapping around. A level of 255 turns every pixel with a non-zero
				// channel fully white in that channel.
				pixels [i].r = pixels [i].r + level <= 255 ? (byte)(pixels [i].r + level) : (byte)255;
				pixels [i].g = pixels [i].g + level <= 255 ? (byte)(pixels [i].g + level) : (byte)255;
				pixels [i].b = pixels [i].b + level <= 255 ? (byte)(pixels [i].b + level) : (byte)255;
			}

			temp.SetPixels32 (pixels);
			temp.Apply();
			return temp;
		}

		/// <summary>
		/// Red, Green, Blueのうち 指定した色だけをセピア調にする。実験的処理。
		/// </summary>
		public static Texture2D PointSepia(Texture2D targetTexture, bool red, bool green, bool blue)
		{
			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();
			float YUV = 0;

			for (int i = 0; i < pixels.Length; i++) {
				// Weighted luminance is computed from the original red, green and blue before any
				// channel is overwritten. Because of this, turning on several channels does not
				// feed one changed channel into the next.
				YUV = 0.298912f * pixels [i].r + 0.586611f * pixels [i].g + 0.114478f * pixels [i].b;

				if (red) {
					// Each selected channel becomes the luminance scaled from 0–255 into 0–0xF0,
					// 0–0xC8 or 0–0x91. A white pixel gives red 0xF0, and a luminance of 127.5
					// gives 0x78.
					pixels [i].r = (byte)((YUV / 0xFF) * 0xF0);
				}

				if (green) {
					pixels [i].g = (byte)((YUV / 0xFF) * 0xC8);
				}

				if (blue) {
					pixels [i].b = (byte)((YUV / 0xFF) * 0x91);
				}
			}

			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// 画像を赤っぽくしたりする
		/// </summary>
		public static Texture2D Sepia(Texture2D targetTexture, float redLevel = 1f, float greenLevel = 1f, float blueLevel = 1f)
		{
			// Each level is clamped into 0–1 because it multiplies the sepia maximum of its
			// channel.
			if (redLevel < 0) {
				redLevel = 0;
			} else if (redLevel > 1) {
				redLevel = 1f;
			}

			if (greenLevel < 0) {
				greenLevel = 0f;
			} else if (greenLevel > 1) {
				greenLevel = 1f;
			}

			if (blueLevel < 0) {
				blueLevel = 0f;
			} else if (blueLevel > 1) {
				blueLevel = 1f;
			}

			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			float YUV = 0f;

			for (int i = 0; i < pixels.Length; i++) {
				YUV = 0.298912f * pixels [i].r + 0.586611f * pixels [i].g + 0.114478f * pixels [i].b;
				// Example: with luminance 255 and redLevel 0.5, red becomes 255 / 255 × 0xF0 × 0.5
				// = 120.
				pixels [i].r = (byte)((YUV / 0xFF) * 0xF0 * redLevel);
				pixels [i].g = (byte)((YUV / 0xFF) * 0xC8 * greenLevel);
				pixels [i].b = (byte)((YUV / 0xFF) * 0x91 * blueLevel);
			}

			temp.SetPixels32 (pixels);
			temp.Apply();
			return temp;
		}

		/// <summary>
		/// コントラスト
		/// </summary>
		public static Texture2D Contrast(Texture2D targetTexture, byte level)
		{
			// The upper clamp keeps 256 − level * 2 in the lookup table at 2 or more, so the
			// division there never hits zero.
			if (level < 0) {
				level = 0;
			} else if (level > 127) {
				level = 127;
			}

			Texture2D temp = new Texture2D (targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			// The table maps every possible byte value once, so the per-pixel work is a single
			// array index for each channel.
			byte[] lookupTable = ContrastLookupTable (level);

			for(int i = 0; i < pixels.Length; i++) {
				// Each channel byte, from 0 to 255, is used directly as the index into the
				// 256-entry table.
				pixels [i].r = lookupTable [(int)pixels [i].r];
				pixels [i].g = lookupTable [(int)pixels [i].g];
				pixels [i].b = lookupTable [(int)pixels [i].b];
			}
			
			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// Contrastメソッドで使用します。
		/// </summary>
		private static byte[] ContrastLookupTable(byte level)
		{
			byte[] lookupTable = new byte[256];
			for (int i = 0; i < lookupTable.Length; i++) {
				if (i < level) {
					lookupTable [i] = 0;
				} else if (i > 255 - level) {
					lookupTable [i] = 255;
				} else {
					// Values inside [level, 255 − level] are stretched linearly over 0–256. With
					// level 64, input 128 stays 128, input 191 becomes 127 * 256 / 128 = 254, and
					// inputs below 64 become 0. With level 0 the table is the identity.
					lookupTable [i] = (byte)((i - level) * 256 / (256 - level * 2));
				}
			}
			return lookupTable;
		}

		/// <summary>
		/// 反転
		/// </summary>
		public static Texture2D Reverse(Texture2D targetTexture)
		{
			Texture2D temp = new Texture2D (targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();
			
			for(int i = 0; i < pixels.Length; i++) {
				// XOR with 0xFF equals 255 minus the value, so 0 becomes 255 and 200 becomes 55.
				pixels [i].r = (byte)(pixels [i].r ^ 0xFF);
				pixels [i].g = (byte)(pixels [i].g ^ 0xFF);
				pixels [i].b = (byte)(pixels [i].b ^ 0xFF);
			}
			
			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// グレースケール
		/// </summary>
		public static Texture2D Grayscale(Texture2D targetTexture, bool useYUV)
		{
			Texture2D temp = new Texture2D (targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			if (useYUV) {
				float YUV = 0;

				for(int i = 0; i < pixels.Length; i++) {
					// The weighted luminance is truncated to a byte and written to all three
					// channels.
					YUV = 0.298912f * pixels [i].r + 0.586611f * pixels [i].g + 0.114478f * pixels [i].b;
					pixels [i].r = (byte)YUV;
					pixels [i].g = (byte)YUV;
					pixels [i].b = (byte)YUV;
				}
			} else {
				byte avg = 0;
				for(int i = 0; i < pixels.Length; i++) {
					// This is the plain mean of the three channels, with integer division, so 10,
					// 20 and 31 give 20.
					avg = (byte)((pixels [i].r + pixels [i].g + pixels [i].b) / 3);
					pixels [i].r = avg;
					pixels [i].g = avg;
					pixels [i].b = avg;
				}
			}

			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// 二値化
		/// </summary>
		public static Texture2D Thresholding(Texture2D targetTexture, byte threshold, bool useYUV)
		{
			Texture2D temp = new Texture2D (targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			byte avg = 0;

			if (useYUV) {
				float YUV = 0;
				for(int i = 0; i < pixels.Length; i++) {
					YUV = 0.298912f * pixels [i].r + 0.586611f * pixels [i].g + 0.114478f * pixels [i].b;
					// A pixel becomes white when its luminance is at or below threshold and black
					// otherwise. With threshold 128, luminance 100 gives 0xFF and luminance 200
					// gives 0x00.
					avg = (threshold >= (byte)YUV) ? (byte)0xFF : (byte)0x00;
					pixels [i].r = avg;
					pixels [i].g = avg;
					pixels [i].b = avg;
				}
			} else {
				byte mean = 0;
				for(int i = 0; i < pixels.Length; i++) {
					mean = (byte)((pixels [i].r + pixels [i].g + pixels [i].b) / 3);
					// Uses the same comparison as the luminance branch, applied to the integer
					// mean of the three channels.
					avg = (threshold >= mean) ? (byte)0xFF : (byte)0x00;
					pixels [i].r = avg;
					pixels [i].g = avg;
					pixels [i].b = avg;
				}
			}

			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// ガンマ補正
		/// </summary>
		public static Texture2D Ganma(Texture2D targetTexture, float level)
		{
			if (level <= 0) {
				// For a level of zero or below, the same texture instance that was passed in is
				// returned, not a new copy.
				return targetTexture;
			}

			Texture2D temp = new Texture2D (targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();

			byte[] lookupTable = GanmaLookupTable (level);
			
			for (int i = 0; i < pixels.Length; i++) {
				pixels [i].r = lookupTable[pixels [i].r];
				pixels [i].g = lookupTable[pixels [i].g];
				pixels [i].b = lookupTable[pixels [i].b];
			}
			
			temp.SetPixels32 (pixels);
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// Ganmaメソッドで使用します
		/// </summary>
		private static byte[] GanmaLookupTable(float level)
		{
			byte[] lookupTable = new byte[256];
			int temp = 0;

			for(int i = 0; i < lookupTable.Length; i++) {
				// Computes 255 × (i / 255)^(1 / level), rounded. With level 2, input 64 gives 255
				// × 0.501 ≈ 127.8, which rounds to 128. Levels above 1 brighten mid-tones and
				// levels below 1 darken them.
				temp = (byte)Mathf.Round(255 * Mathf.Pow(i / 255f, 1f / level));
				if (temp < 0) {
					temp = 0;
				} else if(temp > 255) {
					temp = 255;
				}
				lookupTable[i] = (byte)temp;
			}
			return lookupTable;
		}

		/// <summary>
		/// 重み付け平均処理
		/// </summary>
		/// <param name="source">処理対象の画像データ</param>
		/// <param name="weight">重み</param>
		/// <param name="width">画像の幅</param>
		/// <param name="height">画像の高さ</param>
		/// <param name="offset">処理後のオフセット</param>
		private static Color32[] Filter(Color32[] source, int[][] weight, int width, int height, int offset)
		{
			// The kernel needs an odd size in both dimensions so that it has a centre cell.
			// Otherwise the input array itself is returned.
			if (weight.Length % 2 == 0 || weight [0].Length % 2 == 0) {
				return source;
			}

			Color32[] temp = new Color32[source.Length];
			// The result starts as a copy of source, so pixels outside the loop bounds keep their
			// original values. Neighbours are always read from the unmodified source.
			source.CopyTo (temp, 0);

			int allWeight = 0;
			int lengthX;
			for(lengthX = 0; lengthX < weight.Length; lengthX++) {
				for(int lengthY = 0; lengthY < weight[0].Length; lengthY++) {
					// The sum of all weights becomes the divisor. Sharpness sums to 1, and Edge
					// and Emboss sum to 0.
					allWeight += weight [lengthX] [lengthY];
				}
			}

			int x = 0;
			int nextR = 0;
			int nextG = 0;
			int nextB = 0;
			Color32 nextPixel;
			
			// Rows run from the kernel's half height up to height − 2, and columns from the
			// kernel's half width up to width − 2. For the 3×3 kernels used here, this is every
			// pixel that has a full ring of neighbours.
			for (int i = weight.Length / 2; i < height - 1; i++) {
				for (int j = weight [0].Length / 2; j < width - 1; j++) {
					nextR = 0;
					nextG = 0;
					nextB = 0;

					for(int k = 0; k < weight.Length; k++) {
						for(int l = 0; l < weight[0].Length; l++) {
							if (weight [k] [l] == 0) {
								continue;
							}
							
							// The outer kernel index k moves along columns and the inner index l
							// moves along rows. In other words, weight[k][l] is applied to the
							// pixel k columns and l rows from the window's top-left corner.
							nextPixel = source [(i + l - (weight.Length / 2)) * width + (j + k - (weight [0].Length / 2))];
							nextR += nextPixel.r * weight [k] [l];
							nextG += nextPixel.g * weight [k] [l];
							nextB += nextPixel.b * weight [k] [l];
						}
					}

					// Kernels whose weights sum to zero are left undivided, so their raw weighted
					// sum is kept.
					if (allWeight != 0) {
						nextR /= allWeight;
						nextG /= allWeight;
						nextB /= allWeight;
					}

					// The offset is added after division and before clamping to 0–255. Emboss uses
					// 128 so that flat areas come out mid-grey.
					nextR += offset;
					nextG += offset;
					nextB += offset;
					
					if (nextR > 255) {
						nextR = 255;
					} else if (nextR < 0) {
						nextR = 0;
					}
					
					if (nextG > 255) {
						nextG = 255;
					} else if (nextG < 0) {
						nextG = 0;
					}
					
					if (nextB > 255) {
						nextB = 255;
					} else if (nextB < 0) {
						nextB = 0;
					}
					
					// The result is written only to temp, at the same row-major index as the
					// centre pixel.
					x = i * width + j;
					temp [x].r = (byte)nextR;
					temp [x].g = (byte)nextG;
					temp [x].b = (byte)nextB;
				}
			}
			return temp;
		}
		
		/// <summary>
		/// シャープ
		/// </summary>
		public static Texture2D Sharpness(Texture2D targetTexture)
		{
			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();
			// The centre is weighted 5 and the four cross neighbours −1. A centre of 100 with
			// neighbours of 90 gives 500 − 360 = 140, which is then divided by the sum of 1.
			temp.SetPixels32 (Filter (pixels, new int[][]{
				new int[]{0, -1, 0},
				new int[]{-1, 5, -1},
				new int[]{0, -1, 0}
			}, targetTexture.width, targetTexture.height, 0));
			temp.Apply ();
			return temp;
		}
		
		/// <summary>
		/// エッジ検出
		/// </summary>
		public static Texture2D Edge(Texture2D targetTexture)
		{
			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();
			// The weights sum to zero, so flat areas become 0 (black). Differences from the four
			// cross neighbours survive only where the result is positive, since negatives clamp to
			// 0.
			temp.SetPixels32 (Filter (pixels, new int[][]{
				new int[]{0, -1, 0},
				new int[]{-1, 4, -1},
				new int[]{0, -1, 0}
			}, targetTexture.width, targetTexture.height, 0));
			temp.Apply ();
			return temp;
		}

		/// <summary>
		/// エンボス加工
		/// </summary>
		public static Texture2D Emboss(Texture2D targetTexture)
		{
			Texture2D temp = new Texture2D(targetTexture.width, targetTexture.height);
			Color32[] pixels = targetTexture.GetPixels32 ();
			// The result is the centre minus the upper-left diagonal pixel, plus 128. A centre of
			// 100 with 80 at the diagonal gives 148.
			temp.SetPixels32 (Filter (pixels, new int[][]{
				new int[]{-1, 0, 0},
				new int[]{0, 1, 0},
				new int[]{0, 0, 0}
			}, targetTexture.width, targetTexture.height, 128));
			temp.Apply ();
			return temp;
		}
	}
}
