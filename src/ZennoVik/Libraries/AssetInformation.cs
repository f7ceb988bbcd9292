/*
 * Plain metadata holders: a base with a name and an info-file extension, with subclasses adding
 * texture size and format, or audio length, samples, channels, frequency and streaming.
 */
using ZennoVik.Utilities;
using UniRx;
using UnityEngine;

namespace ZennoVik.Libraries
{
  public class AssetInformation
  {
    public const string EXTENSION = ".info";
    public string name = string.Empty;
  }

  public class TextureInformation : AssetInformation
  {
    public int        width;
    public int        height;
    public TextureFormat textureFormat = TextureFormat.RGBA32;
  }

  public class AudioInformation : AssetInformation
  {
    public float      length;
    public int        sampleLength;
    public int        channelCount;
    public int        frequency;
    public bool       isStreaming;
  }
}
