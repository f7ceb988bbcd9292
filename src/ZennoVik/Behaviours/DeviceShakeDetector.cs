/*
 * Detects shaking by comparing each frame's accelerometer reading with a slowly moving low-pass
 * average of it, and calls a callback when the difference is large. AddComponentTo attaches the
 * component and sets the callback and threshold. Start seeds the average with the current reading.
 */
using UnityEngine;
using System.Collections;

namespace ZennoVik.Behaviours {
  public class DeviceShakeDetector : Base<DeviceShakeDetector> {
    public delegate void OnDeviceShakeDelegate();

    const float DEFAULT_ACCELERATION_THRESHOLD = 4f;
    /// <summary>
    /// The average moves this small fixed fraction toward the new reading each frame, so sudden
    /// changes leave a large delta.
    /// </summary>
    const float LOW_PASS_FILTER_THRESHOLD = 0.0166666675f;

    Vector3 _accelerationLowPassReference = Vector3.zero;
    OnDeviceShakeDelegate _onDeviceShakeDelegate;
    float _shakeDetectionThreshold;

    public override IEnumerator Start() {
      Input.gyro.enabled = true;
      this._accelerationLowPassReference = Input.acceleration;

      yield return this.StartCoroutine(base.Start());
    }

    public void Update() {
      if (!this._isActive) {
        return;
      }

      var acceleration = Input.acceleration; 

      this._accelerationLowPassReference = Vector3.Lerp(this._accelerationLowPassReference, acceleration, LOW_PASS_FILTER_THRESHOLD);
      var delta = acceleration - this._accelerationLowPassReference;

      // The threshold is compared with the squared length, so the default 4 matches a deviation of
      // length 2. The callback fires on every frame the deviation stays at or above it.
      if (delta.sqrMagnitude >= this._shakeDetectionThreshold && this._onDeviceShakeDelegate != null) {
        this._onDeviceShakeDelegate();
      }
    }

    public static DeviceShakeDetector AddComponentTo(ZennoVik.Assemblies.Core.Base assembly, OnDeviceShakeDelegate callback, float shakeDetectionThreshold = DEFAULT_ACCELERATION_THRESHOLD) {
      var component = assembly.gameObject.AddComponent<DeviceShakeDetector>();

      component.assembly = assembly;
      component._onDeviceShakeDelegate = callback;
      component._shakeDetectionThreshold = shakeDetectionThreshold;

      return component;
    }
  }
}
