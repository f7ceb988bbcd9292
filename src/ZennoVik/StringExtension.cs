/*
 * Provides string extension methods for formatting, repetition, Unity asset-path trimming, and
 * snake- and camel-case conversion. It also hashes to lowercase hex, parses delimited digit groups
 * into an int, parses enums, wraps text in double quotes, and converts between text encodings. The
 * public case and encoding overloads all funnel into one private or fully parameterised method
 * each, so behaviour changes belong there.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace ZennoVik
{
	/// <summary>
	/// String に対して Ruby の Kernel のような定義
	/// </summary>
	public static class StringExtension
	{
		/// <summary>
		/// printf 的な出力
		/// </summary>
		/// <param name="replacements"></param>
		/// <returns></returns>
		public static string Sprintf(this string str, params object[] replacements)
		{
			// Uses composite format placeholders like {0}, not printf specifiers. A placeholder
			// index beyond the supplied arguments makes string.Format throw a FormatException.
			return string.Format(str, replacements);
		}

		/// <summary>
		/// 文字列を指定回数繰り返して連結する
		/// </summary>
		public static string Repeat(this string str, int count)
		{
			var repeated = string.Empty;
			// A count of zero or less returns the empty string.
			for (int i = 0; i < count; i++)
			{
				repeated += str;
			}
			return repeated;
		}

		/// <summary>
		/// フルパスから Assets 起点のパスを割り出す
		/// </summary>
		public static string GetAssetPath(this string fullPath)
		{
			// dataPath ends in "Assets", so stripping that suffix leaves the project root,
			// including its trailing slash.
			string rootPath = Regex.Replace(Application.dataPath, "Assets$", string.Empty);
			string pattern = "^{0}".Sprintf(Regex.Escape(rootPath));
			// "<root>/Assets/Foo.png" becomes "Assets/Foo.png". A path that does not start with
			// the root comes back unchanged.
			return Regex.Replace(fullPath, pattern, string.Empty);
		}

		/// <summary>
		///  Upper Snake 変換
		/// </summary>
		public static string ToUpperSnakeCase(this string str)
		{
			return ToSnakeCase(str, false);
		}

		/// <summary>
		///  Lower Snake 変換
		/// </summary>
		public static string ToLowerSnakeCase(this string str)
		{
			return ToSnakeCase(str, true);
		}

		private static string ToSnakeCase(string str, bool lower)
		{
			var replaced = string.Empty;
			// Each match is one capital letter plus the lowercase letters and digits that follow
			// it. For example, "HelloWorld2" splits into "Hello" and "World2".
			var matches = Regex.Matches(str, "([A-Z])([a-z0-9]*)");
			foreach(Match m in matches)
			{
				if (!string.IsNullOrEmpty(replaced))
				{
					replaced += "_";
				}
				// Only the leading letter's case changes. So "HelloWorld2" becomes "hello_world2"
				// in lower mode and "Hello_World2" in upper mode.
				replaced += lower ? m.Groups[1].Value.ToLower() : m.Groups[1].Value.ToUpper();
				replaced += m.Groups[2].Value;
			}
			return replaced;
		}
		/// <summary>
		///  Upper Camel 変換
		/// </summary>
		public static string ToUpperCamelCase(this string str)
		{
			return ToCamelCase(str, false);
		}

		/// <summary>
		///  Lower Camel 変換
		/// </summary>
		public static string ToLowerCamelCase(this string str)
		{
			return ToCamelCase(str, true);
		}

		private static string ToCamelCase(string str, bool lower)
		{
			var replaced = string.Empty;
			// An optional underscore starts each word. For example, "hello_world" matches "hello"
			// and "_world", and the underscore is dropped.
			var matches = Regex.Matches(str, "_?([a-zA-Z0-9])([a-zA-Z0-9]*)");
			foreach(Match m in matches)
			{
				// Lower mode affects only the first word, because replaced is empty only then. So
				// "hello_world" becomes "helloWorld" in lower mode and "HelloWorld" in upper mode.
				replaced += string.IsNullOrEmpty(replaced) && lower ? m.Groups[1].Value.ToLower() : m.Groups[1].Value.ToUpper();
				replaced += m.Groups[2].Value;
			}
			return replaced;
		}

		/// <summary>
		///  MD5 変換
		/// </summary>
		public static string MD5(this string str)
		{
			var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			// Hashes the UTF-16 (Encoding.Unicode) bytes, not UTF-8, so results differ from
			// hashing the UTF-8 form of the same text. The digest is 16 bytes, giving 32 hex
			// characters.
			byte[] encBytes = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(str));
			md5.Clear();

			var sb = new System.Text.StringBuilder();
			foreach(byte b in encBytes)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		///  SHA1 変換
		/// </summary>
		public static string SHA1(this string str)
		{
			var sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
			// Also hashes UTF-16 bytes. The 20-byte digest gives 40 hex characters.
			byte[] encBytes = sha1.ComputeHash(System.Text.Encoding.Unicode.GetBytes(str));
			sha1.Clear();

			var sb = new System.Text.StringBuilder();
			foreach(byte b in encBytes)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		///  SHA256 変換
		/// </summary>
		public static string SHA256(this string str, string seed = null)
		{
			// This is a keyed HMAC over UTF-8 bytes, not a plain SHA-256. With a null or empty
			// seed, a fixed built-in key is used. The output is 64 hex characters.
			var sha256 = new System.Security.Cryptography.HMACSHA256(System.Text.Encoding.UTF8.GetBytes(string.IsNullOrEmpty(seed) ? "HMAC_SEED_PLACEHOLDER" : seed));
			byte[] encBytes = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
			sha256.Clear();

			var sb = new System.Text.StringBuilder();
			foreach(byte b in encBytes)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
		/// <summary>
		/// 八進数を表現する文字列から Integer に変換する
		/// </summary>
		public static int ToOctetNumber(this string str, string delimiter = ".", int digit = 2)
		{
			string[] nums = str.Split(new string[] { delimiter }, System.StringSplitOptions.None);
			int sum = 0;
			// Parts are read left to right, with the leftmost weighted highest. For example,
			// "1.2.3" with digit 2 gives 1×10^4 + 2×10^2 + 3 = 10203.
			for (int i = nums.Length; 0 < i; i--)
	        {
				int n = 0;
				// A part that fails to parse counts as 0, because TryParse leaves n at 0.
				int.TryParse(nums[nums.Length - i], out n);
				sum += (int)System.Math.Pow(10, (i - 1) * digit) * n;
			}
			return sum;
		}

		/// <summary>
		/// 文字列 -> Enum
		/// </summary>
		public static T ToEnum<T>(this string str)
		{
			// Parsing is case-sensitive, and an unknown name throws an ArgumentException.
			return (T)System.Enum.Parse(typeof(T), str);
		}

		/// <summary>
		///  文字列をダブルクウォートで囲う
		/// </summary>
		public static string XcodeQuot(this string str)
		{
			return ("\"" + str + "\"");
		}

		/// <summary>
		/// 文字列の文字コードを変換する
		/// </summary>
		public static string ConvertEncoding(this string original, string to)
		{
			// The source encoding defaults to "Unicode" (UTF-16), matching the in-memory form of
			// the string.
			return original.ConvertEncoding(to, "Unicode");
		}

		/// <summary>
		/// 文字列の文字コードを変換する
		/// </summary>
		public static string ConvertEncoding(this string original, string to, string from)
		{
			return original.ConvertEncoding(System.Text.Encoding.GetEncoding(to), System.Text.Encoding.GetEncoding(from));
		}

		/// <summary>
		/// 文字列の文字コードを変換する
		/// </summary>
		public static string ConvertEncoding(this string original, System.Text.Encoding to)
		{
			return original.ConvertEncoding(to, System.Text.Encoding.Unicode);
		}

		/// <summary>
		/// 文字列の文字コードを変換する
		/// </summary>
		public static string ConvertEncoding(this string original, System.Text.Encoding to, System.Text.Encoding from)
		{
			// The string is encoded with from, the bytes are converted to the to encoding, and the
			// result is decoded with to again.
			return to.GetString(System.Text.Encoding.Convert(from, to, from.GetBytes(original)));
		}

	}
}
