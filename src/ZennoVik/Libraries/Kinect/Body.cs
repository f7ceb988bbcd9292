/*
 * Holds one tracked Kinect body and derives body measurements from its per-joint BodyJoint
 * components, which it looks up by Kinect joint type in bodyJointMap. Segment lengths are sums of
 * straight-line distances between raw joint positions. The Sampling methods average those sums
 * over a fixed number of frames and store the result in the measurement properties. Once an arm
 * length is sampled, DeterminateArmControllableAreaSize turns it into a rectangle.
 * MapWristPositionToScreenPosition uses that rectangle to map the filtered wrist position, taken
 * relative to the spine base, to normalized screen coordinates, and
 * MapWristPositionToCanvasPosition centres those on the screen dimension. Prepare registers a
 * check that fails while no Kinect body is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.Libraries.Kinect {
  public class Body : Base {
    public enum BodySide {
      Left,
      Right
    }

    /// <summary>
    /// Numbering starts at 1, so the enum's default value 0 matches no member.
    /// </summary>
    public enum SideBySideJointType {
      Shoulder = 1,
      Elbow,
      Wrist,
      Hand,
      Thumb,
      HandTip,
      Hip,
      Knee,
      Ankle,
      Foot
    }

    /// <summary>
    /// Resolves a side-neutral joint name to the Kinect joint on the chosen side, so the
    /// measurement and mapping methods share one code path for left and right limbs. Every
    /// SideBySideJointType member has an entry on both sides.
    /// </summary>
    private static readonly Dictionary<BodySide, Dictionary<SideBySideJointType, Windows.Kinect.JointType>> SIDE_BY_SIDE_BODY_JOINT_MAP = new Dictionary<BodySide, Dictionary<SideBySideJointType, Windows.Kinect.JointType>> {
      { BodySide.Left,
        new Dictionary<SideBySideJointType,Windows.Kinect.JointType>{
          { SideBySideJointType.Shoulder, Windows.Kinect.JointType.ShoulderLeft },
          { SideBySideJointType.Elbow, Windows.Kinect.JointType.ElbowLeft },
          { SideBySideJointType.Wrist, Windows.Kinect.JointType.WristLeft },
          { SideBySideJointType.Hand, Windows.Kinect.JointType.HandLeft },
          { SideBySideJointType.Thumb, Windows.Kinect.JointType.ThumbLeft },
          { SideBySideJointType.HandTip, Windows.Kinect.JointType.HandTipLeft },
          { SideBySideJointType.Hip, Windows.Kinect.JointType.HipLeft },
          { SideBySideJointType.Knee, Windows.Kinect.JointType.KneeLeft },
          { SideBySideJointType.Ankle, Windows.Kinect.JointType.AnkleLeft },
          { SideBySideJointType.Foot, Windows.Kinect.JointType.FootLeft }
        }
      },
      { BodySide.Right,
        new Dictionary<SideBySideJointType,Windows.Kinect.JointType>{
          { SideBySideJointType.Shoulder, Windows.Kinect.JointType.ShoulderRight },
          { SideBySideJointType.Elbow, Windows.Kinect.JointType.ElbowRight },
          { SideBySideJointType.Wrist, Windows.Kinect.JointType.WristRight },
          { SideBySideJointType.Hand, Windows.Kinect.JointType.HandRight },
          { SideBySideJointType.Thumb, Windows.Kinect.JointType.ThumbRight },
          { SideBySideJointType.HandTip, Windows.Kinect.JointType.HandTipRight },
          { SideBySideJointType.Hip, Windows.Kinect.JointType.HipRight },
          { SideBySideJointType.Knee, Windows.Kinect.JointType.KneeRight },
          { SideBySideJointType.Ankle, Windows.Kinect.JointType.AnkleRight },
          { SideBySideJointType.Foot, Windows.Kinect.JointType.FootRight }
        }
      }
    };

    /// <summary>
    /// Fraction of the arm length kept along the diagonal of the controllable area (see
    /// DeterminateArmControllableAreaSize).
    /// </summary>
    private const float ARM_CONTROLLABLE_AREA_ARM_EXTENSION_THRESHOLD = 0.66f;
    /// <summary>
    /// Subtracted from the wrist's horizontal distance in MapWristPositionToScreenPosition, and
    /// also used as the alpha of every palette color.
    /// </summary>
    private const float ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD = 1f / 4f;
    /// <summary>
    /// Palette picked by body index in baseColor; six entries, all with alpha 0.25.
    /// </summary>
    private static List<Color> _baseColorList = new List<Color> {
      new Color(1f, 0f, 0f, ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD),
      new Color(0f, 1f, 0f, ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD),
      new Color(0f, 0f, 1f, ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD),
      new Color(1f, 1f, 0f, ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD),
      new Color(1f, 0f, 1f, ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD),
      new Color(0f, 1f, 1f, ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD)
    };

    private ulong _trackingId;
    public ulong trackingId { get { return _trackingId; } set { if (_trackingId != value) { _trackingId = value; }}}

    /// <summary>
    /// -1 means no index is assigned; baseColor then returns its stored value instead of a palette
    /// entry.
    /// </summary>
    private int _index = -1;
    public int index { get { return _index; } set { _index = value; }}

    /// <summary>
    /// Measurement fields are written by the Sampling methods; these setters ignore values that
    /// Mathf.Approximately equals the current one.
    /// </summary>
    private float _stature;
    public float stature { get { return _stature; } set { if (!Mathf.Approximately(_stature, value)) {  _stature = value; }}}

    private float _armLength;
    public float armLength { get { return _armLength; } set { if (!Mathf.Approximately(_armLength, value)) { _armLength = value; }}}

    private float _shoulderLength;
    public float shoulderLength { get { return _shoulderLength; } set { if (!Mathf.Approximately(_shoulderLength, value)) { _shoulderLength = value; }}}

    private float _upperBodyLength;
    public float upperBodyLength { get { return _upperBodyLength; } set { if (!Mathf.Approximately(_upperBodyLength, value)) { _upperBodyLength = value; }}}

    private float _lowerBodyLength;
    public float lowerBodyLength { get { return _lowerBodyLength; } set { if (!Mathf.Approximately(_lowerBodyLength, value)) { _lowerBodyLength = value; }}}

    private Color _baseColor = Color.clear;
    public Color baseColor {
      // When an index is assigned the getter overwrites _baseColor with the palette entry, so a
      // value given to the setter is replaced on the next read.
      get {
        if (index != -1)
          _baseColor = _baseColorList[index];

        return _baseColor;
      }
      set {
        _baseColor = value;
      }
    }

    private Windows.Kinect.Body _kinectBody = null;
    public Windows.Kinect.Body kinectBody { get { return _kinectBody; } set { if (_kinectBody != value) { _kinectBody = value; }}}

    private VisualGestureBuilder _vgb = null;
    public VisualGestureBuilder vgb { get { return _vgb; } set { _vgb = value; }}

    /// <summary>
    /// Every distance and mapping method indexes this map directly, so the joints they name must be
    /// present or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Windows.Kinect.JointType, BodyJoint> _bodyJointMap = new Dictionary<Windows.Kinect.JointType, BodyJoint>();
    public Dictionary<Windows.Kinect.JointType, BodyJoint> bodyJointMap { get { return _bodyJointMap; } set { if (_bodyJointMap != value) { _bodyJointMap = value; }}}

    private Dictionary<Windows.Kinect.JointType, List<BodyJoint.OnBodyJointUpdateDelegate>> _onBodyJointUpdateDelegateMap =
      new Dictionary<Windows.Kinect.JointType, List<BodyJoint.OnBodyJointUpdateDelegate>>();
    public Dictionary<Windows.Kinect.JointType, List<BodyJoint.OnBodyJointUpdateDelegate>> onBodyJointUpdateDelegateMap { get { return _onBodyJointUpdateDelegateMap; } set { if (_onBodyJointUpdateDelegateMap != value) { _onBodyJointUpdateDelegateMap = value; }}}

    private Dictionary<string, object> _thresholdMap = new Dictionary<string, object>();
    public Dictionary<string, object> thresholdMap { get { return _thresholdMap; } set { if (_thresholdMap != value) { _thresholdMap = value; }}}

    /// <summary>
    /// Width and height, in camera-space units, of the rectangle the wrist moves in; stays zero
    /// until DeterminateArmControllableAreaSize runs with a non-zero arm length.
    /// </summary>
    private Vector2 _armControllableAreaSize = Vector2.zero;

    public override void Awake() {
      base.Awake();

      // AddComponentOnce keeps a single gesture component per GameObject; the back-reference lets
      // it reach this body.
      vgb = gameObject.AddComponentOnce<VisualGestureBuilder>();
      vgb.body = this;
    }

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

      // Index comes first in the name, e.g. index 2 and tracking id 7 give "Body:2:7".
      name = string.Format("Body:{1}:{0}", trackingId, index);

      CreateJoints();
    }

    public bool IsClosest() {
      return SingletonMonoBehaviour<BodyManager>.instance.GetClosestBody() == this;
    }

    /// <summary>
    /// Leg length on one side plus upper-body length with head and neck included.
    /// </summary>
    public float CalculateStature(BodySide bodySide = BodySide.Right) {
      return CalculateLowerBodyLength(bodySide) + CalculateUpperBodyLength();
    }

    public float CalculateUpperBodyLength(bool includeHead = true, bool includeNeck = true) {
      var upperBodyLength = 0f;

      if (includeHead) {
        // The Head–Neck distance is counted twice, e.g. 0.12 adds 0.24.
        upperBodyLength += _CalculateJointsDistance(Windows.Kinect.JointType.Head, Windows.Kinect.JointType.Neck) * 2f;
      }

      if (includeNeck) {
        upperBodyLength += _CalculateJointsDistance(Windows.Kinect.JointType.Neck, Windows.Kinect.JointType.SpineShoulder);
      }

      upperBodyLength += _CalculateJointsDistance(Windows.Kinect.JointType.SpineShoulder, Windows.Kinect.JointType.SpineMid);
      upperBodyLength += _CalculateJointsDistance(Windows.Kinect.JointType.SpineMid, Windows.Kinect.JointType.SpineBase);

      return upperBodyLength;
    }

    /// <summary>
    /// Hip–knee plus knee–ankle on the chosen side; the foot is not included.
    /// </summary>
    public float CalculateLowerBodyLength(BodySide bodySide = BodySide.Right) {
      var lowerBodyLength = 0f;

      lowerBodyLength += _CalculateJointsDistance(SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Hip], SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Knee]);
      lowerBodyLength += _CalculateJointsDistance(SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Knee], SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Ankle]);

      return lowerBodyLength;
    }

    /// <summary>
    /// Shoulder–elbow–wrist, then optionally wrist–hand and hand–handtip. With includeHandTip set
    /// and includeHand cleared, the hand–handtip segment is added but wrist–hand is not.
    /// </summary>
    public float CalculateArmLength(BodySide bodySide = BodySide.Right, bool includeHand = true, bool includeHandTip = false) {
      var armLength = 0f;

      armLength += _CalculateJointsDistance(SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Shoulder], SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Elbow]);
      armLength += _CalculateJointsDistance(SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Elbow], SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Wrist]);

      if (includeHand) {
        armLength += _CalculateJointsDistance(SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Wrist], SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Hand]);
      }

      if (includeHandTip) {
        armLength += _CalculateJointsDistance(SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Hand], SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.HandTip]);
      }

      return armLength;
    }

    public float CalculateShoulderLength() {
      var shoulderLength = 0f;

      // Sum of the two half-shoulder spans measured outward from SpineShoulder.
      shoulderLength += _CalculateJointsDistance(Windows.Kinect.JointType.SpineShoulder, Windows.Kinect.JointType.ShoulderLeft);
      shoulderLength += _CalculateJointsDistance(Windows.Kinect.JointType.SpineShoulder, Windows.Kinect.JointType.ShoulderRight);

      return shoulderLength;
    }

    /// <summary>
    /// Computes the stature once per Update, collects samplingCount values, and First takes only
    /// the first full buffer, so the stream completes after one average. Unlike the other Sampling
    /// methods, zero samples are kept in the average.
    /// </summary>
    public void SamplingStature(int samplingCount = 100) {
      this.UpdateAsObservable()
        .Select(_ => CalculateStature())
        .Buffer(samplingCount)
        .First()
        .Subscribe(xs => {
          stature = xs.Average();
        });
    }

    public void SamplingArmLength(int samplingCount = 100, BodySide bodySide = BodySide.Right, bool includeHand = true, bool includeHandTip = false) {
      this.UpdateAsObservable()
        .Select(_ => CalculateArmLength(bodySide, includeHand, includeHandTip))
        .Buffer(samplingCount)
        .First()
        .Subscribe(xs => {
          // Non-positive samples are dropped; if every sample is zero, Average of the empty
          // sequence throws InvalidOperationException.
          armLength = xs.Where(x => x > 0f).Average();

          // Recomputes the controllable area right away so wrist mapping uses the new arm length.
          DeterminateArmControllableAreaSize();
        });
    }

    public void SamplingShoulderLength(int samplingCount = 100) {
      this.UpdateAsObservable()
        .Select(_ => CalculateShoulderLength())
        .Buffer(samplingCount)
        .First()
        .Subscribe(xs => {
          shoulderLength = xs.Where(x => x > 0f).Average();
        });
    }

    /// <summary>
    /// includeNeck defaults to false here, while CalculateUpperBodyLength defaults it to true.
    /// </summary>
    public void SamplingUpperBodyLength(int samplingCount = 100, bool includeHead = true, bool includeNeck = false) {
      this.UpdateAsObservable()
        .Select(_ => CalculateUpperBodyLength(includeHead: includeHead, includeNeck: includeNeck))
        .Buffer(samplingCount)
        .First()
        .Subscribe(xs => {
          upperBodyLength = xs.Where(x => x > 0f).Average();
        });
    }

    public void SamplingLowerBodyLength(int samplingCount = 100, BodySide bodySide = BodySide.Right) {
      this.UpdateAsObservable()
        .Select(_ => CalculateLowerBodyLength(bodySide))
        .Buffer(samplingCount)
        .First()
        .Subscribe(xs => { 
          lowerBodyLength = xs.Where(x => x > 0f).Average();          
        });
    }

    /// <summary>
    /// Splits the scaled arm length into a rectangle whose diagonal is 0.66 × armLength and whose
    /// squared sides follow the screen's width:height ratio. For a 1920×1080 screen and armLength
    /// 0.6: x = √(0.36·1920/3000)·0.66 ≈ 0.317 and y = √(0.36·1080/3000)·0.66 ≈ 0.238.
    /// </summary>
    public void DeterminateArmControllableAreaSize() {
      // A zero arm length leaves the previous size unchanged, which is zero until a valid sample
      // arrives.
      if (Mathf.Approximately(armLength, 0f))
        return;

      var rationalDimension = Root.currentRoot.screenDimension.x + Root.currentRoot.screenDimension.y;
      var xLength = Mathf.Sqrt(Mathf.Pow(armLength, 2f) * Root.currentRoot.screenDimension.x / rationalDimension) * ARM_CONTROLLABLE_AREA_ARM_EXTENSION_THRESHOLD;
      var yLength = Mathf.Sqrt(Mathf.Pow(armLength, 2f) * Root.currentRoot.screenDimension.y / rationalDimension) * ARM_CONTROLLABLE_AREA_ARM_EXTENSION_THRESHOLD;

      _armControllableAreaSize = new Vector2(xLength, yLength);
    }

    /// <summary>
    /// Returns 0–1 coordinates when restrictMovableArea is set, and values outside that range
    /// otherwise. Call it after the arm-length sampling completes: with a zero area the divisions
    /// yield infinity or NaN. It uses filtered positions, while the stored lengths come from raw
    /// positions.
    /// </summary>
    public Vector2 MapWristPositionToScreenPosition(BodySide bodySide = BodySide.Right, bool restrictMovableArea = true, bool calculateShoulderLength = true) {
      var centerJointType = Windows.Kinect.JointType.SpineBase;
      var targetJointType = SIDE_BY_SIDE_BODY_JOINT_MAP[bodySide][SideBySideJointType.Wrist];

      var centerJoint = bodyJointMap[centerJointType];
      var originJoint = bodyJointMap[targetJointType];

      // Abs measures the wrist outward from the spine base for either arm. For example, with a
      // wrist 0.4 out, shoulderLength 0.36 and area width 0.317: 0.4 − 0.18 − 0.25 + 0.158 ≈
      // 0.128, giving x ≈ 0.40.
      var originDistanceX = Mathf.Abs(originJoint.filteredJointPosition.ToVector3().x - centerJoint.filteredJointPosition.ToVector3().x);
      var positionX = originDistanceX - (calculateShoulderLength ? shoulderLength / 2f : 0f) - ARM_CONTROLLABLE_AREA_SHOULDER_DISTANCE_THRESHOLD + _armControllableAreaSize.x / 2f;

      var originDistanceY = originJoint.filteredJointPosition.ToVector3().y - centerJoint.filteredJointPosition.ToVector3().y;
      // Vertical offset is shifted by the sampled upper-body length and half the area height. For
      // example, a wrist 0.5 above the base with upperBodyLength 0.6 and height 0.238 gives 0.019,
      // so y ≈ 0.08.
      var positionY = originDistanceY - upperBodyLength + _armControllableAreaSize.y / 2f;

      float clampedPositionX;
      float clampedPositionY;

      if (restrictMovableArea) {
        var boundaryPositionX = Mathf.Max(0f, Mathf.Min(_armControllableAreaSize.x, positionX));
        var boundaryPositionY = Mathf.Max(0f, Mathf.Min(_armControllableAreaSize.y, positionY));

        clampedPositionX = boundaryPositionX / _armControllableAreaSize.x;
        clampedPositionY = boundaryPositionY / _armControllableAreaSize.y;
      } else {
        clampedPositionX = positionX / _armControllableAreaSize.x;
        clampedPositionY = positionY / _armControllableAreaSize.y;
      }
     
      // Mirrors the left arm so that moving the wrist outward moves toward the left screen edge.
      if (bodySide == BodySide.Left)
        clampedPositionX = 1f - clampedPositionX;

      return new Vector2(clampedPositionX, clampedPositionY);
    }

    /// <summary>
    /// Shifts the 0–1 position to −0.5–0.5 and scales it by the screen dimension, e.g. x 0.40 on a
    /// width of 1920 gives −192.
    /// </summary>
    public Vector2 MapWristPositionToCanvasPosition(BodySide bodySide = BodySide.Right, bool restrictMovableArea = true, bool calculateShoulderLength = true) {
      var screenPosition = MapWristPositionToScreenPosition(bodySide, restrictMovableArea, calculateShoulderLength);

      return new Vector2(
        Root.currentRoot.screenDimension.x * (screenPosition.x - 0.5f),
        Root.currentRoot.screenDimension.y * (screenPosition.y - 0.5f)
      );
    }

    /// <summary>
    /// Uses the raw jointPosition, not the filtered one.
    /// </summary>
    private float _CalculateJointsDistance(Windows.Kinect.JointType x, Windows.Kinect.JointType y) {
      return Vector3.Distance(bodyJointMap[x].jointPosition.ToVector3(), bodyJointMap[y].jointPosition.ToVector3());
    }

    private void CreateJoints() {
    }

    /// <summary>
    /// Destroys the gesture component and each joint component, drops the Kinect body reference,
    /// and then runs the base teardown.
    /// </summary>
    public override void OnDestroy() {
      if (null != _vgb) {
        Destroy(_vgb);
      }

      if (_bodyJointMap != null) {
        foreach (var pair in _bodyJointMap) {
          if (null != pair.Value) {
            Destroy(pair.Value);
          }
        }
      }

      if (_kinectBody != null) {
        _kinectBody = null;
      }

      base.OnDestroy();
    }
  }
}
