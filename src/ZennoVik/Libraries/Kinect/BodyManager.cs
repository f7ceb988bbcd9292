using System.Linq;
using UnityEngine;

namespace ZennoVik.Libraries.Kinect
{
    /// <summary>
    /// 본 관리자.
    /// </summary>
    /// <remarks>
    /// <code>
    /// using Kinect;
    /// 
    /// // 본 매니저 만들기.
    /// GameObject go = new GameObject("Body Manager");
    /// var bodyManager = go.AddComponent<BodyManager>();
    /// </code>
    /// </remarks>
    /// <seealso cref="Body"/>
    /// <seealso cref="Joint"/>
    /// <seealso cref="Kinect.Body"/>
    public class BodyManager : Base<BodyManager>
    {
        #region ***** Delegates *****
        /// <summary>
        /// 상태가 변했을 때를 다루는 대리자.
        /// </summary>
        /// <param name="body">본.</param>
        /// <param name="isTracked">트래킹되고 있으면 true.</param>
        public delegate void OnBodyTrackingStateChangeDelegate(Body body, bool isTracked);
        #endregion ***** Delegates *****


        #region ***** Public features *****
        /// <summary>
        /// 설치 여부.
        /// </summary>
        /// <value>설치되었으면 true, 아니면 false.</value>
        public static bool installed { get { return BodyManager._installed; } set { BodyManager._installed = value; } }

        /// <summary>
        /// 디버그 가이드 표시 여부.
        /// </summary>
        /// <value>표시하면 true, 아니면 false.</value>
        public bool shouldDisplayBodyJointSphere { get { return this._displayDebugGuide; } set { this._displayDebugGuide = value; } }

        /// <summary>
        /// 좌우 반전 여부.
        /// </summary>
        /// <value>좌우 반전되어 있으면 true, 아니면 false.</value>
        public bool isMirror { get { return this._isMirror; } set { this._isMirror = value; } }

        /// <summary>
        /// 최소 한계값.
        /// </summary>
        /// <value>최소 한계값.</value>
        public UnityEngine.Vector3 thresholdMin { get { return this._thresholdMin; } set { this._thresholdMin = value; } }

        /// <summary>
        /// 최대 한계값.
        /// </summary>
        /// <value>최대 한계값.</value>
        public UnityEngine.Vector3 thresholdMax { get { return this._thresholdMax; } set { this._thresholdMax = value; } }

        /// <summary>
        /// 리더.
        /// </summary>
        /// <value>리더.</value>
        public Windows.Kinect.BodyFrameReader reader { get { return this._reader; } set { this._reader = value; } }

        /// <summary>
        /// 본 맵.
        /// </summary>
        /// <value>본 맵.</value>
        public System.Collections.Generic.Dictionary<int, ZennoVik.Libraries.Kinect.Body> bodyMap { get { return this._bodyMap; } set { this._bodyMap = value; } }

        /// <summary>
        /// 좌표 매퍼.
        /// </summary>
        /// <value>좌표 매퍼.</value>
        public Windows.Kinect.CoordinateMapper coordinateMapper { get { return this.sensor != null && this.sensor.CoordinateMapper != null ? this.sensor.CoordinateMapper : null; } }

        /// <summary>
        /// 바닥 클립 평면.
        /// </summary>
        /// <value>바닥 클립 평면.</value>
        public System.Nullable<Windows.Kinect.Vector4> floorClipPlane { get { return this._floorClipPlane; } set { this._floorClipPlane = value; } }

        /// <summary>
        /// 바닥 보완.
        /// </summary>
        /// <value>바닥 보완.</value>
        public UnityEngine.Quaternion floorComplement { get { return this._floorComplement; } set { this._floorComplement = value; } }

        /// <summary>
        /// 데이터.
        /// </summary>
        /// <value>키넥트 본 데이터.</value>
        public Windows.Kinect.Body[] data { get { return this._data; } set { this._data = value; } }

        /// <summary>
        /// 색인으로 본 구하기.
        /// </summary>
        /// <remarks>
        /// <code>
        /// Body body = BodyManager.instance.GetBody(0);
        /// </code>
        /// </remarks>
        /// <returns>본.</returns>
        /// <param name="index">색인.</param>
        public Body GetBody(int index)
        {
            Body result = null;
            // The loop does not stop at the first match, so if several bodies share an index the
            // last one enumerated is returned. A null map or no match returns null.
            if (this._bodyMap != null) { foreach (var x in this._bodyMap) { if (x.Value.index == index) { result = x.Value; } } }
            return result;
        }

