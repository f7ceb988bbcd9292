/*
 * Keeps one persistent GameObject named "Permanent" across scene loads and reparents other objects
 * under it so they persist as well. The instance getter creates the object if none exists, then
 * finds it by name and caches its component.
 */
using UnityEngine;
using ZennoVik.Libraries;

namespace ZennoVik.Libraries
{
  public class Permanent : MonoBehaviour
  {
    private static Permanent _instance;
    public static Permanent instance {
      get {
        if (_instance == null) {
          Install();
          _instance = GameObject.Find("Permanent").GetComponent<Permanent>();
        }
        return _instance;
      }
    }

    public static void Install ()
    {
      if (GameObject.Find("Permanent") == null) {
        var child = new GameObject("Permanent");
        child.AddComponent<Permanent>();
      }
    }

    public void Awake ()
    {
      // Renaming makes Find("Permanent") locate this object even when the component was added to a
      // differently named object.
      name = "Permanent";
      GameObject.DontDestroyOnLoad(gameObject);
    }

    public void AppendChild (GameObject child)
    {
      child.transform.SetParent(gameObject.transform);
    }

    public void AppendChild (MonoBehaviour child)
    {
      AppendChild(child.gameObject);
    }
  }
}
