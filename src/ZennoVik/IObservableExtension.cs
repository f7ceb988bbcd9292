/*
 * Moves a Rect's transform to follow pointer events by converting each event's screen position to
 * world space through the current root's 2D camera.
 */
using System;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace ZennoVik
{
  public static class IObservableExtension
  {
    /// <summary>
    /// IObservable内でtargetのRectTransformへポジションを反映する拡張メソッド
    /// </summary>
    /// <param name="self">Self.</param>
    /// <param name="target">Target.</param>
    public static IDisposable SubscribeToPosition(this System.IObservable<UnityEngine.EventSystems.PointerEventData> self, Assemblies.Core.Rect target)
    {
      // The Vector2 position becomes a Vector3 with z 0, so the world point's depth comes from the
      // camera, not from target.
      return self.Subscribe(x => target.transform.position = Root.currentRoot.camera2D.ScreenToWorldPoint(x.position));
    }
  }
}