        /// <summary>
        /// 색인으로 유효한 본 구하기.
        /// </summary>
        /// <returns>본.</returns>
        /// <param name="index">색인.</param>
        public Body GetValidBody(int index)
        {
            // This is the same lookup as GetBody, narrowed to bodies the sensor is tracking right
            // now.
            Body result = this.GetBody(index);
            // The result is null when there is no body, no Kinect body behind it, or the Kinect
            // body is not tracked. Callers therefore only get a body whose kinectBody can be read
            // without a null check.
            return null == result || null == result.kinectBody || false == result.kinectBody.IsTracked ? null : result;
        }

        /// <summary>
        /// 가장 가까운 본 구하기.
        /// </summary>
        /// <returns>본.</returns>
        public Body GetClosestBody()
        {
            // The Any check runs first so FindMin is never called on an empty sequence; with no
            // tracked body the result is null. Closest means the smallest world-space z of the
            // body's transform, so it depends on how the viewers are placed and not on sensor
            // depth directly.
            return false == this._bodyMap.Values.Any(x => x.kinectBody != null && x.kinectBody.IsTracked)
                ? null
                : this._bodyMap.Values.Where(x => x.kinectBody != null && x.kinectBody.IsTracked).FindMin(x => x.transform.position.z);
        }

        /// <summary>
        /// 본이 트래킹할 때 실행될 콜백 대리자 추가.
        /// </summary>
        /// <remarks>
        /// <code>
        /// void Start() { this.bodyManager.AddOnBodyTrackingStateChangeDelegate(this.OnBodyTrackingStateChange); }
        ///
        /// void OnBodyTrackingStateChange(Body body, bool isTracked)
        /// {
        ///     if (isTracked && null != body.transform.parent && null != body.transform.parent.GetComponent&lt;Viewer&gt;()) { this.viewer.SetBody(body); }
        /// }
        /// </code>
        /// </remarks>
        /// <param name="callback">호출되는 Action.</param>
        /// <seealso cref="Kinect.BodyManager.OnBodyTrackingStateChangeDelegate"/>
        /// <seealso cref="Kinect.BodyManager.RemoveOnBodyTrackingStateChangeDelegate"/>
        public void AddOnBodyTrackingStateChangeDelegate(OnBodyTrackingStateChangeDelegate callback) { this._onBodyTrackingStateChangeDelegateList.Add(callback); }

        /// <summary>
        /// 본이 트래킹할 때 실행될 콜백 대리자 제거.
        /// </summary>
        /// <remarks>
        /// <code>
        /// void Start() { this.bodyManager.AddOnBodyTrackingStateChangeDelegate(this.OnBodyTrackingStateChange); }
        ///
        /// void OnBodyTrackingStateChange(Body body, bool isTracked)
        /// {
        ///     if (isTracked && null != body.transform.parent && null != body.transform.parent.GetComponent&lt;Viewer&gt;()) { this.viewer.SetBody(body); }
        /// }
        /// </code>
        /// </remarks>
        /// <param name="callback">호출되는 Action.</param>
        /// <seealso cref="Kinect.BodyManager.OnBodyTrackingStateChangeDelegate"/>
        /// <seealso cref="Kinect.BodyManager.AddOnBodyTrackingStateChangeDelegate"/>
        public void RemoveOnBodyTrackingStateChangeDelegate(OnBodyTrackingStateChangeDelegate callback)
        {
            // Removing a callback that was never added is a no-op. List.Remove drops only the
            // first occurrence, so a callback added twice must be removed twice.
            if (false == this._onBodyTrackingStateChangeDelegateList.Contains(callback)) { return; }
            this._onBodyTrackingStateChangeDelegateList.Remove(callback);
        }

