using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using ZennoVik.Assemblies.Core;
using System.Linq;

namespace ZennoVik
{
  /// <summary>
  /// Extension helpers that turn key, stick and touch-surface input on an Assemblies.Core.Base into
  /// UniRx streams.
  /// </summary>
  public static class BaseExtension
  {
    /// <summary>Siri Remote Surface Tap Error Threshold</summary>
    const float SIRI_REMOTE_SURFACE_TAP_ERROR_THRESHOLD = 10f;

    /// <summary>
    /// Gets whether the specified key was pressed.
    /// </summary>
    /// <returns>The key down as observable.</returns>
    public static IObservable<UniRx.Unit> OnKeyDownAsObservable(this Assemblies.Core.Base self, KeyCode keyCode, bool eventConsume = true)
    {
      // A new subject per call, so each subscriber set gets its own handler registration; nothing
      // here unregisters it.
      var publisher = new Subject<UniRx.Unit>();
      Root.currentRoot.keyEventManager.RegisterKeyDownEventHandler(self, keyCode, () => {
        publisher.OnNext(UniRx.Unit.Default);
        // The returned flag tells the key event manager whether this handler consumes the event;
        // true by default.
        return eventConsume;
      });

      return publisher.AsObservable();
    }

    /// <summary>
    /// Gets whether the specified key was released.
    /// </summary>
    /// <returns>The key up as observable.</returns>
    public static IObservable<UniRx.Unit> OnKeyUpAsObservable(this Assemblies.Core.Base self, KeyCode keyCode, bool eventConsume = true)
    {
      // Same shape as the key-down version, but registered for key release.
      var publisher = new Subject<UniRx.Unit>();
      Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(self, keyCode, () => {
        publisher.OnNext(UniRx.Unit.Default);
        return eventConsume;
      });

      return publisher.AsObservable();
    }

