/*
 * Represents one Kinect joint of a Body as its own component, holding the joint type, its tracking
 * state, and a raw and a filtered camera-space position. Perform names the object after its joint,
 * then replaces any SphereCollider with a trigger CircleCollider2D and a gravity-free Rigidbody2D.
 * FilterJointPosition smooths positions with a moving average over the last ten inputs, kept in a
 * ring buffer with a running sum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Windows.Kinect;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.Libraries.Kinect {
  public class BodyJoint : Base {
    public delegate void OnBodyJointUpdateDelegate(BodyJoint bodyJoint);

    private JointType _jointType;
    public JointType jointType { get { return _jointType; } set { if (_jointType != value) { _jointType = value;} } }

    private Body _body;
    public Body body { get { return _body; } set { _body = value; }}

    private Windows.Kinect.Body _kinectBody = null;
    public Windows.Kinect.Body kinectBody { get { return _kinectBody; } set { if (_kinectBody != value) { _kinectBody = value; } } }

    private TrackingState _trackingState;
    public TrackingState trackingState { get { return _trackingState; } set { if (_trackingState != value) { _trackingState = value; } } }

    private CameraSpacePoint _jointPosition;
    public CameraSpacePoint jointPosition { get { return _jointPosition; } set { if (_jointPosition != value) { _jointPosition = value; } } }

    private CameraSpacePoint _filteredJointPosition;
    public CameraSpacePoint filteredJointPosition { get { return _filteredJointPosition; } set { if (_filteredJointPosition != value) { _filteredJointPosition = value; } } }

    private const int BUFFER_SIZE = 10;

    /// <summary>
    /// Equals 1 / BUFFER_SIZE so that multiplying the running sum gives the mean; it must change
    /// whenever BUFFER_SIZE does.
    /// </summary>
    private static readonly float kBuffer = 0.1f;

    private int _bufferPointer;

    private CameraSpacePoint[] _jointPositionBuffer = new CameraSpacePoint[BUFFER_SIZE];

    /// <summary>
    /// Running sum of all buffer slots, updated incrementally rather than re-summed on each call.
    /// </summary>
    private CameraSpacePoint _jointPositionSummary = new CameraSpacePoint();

    public override void Prepare() {
      base.Prepare();

      // Preparation check that reports not ready while no Kinect body has been assigned.
      onPrepareDelegateList.Add(() => {
        if (kinectBody == null)
          return false;

        return true;
      });
    }

    public override IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());

      name = string.Format("BodyJoint:{0}", jointType.ToString());

      gameObject.RemoveComponent<SphereCollider>();

      // Waits one frame at a time until no SphereCollider remains, so the 2D collider is added
      // only after the 3D one is gone.
      while (null != gameObject.GetComponent<SphereCollider>()) {
        yield return 0;
      }

      var circleCollider = gameObject.AddComponent<CircleCollider2D>();
      circleCollider.radius = 0.5f;
      circleCollider.isTrigger = true;

      var rigidbody = gameObject.AddComponent<Rigidbody2D>();
      // Zero gravity keeps the non-kinematic 2D body from falling.
      rigidbody.gravityScale = 0f;
      rigidbody.isKinematic = false;
    }

    public void Update() {
    }

    public override void OnDestroy() {
      base.OnDestroy();
    }

    public bool IsCloserThan(JointType compareJointType) {
      return false;
    }

    /// <summary>
    /// Replaces the oldest slot, so the sum always covers the latest ten inputs. Empty slots start
    /// at zero, so the output ramps up: a constant X of 1.0 gives 0.1 after the first call and 1.0
    /// after the tenth.
    /// </summary>
    private CameraSpacePoint FilterJointPosition(CameraSpacePoint positionIn) {
      var oldValue = _jointPositionBuffer[_bufferPointer];

      _jointPositionSummary.X += positionIn.X - oldValue.X;
      _jointPositionSummary.Y += positionIn.Y - oldValue.Y;
      _jointPositionSummary.Z += positionIn.Z - oldValue.Z;

      _jointPositionBuffer[_bufferPointer] = positionIn;

      _bufferPointer++;

      if (_bufferPointer == BUFFER_SIZE) {
        _bufferPointer = 0;
      }

      CameraSpacePoint averages = new CameraSpacePoint() {
        X = _jointPositionSummary.X * kBuffer,
        Y = _jointPositionSummary.Y * kBuffer,
        Z = _jointPositionSummary.Z * kBuffer
      };

      return averages;
    }
  }
}