        /// <summary>
        /// 본 관절이 업데이트될 때 실행될 콜백 대리자 추가.
        /// </summary>
        /// <remarks>
        /// <code>
        /// void SetNetworkCharacter() {
        ///     this.viewer.SetBody(this.networkCharacter.GetComponent&lt;Body&gt;());
        ///     this.viewer.SetBody(this.networkCharacter.GetComponent&lt;Body&gt;());
        ///     this.bodyManager.AddOnBodyJointUpdate(global::Windows.Kinect.JointType.SpineBase, this.OnBodyJointUpdateProxy);
        ///     this.bodyManager.AddOnBodyJointUpdate(global::Windows.Kinect.JointType.SpineMid, this.OnBodyJointUpdateProxy);
        /// }
        /// 
        /// void OnBodyJointUpdateProxy(BodyJoint joint, Quaternion rotation)
        /// {
        ///     BodyJoint[] spineBaseAndSpineMid = { this.networkCharacter.GetComponent&lt;Body&gt;().GetBodyJoint(global::Windows.Kinect.JointType.SpineBase), this.networkCharacter.GetComponent&lt;Body&gt;().GetBodyJoint(global::Windows.Kinect.JointType.SpineMid) };
        ///     if (null == (object)spineBaseAndSpineMid.FirstOrDefault(x => x != null &amp;&amp; x.kinectBodyJoint &lt; 0.01f)) { this.OnBodyMove(joint, rotation); }
        /// }
        /// </code>
        /// </remarks>
        /// <param name="jointType">관절 타입.</param>
        /// <param name="callback">호출되는 Action.</param>
        /// <seealso cref="Kinect.BodyJoint.OnBodyJointUpdateDelegate"/>
        /// <seealso cref="Kinect.BodyManager.RemoveOnBodyJointUpdate"/>
        public void AddOnBodyJointUpdate(global::Windows.Kinect.JointType jointType, BodyJoint.OnBodyJointUpdateDelegate callback)
        {
            // The list for a joint type is created on first use. Nothing checks for duplicates, so
            // adding the same callback twice stores it twice.
            if (false == this._onBodyJointUpdateDelegateMap.ContainsKey(jointType)) { this._onBodyJointUpdateDelegateMap[jointType] = new System.Collections.Generic.List<BodyJoint.OnBodyJointUpdateDelegate>(); }
            // The manager-level map is the one CreateBody hands to new bodies by reference, so
            // bodies created after this call see the callback through that shared map.
            this._onBodyJointUpdateDelegateMap[jointType].Add(callback);
            foreach (var pair in this.bodyMap) { if (pair.Value.onBodyJointUpdateDelegateMap != null && !pair.Value.onBodyJointUpdateDelegateMap.ContainsKey(jointType)) { pair.Value.onBodyJointUpdateDelegateMap[jointType].Add(callback); } }
        }

        /// <summary>
        /// 본 관절이 업데이트될 때 실행될 콜백 대리자 제거.
        /// </summary>
        /// <param name="jointType">관절 타입.</param>
        /// <param name="callback">호출되는 Action.</param>
        /// <seealso cref="Kinect.BodyJoint.OnBodyJointUpdateDelegate"/>
        /// <seealso cref="Kinect.BodyManager.AddOnBodyJointUpdate"/>
        public void RemoveOnBodyJointUpdate(global::Windows.Kinect.JointType jointType, BodyJoint.OnBodyJointUpdateDelegate callback)
        {
            // An unknown joint type or callback leaves the manager map unchanged.
            if (this._onBodyJointUpdateDelegateMap.ContainsKey(jointType)) { this._onBodyJointUpdateDelegateMap[jointType].Remove(callback); }
            foreach (var pair in this.bodyMap) { if (pair.Value.onBodyJointUpdateDelegateMap != null && !pair.Value.onBodyJointUpdateDelegateMap.ContainsKey(jointType)) { pair.Value.onBodyJointUpdateDelegateMap[jointType].Remove(callback); } }
        }

