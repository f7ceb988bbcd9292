/*
 * Writes a texture as a PNG or JPG into Application.persistentDataPath, then passes the file name
 * and the full path to a static Save method on a Java class.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;

namespace ZennoVik.Libraries
{
	public class GalleryManager
	{
		public static void Save(string fileName, Texture2D texture, bool isPNG = true)
		{
			string path = Path.Combine(Application.persistentDataPath, fileName);
			if (isPNG) {
				File.WriteAllBytes(path, texture.EncodeToPNG());
			} else {
				File.WriteAllBytes(path, texture.EncodeToJPG());
			}
			Save(fileName, path);
		}

		public static void Save(string fileName, string path)
		{
			AndroidJavaClass fileClass = new AndroidJavaClass("tv.zennovik.lib.unity.gallery.Manager");
			fileClass.CallStatic("Save", fileName, path);
		}
	}
}
