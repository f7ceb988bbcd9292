// Stand-in for UnityEngine.Texture/Texture2D (engine not available): pixels kept in memory, PNG encode/decode done for real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public Vector2 texelSize => new Vector2(1f / width, 1f / height);
	}

	public class Texture2D : Texture {
		Color32[] pixels;
		int w, h;
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		/// <summary>
		/// Unlike Unity, which gives a full mip chain by default when mipmaps are requested, this
		/// stub always reports 1 and ignores the mipmap flag in the constructors.
		/// </summary>
		public int mipmapCount => 1;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; pixels = new Color32[Math.Max(0, width * height)]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
		internal override void OnCloned() { pixels = (Color32[])pixels.Clone(); }
		public override int width { get => w; set { } }
		public override int height { get => h; set { } }
		public static Texture2D whiteTexture => Filled(new Color32(255, 255, 255, 255));
		public static Texture2D blackTexture => Filled(new Color32(0, 0, 0, 255));
		static Texture2D Filled(Color32 c) { var t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.pixels[i] = c; return t; }

		// pixel rows run bottom to top, as in the engine
		public Color32[] GetPixels32() => (Color32[])pixels.Clone();
		public Color32[] GetPixels32(int miplevel) => GetPixels32();
		public void SetPixels32(Color32[] colors) { SetPixels32(colors, 0); }
		public void SetPixels32(Color32[] colors, int miplevel) { if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height"); Array.Copy(colors, pixels, pixels.Length); }
		public Color[] GetPixels() => Array.ConvertAll(pixels, c => (Color)c);
		public Color[] GetPixels(int x, int y, int bw, int bh) { var r = new Color[bw * bh]; for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = GetPixel(x + i, y + j); return r; }
		public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
		public void SetPixels(int x, int y, int bw, int bh, Color[] colors) { for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) SetPixel(x + i, y + j, colors[j * bw + i]); }
		int Index(int x, int y) => Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1);
		public Color GetPixel(int x, int y) => w * h == 0 ? Color.clear : (Color)pixels[Index(x, y)];
		/// <summary>
		/// Unlike Unity, which blends the four nearest texels, this stub samples the single nearest
		/// pixel, so the result is never interpolated.
		/// </summary>
		public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * w), (int)(v * h));
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		/// <summary>
		/// Unlike Unity, which uploads the pixels to the GPU, Apply does nothing here, because
		/// reads already use the in-memory pixel array.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		public bool Resize(int width, int height) { w = width; h = height; pixels = new Color32[w * h]; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
		/// <summary>
		/// Unlike Unity, which converts the texture to a compressed format, this stub leaves the
		/// pixels and the format unchanged.
		/// </summary>
		public void Compress(bool highQuality) { }

		public void LoadRawTextureData(byte[] data) {
			int bpp = format == TextureFormat.RGB24 ? 3 : format == TextureFormat.Alpha8 ? 1 : 4;
			if (data.Length < w * h * bpp) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
			for (int i = 0; i < pixels.Length; i++) {
				int o = i * bpp;
				pixels[i] = format switch {
					TextureFormat.RGB24 => new Color32(data[o], data[o + 1], data[o + 2], 255),
					TextureFormat.Alpha8 => new Color32(255, 255, 255, data[o]),
					TextureFormat.ARGB32 => new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]),
					TextureFormat.BGRA32 => new Color32(data[o + 2], data[o + 1], data[o], data[o + 3]),
					_ => new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]),
				};
			}
		}
		/// <summary>
		/// Unlike Unity, which returns bytes in the texture's own format (for example 3 bytes per
		/// pixel for RGB24), this stub always writes 4 bytes per pixel in RGBA order.
		/// </summary>
		public byte[] GetRawTextureData() {
			var r = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++) { var c = pixels[i]; r[i * 4] = c.r; r[i * 4 + 1] = c.g; r[i * 4 + 2] = c.b; r[i * 4 + 3] = c.a; }
			return r;
		}

		// PNG is decoded for real (8-bit, non-interlaced); for other images only the size is read from the header.
		public bool LoadImage(byte[] data) => LoadImage(data, false);
		public bool LoadImage(byte[] data, bool markNonReadable) {
			if (data == null || data.Length < 24) return false;
			try {
				if (Png.Decode(data, out int pw, out int ph, out var px)) { w = pw; h = ph; pixels = px; return true; }
				if (Png.JpegSize(data, out pw, out ph)) { w = pw; h = ph; pixels = new Color32[w * h]; for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(128, 128, 128, 255); return true; }
			} catch (Exception e) { Debug.LogWarning("LoadImage: " + e.Message); }
			return false;
		}
		public byte[] EncodeToPNG() => Png.Encode(w, h, pixels);
		// no JPEG encoder in the stand-in: the image is written as PNG data
		public byte[] EncodeToJPG() => EncodeToPNG();
		public byte[] EncodeToJPG(int quality) => EncodeToPNG();
	}

	public class UnityException : Exception { public UnityException() { } public UnityException(string message) : base(message) { } }

	static class Png {
		static readonly uint[] crcTable = MakeCrc();
		static uint[] MakeCrc() { var t = new uint[256]; for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; } return t; }
		static uint Crc(byte[] b, int off, int len) { uint c = 0xFFFFFFFF; for (int i = off; i < off + len; i++) c = crcTable[(c ^ b[i]) & 0xFF] ^ (c >> 8); return c ^ 0xFFFFFFFF; }
		static void BE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static uint BE(byte[] b, int o) => (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]);
		static void Chunk(Stream s, string type, byte[] data) {
			BE(s, (uint)data.Length);
			var all = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) all[i] = (byte)type[i];
			Array.Copy(data, 0, all, 4, data.Length);
			s.Write(all, 0, all.Length);
			BE(s, Crc(all, 0, all.Length));
		}

		internal static byte[] Encode(int w, int h, Color32[] px) {
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) { var c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var o = new MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var hdr = new MemoryStream(); BE(hdr, (uint)w); BE(hdr, (uint)h); hdr.Write(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(o, "IHDR", hdr.ToArray());
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		internal static bool Decode(byte[] d, out int w, out int h, out Color32[] px) {
			w = h = 0; px = null;
			if (d.Length < 33 || d[0] != 137 || d[1] != 80 || d[2] != 78 || d[3] != 71) return false;
			int depth = 0, ctype = 0, interlace = 0;
			byte[] palette = null, trns = null;
			var idat = new MemoryStream();
			for (int p = 8; p + 8 <= d.Length;) {
				int len = (int)BE(d, p);
				string type = System.Text.Encoding.ASCII.GetString(d, p + 4, 4);
				int o = p + 8;
				if (type == "IHDR") { w = (int)BE(d, o); h = (int)BE(d, o + 4); depth = d[o + 8]; ctype = d[o + 9]; interlace = d[o + 12]; }
				else if (type == "PLTE") palette = d.AsSpan(o, len).ToArray();
				else if (type == "tRNS") trns = d.AsSpan(o, len).ToArray();
				else if (type == "IDAT") idat.Write(d, o, len);
				else if (type == "IEND") break;
				p = o + len + 4;
			}
			if (w <= 0 || h <= 0) return false;
			px = new Color32[w * h];
			if (depth != 8 || interlace != 0) { for (int i = 0; i < px.Length; i++) px[i] = new Color32(128, 128, 128, 255); return true; }
			int ch = ctype switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 4 };
			int stride = w * ch;
			var raw = new MemoryStream();
			idat.Position = 0;
			using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
			var b = raw.ToArray();
			var prev = new byte[stride];
			var cur = new byte[stride];
			for (int y = 0; y < h; y++) {
				int f = b[y * (stride + 1)];
				Array.Copy(b, y * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++) {
					int a = i >= ch ? cur[i - ch] : 0, up = prev[i], c = i >= ch ? prev[i - ch] : 0;
					int v = f switch { 1 => a, 2 => up, 3 => (a + up) / 2, 4 => Paeth(a, up, c), _ => 0 };
					cur[i] = (byte)(cur[i] + v);
				}
				int row = h - 1 - y;
				for (int x = 0; x < w; x++) {
					int i = x * ch;
					px[row * w + x] = ctype switch {
						0 => new Color32(cur[i], cur[i], cur[i], 255),
						2 => new Color32(cur[i], cur[i + 1], cur[i + 2], 255),
						3 => new Color32(palette[cur[i] * 3], palette[cur[i] * 3 + 1], palette[cur[i] * 3 + 2], trns != null && cur[i] < trns.Length ? trns[cur[i]] : (byte)255),
						4 => new Color32(cur[i], cur[i], cur[i], cur[i + 1]),
						_ => new Color32(cur[i], cur[i + 1], cur[i + 2], cur[i + 3]),
					};
				}
				(prev, cur) = (cur, prev);
			}
			return true;
		}
		static int Paeth(int a, int b, int c) { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); return pa <= pb && pa <= pc ? a : pb <= pc ? b : c; }

		internal static bool JpegSize(byte[] d, out int w, out int h) {
			w = h = 0;
			if (d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int p = 2; p + 9 < d.Length;) {
				if (d[p] != 0xFF) { p++; continue; }
				int m = d[p + 1], len = d[p + 2] << 8 | d[p + 3];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = d[p + 5] << 8 | d[p + 6]; w = d[p + 7] << 8 | d[p + 8]; return w > 0 && h > 0; }
				p += 2 + len;
			}
			return false;
		}
	}
}
