/*
 * Base class for behaviours that live on the same GameObject as an assembly component. The
 * assembly reference can be set from outside; otherwise Awake looks it up on its own GameObject.
 * Start publishes a single ready signal, which callers observe through OnReadyAsObservable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.Behaviours {
  public abstract class Base<T> : MonoBehaviour where T : Base<T> {
    private ZennoVik.Assemblies.Core.Base _assembly;
    protected bool _isActive = true;

    /// <summary>
    /// A replay subject, so subscribers that attach after Start has run still get the one ready
    /// value and the completion.
    /// </summary>
    private ReplaySubject<Unit> _onReadySubject = new ReplaySubject<Unit>();

    public ZennoVik.Assemblies.Core.Base assembly {
      get { return _assembly; }
      set {
        if (_assembly != value) {
          this._assembly = value;
        }
      }
    }

    public bool isActive {
      get { return _isActive; }
      set { _isActive = value; }
    }


    public void Awake() {
      if (null == this._assembly) {
        this._assembly = this.gameObject.GetComponent<ZennoVik.Assemblies.Core.Base>();
      }
    }

    public virtual IEnumerator Start() {
      this._onReadySubject.OnNext(Unit.Default);
      this._onReadySubject.OnCompleted();

      yield break;
    }

    public System.IObservable<Unit> OnReadyAsObservable() {
      return this._onReadySubject.AsObservable();
    }

    public static T AddComponentTo(ZennoVik.Assemblies.Core.Base assembly, Action<T> onAttached = null) {
      return assembly.gameObject.AddComponent<T>(onAttached);
    }
  }
}
