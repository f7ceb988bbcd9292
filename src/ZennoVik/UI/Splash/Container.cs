/*
 * Runs the splash sequence in order. It registers the user device and notifications, shows a Logo,
 * waits until the logo has performed and reports finished, and pauses 1.5 seconds. It then
 * destroys the logo, calls didFinish and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Splash {
  public class Container : ZennoVik.Assemblies.Core.Container {
    public delegate void DidFinishDelegate();

    private static Container _instance;
    private Logo logo;

    public DidFinishDelegate didFinish;

    static Container() {}

    public static Container instance {
      get { return _instance; }
    }

    public override void Awake() {
      _instance = this;
    }

    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(delegate() {
        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return this.StartCoroutine(base.Perform());

      this.sequence.Init("Initialize", false, -1).
        Add(delegate() {
          API.RegisterUserDevice();
          // The coroutine runs on this object, so it stops if this container is destroyed before
          // it ends.
          this.StartCoroutine(ZennoVik.Utilities.Application.RegisterNotification());
        }).
        Add(delegate() {
          this.logo = this.Instantiate<Logo>();
        }).
        WaitForResult(delegate() {
          return this.logo.performed && this.logo.IsFinished();
        }).
        Add(delegate() {
          if(HTTP.isConnected) {
          }
        }).
        Wait(1.5f).
        Add(delegate() {
          // The logo and this container are destroyed only when didFinish is set; with no
          // callback, the splash stays on screen.
          if(this.didFinish != null) {
            Object.Destroy(this.logo.gameObject);
            this.didFinish();
            Object.Destroy(this.gameObject);
          }
        }).
        Run();
    }
  }
}