        /// <summary>
        /// Visual Gesture Builder 이산 제스처 감지 대리자 추가.
        /// </summary>
        /// <remarks>
        /// <code>
        /// void Start() {
        ///     var delegates = new string[] { "Leaning_Left", "Leaning_Right", };
        ///     foreach (var x in delegates) { this.bodyManager.AddOnDiscreteGestureDetected(x, delegate(Body body, DiscreteGestureResult result) { }, delegate(Body body, DiscreteGestureResult result) { Debug.Log(string.Format("{0} began!!!!!!!!!", x)); }, delegate(Body body, DiscreteGestureResult result) { Debug.Log(string.Format("{0} end!!!!!!!!!!!!!!!!!!", x)); }, 0.4f); }
        /// }
        /// </code>
        /// </remarks>
        /// <param name="gestureName">제스쳐 이름.</param>
        /// <param name="onDetecting">탐지를 하는 동안의 Action.</param>
        /// <param name="onDetectStart">탐지를 시작할 때의 Action.</param>
        /// <param name="onDetectEnd">탐지를 끝났을 때의 Action.</param>
        /// <param name="threshold">한계값.</param>
        /// <seealso cref="VisualGestureBuilder.OnDiscreteGestureDetectedDelegate"/>
        /// <seealso cref="VisualGestureBuilder.OnDiscreteGestureDetected"/>
        /// <seealso cref="Kinect.BodyManager.RemoveOnDiscreteGestureDetectedDelegate"/>
        public void AddOnDiscreteGestureDetected(string gestureName, VisualGestureBuilder.OnDiscreteGestureDetectedDelegate onDetecting, VisualGestureBuilder.OnDiscreteGestureDetectedDelegate onDetectStart = null, VisualGestureBuilder.OnDiscreteGestureDetectedDelegate onDetectEnd = null, float threshold = 0.0f)
        {
            // One settings object bundles the three callbacks and the threshold. The same instance
            // goes into the manager map and into every body's map, which is what lets the remove
            // method find it again by reference.
            var gestureSetting = new VisualGestureBuilder.OnDiscreteGestureDetected { onDetecting = onDetecting, onDetectStart = onDetectStart, onDetectEnd = onDetectEnd, threshold = threshold };
            // The per-gesture list is created lazily. Registering identical settings twice makes
            // two separate entries.
            if (false == this._onDiscreteGestureDetectedMap.ContainsKey(gestureName)) { this._onDiscreteGestureDetectedMap[gestureName] = new System.Collections.Generic.List<VisualGestureBuilder.OnDiscreteGestureDetected>(); }
            // Keeping the settings here is what lets CreateBody copy them into bodies that appear
            // later.
            this._onDiscreteGestureDetectedMap[gestureName].Add(gestureSetting);
            // Existing bodies get the settings only if their gesture map already has a key for
            // this gesture name. Other bodies are left untouched.
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb && pair.Value.vgb.onDiscreteGestureDetectedMap.ContainsKey(gestureName)) { pair.Value.vgb.onDiscreteGestureDetectedMap[gestureName].Add(gestureSetting); } }
        }

        /// <summary>
        /// Visual Gesture Builder 이산 제스처 감지 대리자 제거.
        /// </summary>
        /// <param name="gestureName">제스쳐 이름.</param>
        /// <param name="onDetecting">탐지를 하는 동안의 Action.</param>
        /// <param name="onDetectStart">탐지를 시작할 때의 Action.</param>
        /// <param name="onDetectEnd">탐지를 끝났을 때의 Action.</param>
        /// <param name="threshold">한계값.</param>
        /// <seealso cref="VisualGestureBuilder.OnDiscreteGestureDetectedDelegate"/>
        /// <seealso cref="VisualGestureBuilder.OnDiscreteGestureDetected"/>
        /// <seealso cref="Kinect.BodyManager.AddOnDiscreteGestureDetected"/>
        public void RemoveOnDiscreteGestureDetectedDelegate(string gestureName, VisualGestureBuilder.OnDiscreteGestureDetectedDelegate onDetecting, VisualGestureBuilder.OnDiscreteGestureDetectedDelegate onDetectStart = null, VisualGestureBuilder.OnDiscreteGestureDetectedDelegate onDetectEnd = null, float threshold = 0.0f)
        {
            // A match needs all three delegates and the threshold to be equal, and the threshold
            // uses exact float equality. So the caller must pass exactly the values used when
            // adding, including nulls for omitted callbacks and the default 0.0f.
            if (false == this._onDiscreteGestureDetectedMap.ContainsKey(gestureName) || false == this._onDiscreteGestureDetectedMap[gestureName].Exists(x => x.onDetecting == onDetecting && x.onDetectStart == onDetectStart && x.onDetectEnd == onDetectEnd && x.threshold == threshold)) { return; }
            // When several entries match, Find returns the first, so one call removes one
            // registration.
            var gestureSetting = this._onDiscreteGestureDetectedMap[gestureName].Find(x => x.onDetecting == onDetecting && x.onDetectStart == onDetectStart && x.onDetectEnd == onDetectEnd && x.threshold == threshold);
            if (this._onDiscreteGestureDetectedMap.ContainsKey(gestureName)) { this._onDiscreteGestureDetectedMap[gestureName].Remove(gestureSetting); }
            // Removal from bodies is by reference to the shared settings instance. A body that
            // received it from AddOnDiscreteGestureDetected or from CreateBody loses it here.
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb && pair.Value.vgb.onDiscreteGestureDetectedMap.ContainsKey(gestureName)) { pair.Value.vgb.onDiscreteGestureDetectedMap[gestureName].Remove(gestureSetting); } }
        }

        /// <summary>
        /// Visual Gesture Builder 연속 제스처 진행 대리자 추가.
        /// </summary>
        /// <param name="gestureName">제스쳐 이름.</param>
        /// <param name="onProgress">진행되는 동안의 Action.</param>
        /// <param name="threshold">한계값.</param>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureProgressDelegate"/>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureProgress"/>
        /// <seealso cref="Kinect.BodyManager.RemoveOnContinuousGestureProgressDelegate"/>
        public void AddOnContinuousGestureProgressDelegate(string gestureName, VisualGestureBuilder.OnContinuousGestureProgressDelegate onProgress, float threshold = 0.0f)
        {
            // These are the continuous-progress settings, shared by reference between the manager
            // and the bodies just like the discrete ones.
            var gestureSetting = new VisualGestureBuilder.OnContinuousGestureProgress { onProgress = onProgress, threshold = threshold };
            if (false == this._onContinuousGestureProgressMap.ContainsKey(gestureName)) { this._onContinuousGestureProgressMap[gestureName] = new System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureProgress>(); }
            // Stored here so that bodies created later get a copy in CreateBody.
            this._onContinuousGestureProgressMap[gestureName].Add(gestureSetting);
            // Only bodies whose progress map already has this gesture name are updated.
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb && pair.Value.vgb.onContinuousGestureProgressMap.ContainsKey(gestureName)) { pair.Value.vgb.onContinuousGestureProgressMap[gestureName].Add(gestureSetting); } }
        }

        /// <summary>
        /// Visual Gesture Builder 연속 제스처 진행 대리자 제거.
        /// </summary>
        /// <param name="gestureName">제스쳐 이름.</param>
        /// <param name="onProgress">진행되는 동안의 Action.</param>
        /// <param name="threshold">한계값.</param>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureProgressDelegate"/>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureProgress"/>
        /// <seealso cref="Kinect.BodyManager.AddOnContinuousGestureProgressDelegate"/>
        public void RemoveOnContinuousGestureProgressDelegate(string gestureName, VisualGestureBuilder.OnContinuousGestureProgressDelegate onProgress, float threshold = 0.0f)
        {
            // Both the delegate and the exact threshold must match an earlier add. Otherwise this
            // returns without changing anything.
            if (false == this._onContinuousGestureProgressMap.ContainsKey(gestureName) || false == this._onContinuousGestureProgressMap[gestureName].Exists(x => x.onProgress == onProgress && x.threshold == threshold)) { return; }
            // The first matching entry is the one removed, both here and from each body.
            var gestureSetting = this._onContinuousGestureProgressMap[gestureName].Find(x => x.onProgress == onProgress && x.threshold == threshold);
            this._onContinuousGestureProgressMap[gestureName].Remove(gestureSetting);
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb && pair.Value.vgb.onContinuousGestureProgressMap.ContainsKey(gestureName)) { pair.Value.vgb.onContinuousGestureProgressMap[gestureName].Remove(gestureSetting); } }
        }

        /// <summary>
        /// Visual Gesture Builder 연속 제스처 완료 대리자 추가.
        /// </summary>
        /// <param name="gestureName">제스쳐 이름.</param>
        /// <param name="onComplete">완료되는 동안의 Action.</param>
        /// <param name="threshold">한계값.</param>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureCompleteDelegate"/>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureComplete"/>
        /// <seealso cref="Kinect.BodyManager.RemoveOnContinuousGestureCompleteDelegate"/>
        public void AddOnContinuousGestureCompleteDelegate(string gestureName, VisualGestureBuilder.OnContinuousGestureCompleteDelegate onComplete, float threshold = 0.0f)
        {
            // These are the continuous-complete settings, kept in a separate map from progress so
            // the two can be registered independently for the same gesture name.
            var gestureSetting = new VisualGestureBuilder.OnContinuousGestureComplete { onComplete = onComplete, threshold = threshold };
            if (false == this._onContinuousGestureCompleteMap.ContainsKey(gestureName)) { this._onContinuousGestureCompleteMap[gestureName] = new System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureComplete>(); }
            // Stored here so that bodies created later get a copy in CreateBody.
            this._onContinuousGestureCompleteMap[gestureName].Add(gestureSetting);
            // Only bodies whose complete map already has this gesture name are updated.
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb && pair.Value.vgb.onContinuousGestureCompleteMap.ContainsKey(gestureName)) { pair.Value.vgb.onContinuousGestureCompleteMap[gestureName].Add(gestureSetting); } }
        }

        /// <summary>
        /// Visual Gesture Builder 연속 제스처 완료 대리자 제거.
        /// </summary>
        /// <param name="gestureName">제스쳐 이름.</param>
        /// <param name="onComplete">완료되는 동안의 Action.</param>
        /// <param name="threshold">한계값.</param>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureCompleteDelegate"/>
        /// <seealso cref="VisualGestureBuilder.OnContinuousGestureComplete"/>
        /// <seealso cref="Kinect.BodyManager.AddOnContinuousGestureCompleteDelegate"/>
        public void RemoveOnContinuousGestureCompleteDelegate(string gestureName, VisualGestureBuilder.OnContinuousGestureCompleteDelegate onComplete, float threshold = 0.0f)
        {
            // The delegate and the exact float threshold must both match. Otherwise nothing is
            // removed.
            if (false == this._onContinuousGestureCompleteMap.ContainsKey(gestureName) || false == this._onContinuousGestureCompleteMap[gestureName].Exists(x => x.onComplete == onComplete && x.threshold == threshold)) { return; }
            // The first matching entry is the one removed, both here and from each body.
            var gestureSetting = this._onContinuousGestureCompleteMap[gestureName].Find(x => x.onComplete == onComplete && x.threshold == threshold);
            this._onContinuousGestureCompleteMap[gestureName].Remove(gestureSetting);
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb && pair.Value.vgb.onContinuousGestureCompleteMap.ContainsKey(gestureName)) { pair.Value.vgb.onContinuousGestureCompleteMap[gestureName].Remove(gestureSetting); } }
        }

        /// <summary>
        /// Visual Gesture Builder 데이터베이스 목록 추가.
        /// </summary>
        /// <remarks>
        /// <code>
        /// void Start() {
        ///     var pathList = new string[] { Application.streamingAssetsPath + "/Kinect/Gesture/Hand/Hand_SwipeLeft.gba", Application.streamingAssetsPath + "/Kinect/Gesture/Hand/Hand_SwipeRight.gba", };
        ///     foreach (var path in pathList) { this.bodyManager.AddVisualGestureBuilderDatabaseName(path); }
        /// }
        /// </code>
        /// </remarks>
        /// <param name="databaseName">데이터베이스 이름.</param>
        /// <seealso cref="Kinect.BodyManager.RemoveVisualGestureBuilderDatabaseName"/>
        public void AddVisualGestureBuilderDatabaseName(string databaseName)
        {
            // A name already in the list is ignored, so this method never starts a second load of
            // the same database.
            if (this._visualGestureBuilderDatabaseNameList.Contains(databaseName)) { return; }
            // The list is what CreateBody walks, so every body created later loads all the
            // databases listed here.
            this._visualGestureBuilderDatabaseNameList.Add(databaseName);
            // The load runs as a coroutine on this manager, not on the body. Unity stops such
            // coroutines when the manager's GameObject is destroyed or deactivated.
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb) { this.StartCoroutine(pair.Value.vgb.LoadDatabase(databaseName)); } }
        }

        /// <summary>
        /// Visual Gesture Builder 데이터베이스 목록 제거.
        /// </summary>
        /// <remarks>
        /// <code>
        /// void Start() {
        ///     var pathList = new string[] { Application.streamingAssetsPath + "/Kinect/Gesture/Hand/Hand_SwipeLeft.gba", Application.streamingAssetsPath + "/Kinect/Gesture/Hand/Hand_SwipeRight.gba", };
        ///     foreach (var path in pathList) { this.bodyManager.RemoveVisualGestureBuilderDatabaseName(path); }
        /// }
        /// </code>
        /// </remarks>
        /// <param name="databaseName">데이터베이스 이름.</param>
        /// <seealso cref="Kinect.BodyManager.AddVisualGestureBuilderDatabaseName"/>
        public void RemoveVisualGestureBuilderDatabaseName(string databaseName)
        {
            // Removing a name that was never added does nothing and starts no unload.
            if (false == this._visualGestureBuilderDatabaseNameList.Contains(databaseName)) { return; }
            this._visualGestureBuilderDatabaseNameList.Remove(databaseName);
            // Unloading is queued for every existing body that has a vgb. Bodies created
            // afterwards no longer load this database.
            foreach (var pair in this.bodyMap) { if (null != pair.Value.vgb) { this.StartCoroutine(pair.Value.vgb.UnloadDatabase(databaseName)); } }
        }

        /// <summary>
        /// 뷰어 설정.
        /// </summary>
        /// <remarks>
        /// <code>
        /// IEnumerator Start() {
        ///     var viewerPrefab = Resources.Load("Kinect/Viewer/Viewer2D") as GameObject;
        ///     var viewer1 = Instantiate(viewerPrefab) as GameObject;
        /// 
        ///     var bodyManager = this.gameObject.AddComponent&lt;BodyManager&gt;();
        ///     bodyManager.SetViewer(0, viewer1);
        /// }
        /// </code>
        /// </remarks>
        /// <param name="index">색인.</param>
        /// <param name="viewer">뷰어.</param>
        /// <seealso cref="Kinect.IBodyViewer"/>
        public void SetViewer(int index, UnityEngine.GameObject viewer)
        {
            // The viewer must carry a Base component that implements IBodyViewer. Otherwise an
            // exception is thrown and the viewer map is left unchanged.
            if (false == viewer.HasComponent<ZennoVik.Assemblies.Core.Base>() || false == viewer.GetComponent<ZennoVik.Assemblies.Core.Base>() is IBodyViewer) { throw new global::ZennoVik.ZennoVikException("Viewer instance does not implements `ZennoVik.Libraries.Kinect.IBodyViewer`."); }
            // Setting a viewer for an index that already has one replaces it.
            this._viewerMap[index] = viewer;
            // Bodies already tracked at this index are moved under the new viewer. Bodies created
            // later are placed by CreateBody through the viewer map.
            if (this._bodyMap != null) { foreach (var pair in this._bodyMap) { if (null != pair.Value && pair.Value.index == index && pair.Value.gameObject.transform.parent != viewer.transform) { pair.Value.gameObject.transform.parent = viewer.transform; } } }
        }
        #endregion ***** Public features *****


        #region ***** Unity event methods *****
        /// <summary>
        /// <a href='https://docs.unity3d.com/ScriptReference/MonoBehaviour.Start.html'>`UnityEngine.MonoBehaviour`</a> 의 <see cref="UnityEngine.MonoBehaviour.Start"/> 를 재정의함.
        /// </summary>
        /// <seealso cref="OnDestroy"/>
        public void Start() {  }

        /// <summary>
        /// <a href='https://docs.unity3d.com/ScriptReference/MonoBehaviour.Update.html'>`UnityEngine.MonoBehaviour`</a> 의 <see cref="UnityEngine.MonoBehaviour.Update"/> 를 재정의함.
        /// </summary>
        public void Update() {  }

        /// <summary>
        /// <a href='https://docs.unity3d.com/ScriptReference/MonoBehaviour.OnDestroy.html'>`UnityEngine.MonoBehaviour`</a> 의 <see cref="UnityEngine.MonoBehaviour.OnDestroy"/> 를 재정의함.
        /// </summary>
        /// <seealso cref="Start"/>
        public override void OnDestroy()
        {
            // After destruction the callback maps and the database list are null, so later Add or
            // Remove calls on this instance would throw.
            this._onBodyJointUpdateDelegateMap = null;
            this._onBodyTrackingStateChangeDelegateList = null;
            this._onDiscreteGestureDetectedMap = null;
            this._visualGestureBuilderDatabaseNameList = null;
            // Destroy is given the Body component, so the component is removed but its GameObject
            // is not destroyed by this line.
            if (this._bodyMap != null) { foreach (var pair in this._bodyMap) { if (null != pair.Value) { GameObject.Destroy(pair.Value); } } }
            if (null != this._data) { this._data = null; }
            // The singleton slot is cleared before installed is reset, so BodyManager reports as
            // not installed only once no instance is held.
            GameObject.Destroy(SingletonMonoBehaviour<BodyManager>._instance);
            SingletonMonoBehaviour<BodyManager>._instance = null;
            _installed = false;
            // The manager's own GameObject is destroyed too. Any coroutines it started for
            // database loads stop with it.
            GameObject.Destroy(this.gameObject);
            base.OnDestroy();
        }
        #endregion ***** Unity event methods *****


        #region ***** Custom event methods *****
        /// <summary>
        /// 키넥트 본 검증.
        /// </summary>
        /// <returns>검증됐으면 true, 아니면 false.</returns>
        /// <param name="kinectBody">키넥트 본.</param>
        bool ValidateKinectBody(Windows.Kinect.Body kinectBody) { return false; }

        /// <summary>
        /// 본 생성.
        /// </summary>
        /// <returns>본.</returns>
        /// <param name="trackingId">트랙킹아이디.</param>
        /// <param name="kinectBody">키넥트 본.</param>
        /// <param name="index">색인.</param>
        Body CreateBody(ulong trackingId, Windows.Kinect.Body kinectBody, int index)
        {
            // A fresh GameObject holds each body. It is parented below under either the viewer for
            // this index or the manager.
            GameObject go = new GameObject();
            Body body = go.AddComponent<Body>();
            // A body is attached to a viewer only when one was registered for its index through
            // SetViewer. Otherwise it falls back to the manager's transform.
            if (this._viewerMap != null && this._viewerMap.ContainsKey(index) && this._viewerMap[index].HasComponent<ZennoVik.Assemblies.Core.Base>())
            {
                go.transform.parent = this._viewerMap[index].transform;
                // The body takes the viewer's sorting layer so it draws in the same layer as the
                // viewer it belongs to.
                body.sortingLayerName = this._viewerMap[index].GetComponent<ZennoVik.Assemblies.Core.Base>().sortingLayerName;
                (this._viewerMap[index].GetComponent<ZennoVik.Assemblies.Core.Base>() as IBodyViewer).SetBody(body);
            }
            else { go.transform.parent = this.gameObject.transform; }
            // Assigning transform.parent keeps the world scale, which can change localScale.
            // Resetting it to one makes the body take the parent's scale.
            go.transform.localScale = Vector3.one;
            body.trackingId = trackingId;
            body.index = index;
            body.kinectBody = kinectBody;
            // The body gets the manager's joint callback dictionary by reference, not a copy.
            // Callbacks added to the manager later for an existing joint type are therefore seen
            // by this body too.
            body.onBodyJointUpdateDelegateMap = this._onBodyJointUpdateDelegateMap;
            // Every database registered so far is loaded for the new body as a coroutine on the
            // manager.
            foreach (var databaseName in this._visualGestureBuilderDatabaseNameList) { this.StartCoroutine(body.vgb.LoadDatabase(databaseName)); }
            // Each gesture list is created on the body only when missing, and then filled with the
            // same settings instances the manager holds. The remove methods rely on that to find
            // them by reference.
            foreach (var pair in this._onDiscreteGestureDetectedMap) { foreach (var x in pair.Value) { if (false == body.vgb.onDiscreteGestureDetectedMap.ContainsKey(pair.Key)) { body.vgb.onDiscreteGestureDetectedMap[pair.Key] = new System.Collections.Generic.List<VisualGestureBuilder.OnDiscreteGestureDetected>(); } body.vgb.onDiscreteGestureDetectedMap[pair.Key].Add(x); } }
            foreach (var pair in this._onContinuousGestureProgressMap) { foreach (var x in pair.Value) { if (false == body.vgb.onContinuousGestureProgressMap.ContainsKey(pair.Key)) { body.vgb.onContinuousGestureProgressMap[pair.Key] = new System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureProgress>(); } body.vgb.onContinuousGestureProgressMap[pair.Key].Add(x); } }
            foreach (var pair in this._onContinuousGestureCompleteMap) { foreach (var x in pair.Value) { if (false == body.vgb.onContinuousGestureCompleteMap.ContainsKey(pair.Key)) { body.vgb.onContinuousGestureCompleteMap[pair.Key] = new System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureComplete>(); } body.vgb.onContinuousGestureCompleteMap[pair.Key].Add(x); } }
            // The caller decides where the body is stored. Nothing here adds it to the body map.
            return body;
        }
        #endregion ***** Custom event methods *****


        #region ***** Private features *****
        /// <summary>
        /// 설치 여부.
        /// </summary>
        private static bool _installed = false;

        /// <summary>
        /// 디버그 가이드 표시 여부.
        /// </summary>
        private bool _displayDebugGuide;

        /// <summary>
        /// 좌우 반전 여부.
        /// </summary>
        private bool _isMirror;

        /// <summary>
        /// 리더.
        /// </summary>
        private Windows.Kinect.BodyFrameReader _reader;

        /// <summary>
        /// 최소 한계값.
        /// </summary>
        private UnityEngine.Vector3 _thresholdMin = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);

        /// <summary>
        /// 최대 한계값.
        /// </summary>
        private UnityEngine.Vector3 _thresholdMax = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        /// <summary>
        /// 본 맵.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, Body> _bodyMap = new System.Collections.Generic.Dictionary<int, Body>();

        /// <summary>
        /// 바닥 클립 평면.
        /// </summary>
        private System.Nullable<global::Windows.Kinect.Vector4> _floorClipPlane;

        /// <summary>
        /// 바닥 보정.
        /// </summary>
        private Quaternion _floorComplement = new Quaternion();

        /// <summary>
        /// 데이터.
        /// </summary>
        private Windows.Kinect.Body[] _data;

        /// <summary>
        /// 뷰어 맵.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, UnityEngine.GameObject> _viewerMap = new System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>();

        /// <summary>
        /// Visual Gesture Builder 이산 제스처 감지 대리자 맵.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VisualGestureBuilder.OnDiscreteGestureDetected>> _onDiscreteGestureDetectedMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VisualGestureBuilder.OnDiscreteGestureDetected>>();

        /// <summary>
        /// Visual Gesture Builder 연속 제스처 진행 대리자 맵.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureProgress>> _onContinuousGestureProgressMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureProgress>>();

        /// <summary>
        /// Visual Gesture Builder 연속 제스처 완료 대리자 맵.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureComplete>> _onContinuousGestureCompleteMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VisualGestureBuilder.OnContinuousGestureComplete>>();

        /// <summary>
        /// 본 관절 업데이트 대리자 맵.
        /// </summary>
        private System.Collections.Generic.Dictionary<global::Windows.Kinect.JointType, System.Collections.Generic.List<BodyJoint.OnBodyJointUpdateDelegate>> _onBodyJointUpdateDelegateMap = new System.Collections.Generic.Dictionary<Windows.Kinect.JointType, System.Collections.Generic.List<BodyJoint.OnBodyJointUpdateDelegate>>();

        /// <summary>
        /// 본이 트래킹할 때 실행될 콜백 대리자 목록.
        /// </summary>
        private System.Collections.Generic.List<OnBodyTrackingStateChangeDelegate> _onBodyTrackingStateChangeDelegateList = new System.Collections.Generic.List<OnBodyTrackingStateChangeDelegate>();

        /// <summary>
        /// Visual Gesture Builder 데이터베이스 이름 목록.
        /// </summary>
        /// <value>Visual Gesture Builder 데이터베이스 이름 목록.</value>
        private System.Collections.Generic.List<string> _visualGestureBuilderDatabaseNameList = new System.Collections.Generic.List<string>();
        #endregion ***** Private features *****
    }
}