    /// <summary>
    /// Values of the virtual axes defined in the Input Manager.
    /// </summary>
    /// <returns>The axis input as observable.</returns>
    /// <param name="self">Self.</param>
    public static IObservable<Vector2> OnAnalogueAxisInputAsObservable(this Assemblies.Core.Base self, float buffer = 0.1f, float throttle = 0.25f, bool isRepeat = true)
    {
      // Frames with any nonzero raw axis are gathered into windows of buffer seconds, and then at
      // most one window passes per throttle seconds.
      var observable = self.UpdateAsObservable()
          .Where(_ => Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0f
              || Mathf.Abs(Input.GetAxisRaw("Vertical")) > 0f)
          .Select(_ => new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")))
          .Buffer(System.TimeSpan.FromSeconds(buffer))
          .Where(vs => vs.Count > 0)
          .ThrottleFirst(System.TimeSpan.FromSeconds(throttle))
          .Select(vs => new Vector4(vs.Max(v => v.x), vs.Max(v => v.y), vs.Min(v => v.x), vs.Min(v => v.y)))
          .Select(v => new Vector2(Mathf.Abs(v.x) > Mathf.Abs(v.z) ? v.x : v.z, Mathf.Abs(v.y) > Mathf.Abs(v.w) ? v.y : v.w))
          .Where(v => Mathf.Abs(v.x) > 0f || Mathf.Abs(v.y) > 0f);

      // Without repeat, the stream ends whenever the upstream chain completes; with repeat it
      // resubscribes until the game object is destroyed.
      if (isRepeat)
        observable = observable.RepeatUntilDestroy(self.gameObject);

      return observable;
    }

    /// <summary>
    /// Values of the virtual axes where horizontal axis defined in the Input Manager.
    /// </summary>
    /// <returns>The analogue information Horizontal.</returns>
    public static IObservable<float> OnAnalogueAxisHorizontalInputAsObservable(this Assemblies.Core.Base self, float buffer = 0.1f, float throttle = 0.25f, bool isRepeat = true)
    {
      return self.OnAnalogueAxisInputAsObservable(buffer, throttle, isRepeat)
          .Where(v => Mathf.Abs(v.x) > 0f)
          .Select(v => v.x);
    }

    /// <summary>
    /// Values of the virtual axes where vertical axis defined in the Input Manager.
    /// </summary>
    /// <returns>The analogue information Vertical.</returns>
    public static IObservable<float> OnAnalogueAxisVerticalInputAsObservable(this Assemblies.Core.Base self, float buffer = 0.1f, float throttle = 0.25f, bool isRepeat = true)
    {
      return self.OnAnalogueAxisInputAsObservable(buffer, throttle, isRepeat)
          .Where(v => Mathf.Abs(v.y) > 0f)
          .Select(v => v.y);
    }

    /// <summary>
    /// Values of the virtual axes toward the right direction. defined in the Input Manager.
    /// </summary>
    /// <returns>The analogue information right.</returns>
    public static IObservable<float> OnAnalogueAxisRightInputAsObservable(this Assemblies.Core.Base self, float buffer = 0.1f, float throttle = 0.25f, bool isRepeat = true)
    {
      // Right only when x is positive and outweighs y, so a diagonal with equal magnitudes fires
      // neither right nor up.
      return self.OnAnalogueAxisInputAsObservable(buffer, throttle, isRepeat)
          .Where(v => v.x > 0f && Mathf.Abs(v.x) > Mathf.Abs(v.y))
          .Select(v => v.x);
    }

    /// <summary>
    /// Values of the virtual axes toward the left direction. defined in the Input Manager.
    /// </summary>
    /// <returns>The analogue information left.</returns>
    public static IObservable<float> OnAnalogueAxisLeftInputAsObservable(this Assemblies.Core.Base self, float buffer = 0.1f, float throttle = 0.25f, bool isRepeat = true)
    {
      return self.OnAnalogueAxisInputAsObservable(buffer, throttle, isRepeat)
          .Where(v => v.x < 0f && Mathf.Abs(v.x) > Mathf.Abs(v.y))
          .Select(v => v.x);
    }

    /// <summary>
    /// Values of the virtual axes toward the upper direction. defined in the Input Manager.
    /// </summary>
    /// <returns>The analogue information up.</returns>
    public static IObservable<float> OnAnalogueAxisUpInputAsObservable(this Assemblies.Core.Base self, float buffer = 0.1f, float throttle = 0.25f, bool isRepeat = true)
    {
      // Up requires |y| strictly greater than |x|; an exact diagonal is dropped by all four
      // direction streams.
      return self.OnAnalogueAxisInputAsObservable(buffer, throttle, isRepeat)
          .Where(v => v.y > 0f && Mathf.Abs(v.x) < Mathf.Abs(v.y))
          .Select(v => v.y);
    }

    /// <summary>
    /// Values of the virtual axes toward the lowwer direction. defined in the Input Manager.
    /// </summary>
    /// <returns>The analogue information down.</returns>
    public static IObservable<float> OnAnalogueAxisDownInputAsObservable(this Assemblies.Core.Base self, float buffer = 0.1f, float throttle = 0.25f, bool isRepeat = true)
    {
      return self.OnAnalogueAxisInputAsObservable(buffer, throttle, isRepeat)
          .Where(v => v.y < 0f && Mathf.Abs(v.x) < Mathf.Abs(v.y))
          .Select(v => v.y);
    }

    /// <summary>
    /// Raises the touches began on Siri remote surface as observable event.
    /// </summary>
    /// <returns>The touch began Siri remote surface as observable.</returns>
    public static IObservable<Vector3> OnSiriRemoteSurfaceTouchBeganAsObservable(this Assemblies.Core.Base self, bool isRepeat = true)
    {
      IObservable<Vector3> observable;
      // On tvOS only the first touch is read; on other platforms the left mouse button stands in
      // for the touch surface.
      if (Application.platform == RuntimePlatform.tvOS)
        observable = self.UpdateAsObservable()
            .Where(_ => Input.touchCount > 0)
            .Select(_ => Input.GetTouch(0))
            .Where(t => t.phase == TouchPhase.Began)
            .Select(t => new Vector3(t.position.x, t.position.y, 0));
      else
        observable = self.UpdateAsObservable()
            .Where(_ => Input.GetMouseButtonDown(0))
            .Select(_ => Input.mousePosition);

      // Take(1) plus repeat turns each press into a fresh subscription, so without repeat only the
      // first press is delivered.
      observable = observable.Take(1);
      if (isRepeat)
        observable = observable.RepeatUntilDestroy(self.gameObject);

      return observable;
    }

    /// <summary>
    /// Raises the touches ended on Siri remote surface as observable event.
    /// </summary>
    /// <returns>The touch ended Siri remote surface as observable.</returns>
    public static IObservable<Vector3> OnSiriRemoteSurfaceTouchEndedAsObservable(this Assemblies.Core.Base self, bool isRepeat = true)
    {
      IObservable<Vector3> observable;
      if (Application.platform == RuntimePlatform.tvOS)
        observable = self.UpdateAsObservable()
            .Where(_ => Input.touchCount > 0)
            .Select(_ => Input.GetTouch(0))
            .Where(t => t.phase == TouchPhase.Ended)
            .Select(t => new Vector3(t.position.x, t.position.y, 0));
      else
        observable = self.UpdateAsObservable()
            .Where(_ => Input.GetMouseButtonUp(0))
            .Select(_ => Input.mousePosition);

      observable = observable.Take(1);
      if (isRepeat)
        observable = observable.RepeatUntilDestroy(self.gameObject);

      return observable;
    }

    /// <summary>
    /// Raises the touches tapped on Siri remote surface as observable event.
    /// </summary>
    /// <returns>The touch tapped Siri remote surface as observable.</returns>
    public static IObservable<Vector3> OnSiriRemoteSurfaceTappedAsObservable(this Assemblies.Core.Base self, bool isRepeat = true, float errorThreshold = SIRI_REMOTE_SURFACE_TAP_ERROR_THRESHOLD)
    {
      IObservable<Vector3> observable;
      // Both branches build the same zip of began and ended streams, so the platform choice only
      // matters inside those streams.
      if (Application.platform == RuntimePlatform.tvOS)
        observable = self.OnSiriRemoteSurfaceTouchBeganAsObservable(true)
            .Zip(self.OnSiriRemoteSurfaceTouchEndedAsObservable(true), (right, left) => new Pair<Vector3>(left, right))
            .Where(pair => Vector2.Distance(pair.Current, pair.Previous) < errorThreshold)
            .Select(pair => pair.Current);
      else
        observable = self.OnSiriRemoteSurfaceTouchBeganAsObservable(true)
            .Zip(self.OnSiriRemoteSurfaceTouchEndedAsObservable(true), (right, left) => new Pair<Vector3>(left, right))
            .Where(pair => Vector2.Distance(pair.Current, pair.Previous) < errorThreshold)
            .Select(pair => pair.Current);

      observable = observable.Take(1);
      if (isRepeat)
        observable = observable.RepeatUntilDestroy(self.gameObject);

      return observable;
    }
  }

}
