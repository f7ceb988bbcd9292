using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace ZennoVik.Utilities
{
	public class IO
	{
	    public static class Path
	    {
			/// <summary>
			/// 複数のパスを結合する
			/// </summary>
			/// <returns>The all.</returns>
			/// <param name="paths">Paths.</param>
			public static string CombineAll(params string[] paths)
			{
				string path = string.Empty;
				foreach (string p in paths) {
					// Combine drops everything before a rooted segment, so CombineAll("a", "/b")
					// gives "/b". The empty start makes the first segment pass through unchanged.
					path = System.IO.Path.Combine(path, p);
				}
				return path;
			}
		}

		/// <summary>
		/// IO File
		/// </summary>
	    public static class File
	    {
			/// <summary>
			/// Computes the hash.
			/// </summary>
			/// <returns>The hash.</returns>
			/// <param name="path">Path.</param>
			public static string ComputeHash(string path)
			{
				MD5 md5 = MD5.Create();
				byte[] data = md5.ComputeHash(System.IO.File.ReadAllBytes(path));
				
				StringBuilder sb = new StringBuilder();
				foreach(byte by in data){
					// "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 becomes 32
					// characters.
					sb.Append(string.Format("{0:x2}",by));
				}
				
				return sb.ToString();
			}
	    }

		/// <summary>
		/// IO Directory
		/// </summary>
	    public static class Directory
	    {
			/// <summary>
			/// Deletes the recursive.
			/// </summary>
			/// <param name="path">Path.</param>
			public static void DeleteRecursive(string path)
			{
				if (System.IO.Directory.Exists (path)) {
					
					DirectoryInfo tagetPath = new DirectoryInfo (path);
					
					foreach (FileInfo file in tagetPath.GetFiles()) {
						file.Delete ();
					}
					
					foreach (DirectoryInfo dir in tagetPath.GetDirectories()) {
						DeleteRecursive (dir.FullName);
					}
					
					// Delete() without the recursive flag fails on a non-empty folder, so the
					// files and subfolders above must be removed first. A path that does not exist
					// is silently ignored.
					tagetPath.Delete ();
				}
			}
		}
	}
}
