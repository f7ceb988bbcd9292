/*
 * Returns a hashed installation identifier, or null when the native layer has none, and builds an
 * IMGUI matrix scaled by screen height over the CanvasScaler reference height, with its origin at
 * a GUIPosition anchor.
 */
using UnityEngine;
using Screen = UnityEngine.Screen;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik
{
  // --------------
  // DeviceUtil
  public class DeviceUtil
  {
    public enum GUIPosition
    {
      TopLeft, 		TopCenter, 		TopRight,
      MiddleLeft, MiddleCenter, MiddleRight,
      BottomLeft, BottomCenter, BottomRight,
    }

    public static string CreateDeviceHash()
    {
      string id = NativeDevice.GetUniqueInstallationIdentifier();
      if (null == id)
      {
        return null;
      }

      return id.SHA1();
    }

    public static Matrix4x4 GenerateGUIMatrix()
    {
      return GenerateGUIMatrix(GUIPosition.MiddleCenter);
    }

    public static Matrix4x4 GenerateGUIMatrix(GUIPosition position)
    {
      CanvasScaler scaler = GameObject.FindObjectOfType<CanvasScaler>();

      // Both axes use the height ratio, so a 1920-high screen with a 1080 reference scales x and y
      // by 1.78; with no CanvasScaler in the scene this throws.
      Vector3 scale = new Vector3(Screen.height / scaler.referenceResolution.y,
                                  Screen.height / scaler.referenceResolution.y,
                                  1f);

      float posX = 0f;
      float posY = 0f;
      // Enum values run row by row, so value mod 3 gives the column and value div 3 the row:
      // BottomRight (8) gives column 2, row 2.
      switch ((int)position % 3)  // GUIPosition.X
      {
      case 0:  posX = 0f;                break;
      case 1:  posX = Screen.width / 2f; break;
      case 2:  posX = Screen.width;      break;
      }
      switch ((int)position / 3)  // GUIPosition.Y
      {
      case 0:  posY = 0f;                 break;
      case 1:  posY = Screen.height / 2f; break;
      case 2:  posY = Screen.height;      break;
      }

      Matrix4x4 m = Matrix4x4.TRS(new Vector3(posX, posY, 0f), Quaternion.identity, scale);

      return m;
    }
  }
}
