/*
 * Drives a SpriteStudio animation object on this GameObject, loaded through ResourceLoader.
 * Prepare queues steps that add a mesh filter, mesh renderer and draw manager view, then load the
 * prefab named by prefabName. Play activates that prefab's entry in animationMap, raises the
 * before-start event and starts playback on ssPartsRoot; at the end of the frame it destroys other
 * active entries. The SetColor and SetAlpha overloads all end in one method that starts a
 * coroutine per animation, walking child parts and rewriting their color-blend keyframes over that
 * animation's frames. Anime<T> adds a static per-type instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using ZennoVik.Libraries;

namespace ZennoVik.Assemblies.Core
{
    public class Anime : Rect
    {
        public delegate bool DidAnimationAfterFinishDelegate();
        public delegate bool DidAnimationBeforeStartDelegate();

        /// <summary>
        /// Values are cast directly to Library_SpriteStudio.KindColorOperation when keyframes are
        /// written, so each numeric value here must match the operation it should select.
        /// </summary>
        public enum ColorBlendMode
        {
            None = 0,
            Mix = 1,
            Add = 2,
            Sub = 3,
            Mutiply = 4,
        }

        /// <summary>
        /// Filter for parts by their first user data entry. Each factory sets one field and leaves
        /// the rest at defaults (null number, zero rectangle and coordinate, null text);
        /// CheckPartsNameOrUserData compares the part's entry kind by kind against the matching
        /// field.
        /// </summary>
        public class UserData
        {
            public int? number;
            public UnityEngine.Rect rectangle;
            public Vector2 coordinate;
            public string text;

            public static UserData Number(int number)
            {
                return new UserData
                {
                    number = number
                };
            }

            public static UserData Rectangle(UnityEngine.Rect rectangle)
            {
                return new UserData
                {
                    rectangle = rectangle
                };
            }

            public static UserData Coordinate(Vector2 coordinate)
            {
                return new UserData
                {
                    coordinate = coordinate
                };
            }

            public static UserData Text(string text)
            {
                return new UserData
                {
                    text = text
                };
            }
        }

        [SerializeField]
        private string _prefabName = string.Empty;

        [SerializeField]
        private string _animationName = string.Empty;

        /// <summary>
        /// Used by Play when no count is passed; IsFinished never reports finished while this is 0.
        /// </summary>
        [SerializeField]
        private int _playCount = 0;

        [SerializeField]
        private float _playSpeed = 1.0f;

        [SerializeField]
        private bool _autoPlayOnLoad = true;

        /// <summary>
        /// These are bool delegates; with several subscribers, invoking the event returns only the
        /// last subscriber's result.
        /// </summary>
        public event DidAnimationAfterFinishDelegate didAnimationAfterFinishDelegate;
        public event DidAnimationBeforeStartDelegate didAnimationBeforeStartDelegate;

        /// <summary>
        /// Keyed by prefab name: Activate turns on the entry for prefabName and DisableOtherAnime
        /// destroys other active entries.
        /// </summary>
        private Dictionary<string, GameObject> _animationMap = new Dictionary<string, GameObject>();

        private Script_SpriteStudio_PartsRoot _ssPartsRoot;
        private Script_SpriteStudio_DrawManagerView _ssDrawManagerView;

        public string prefabName
        {
            get { return _prefabName; }
            set
            {
                if (_prefabName != value)
                {
                    _prefabName = value;
                }
            }
        }

        public string animationName
        {
            get { return _animationName; }
            set
            {
                if (_animationName != value)
                {
                    _animationName = value;
                }
            }
        }
        public int playCount
        {
            get { return _playCount; }
            set
            {
                if (_playCount != value)
                {
                    _playCount = value;
                }
            }
        }
        public float playSpeed
        {
            get { return _playSpeed; }
            set
            {
                if (_playSpeed != value)
                {
                    _playSpeed = value;
                }
            }
        }

        public bool autoPlayOnLoad
        {
            get { return _autoPlayOnLoad; }
            set
            {
                if (_autoPlayOnLoad != value)
                {
                    _autoPlayOnLoad = value;
                }
            }
        }

        public Script_SpriteStudio_PartsRoot ssPartsRoot
        {
            get { return _ssPartsRoot; }
            set
            {
                if (_ssPartsRoot != value)
                {
                    _ssPartsRoot = value;
                }
            }
        }

        public Script_SpriteStudio_DrawManagerView ssDrawManagerView
        {
            get { return _ssDrawManagerView; }
            set
            {
                if (_ssDrawManagerView != value)
                {
                    _ssDrawManagerView = value;
                }
            }
        }

        public Dictionary<string, GameObject> animationMap
        {
            get { return _animationMap; }
            set
            {
                if (_animationMap != value)
                {
                    _animationMap = value;
                }
            }
        }

        /// <summary>
        /// Steps are appended after whatever base.Prepare registers and keep this order: the
        /// components are added first, the second step returns false while _ssDrawManagerView is
        /// still null, and the prefab loads last, only when both prefabName and animationName are
        /// non-empty.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(
                delegate
                {
                    gameObject.AddComponent<MeshFilter>();
                    gameObject.AddComponent<MeshRenderer>();
                    this._ssDrawManagerView = gameObject.AddComponent<Script_SpriteStudio_DrawManagerView>();

                    return true;
                }
            );

            this.onPrepareDelegateList.Add(
                delegate
                {
                    if (null == this._ssDrawManagerView)
                    {
                        return false;
                    }
                    return true;
                }
            );

            this.onPrepareDelegateList.Add(
                delegate
                {
                    if (!string.IsNullOrEmpty(prefabName) && !string.IsNullOrEmpty(animationName))
                    {
                        this.LoadAnime();
                    }
                    return true;
                }
            );
        }

        public void LoadAnime()
        {
			this.LoadAnime(this.prefabName);
        }

        public void LoadAnime(string prefabName)
        {
			this.LoadAnime(prefabName, this.animationName);
        }

        /// <summary>
        /// Empty arguments keep the stored values: LoadAnime("", "walk") only sets animationName
        /// and loads nothing. A non-empty prefab name first releases the reference counted for the
        /// current resourceInformation, then asks ResourceLoader to load the new prefab onto this
        /// GameObject.
        /// </summary>
        public void LoadAnime(string prefabName, string animationName)
        {
			if (!string.IsNullOrEmpty(animationName))
            {
				this.animationName = animationName;
            }

			if (!string.IsNullOrEmpty(prefabName))
            {
                this.prefabName = prefabName;
                
                if (null != resourceInformation)
                {
					ResourceLoader.instance.DecrementReferenceCounter(resourceInformation);
                }

                ResourceLoader.instance.LoadAnime(gameObject, prefabName);
            }
        }

        public void Activate()
        {
			this.Activate(this.animationName);
        }

        /// <summary>
        /// An empty name falls back to the stored animationName. The map lookup uses prefabName,
        /// not the animation name, so animationMap must already hold that key or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public void Activate(string animationName)
        {
            if (null == this.ssPartsRoot)
            {
                Debug.LogError("Animation container does not found.");
                return;
            }

			if (string.IsNullOrEmpty(animationName))
            {
				animationName = this.animationName;
            }

			this.animationName = animationName;

            this.animationMap[prefabName].SetActive(true);
        }

        public void Play()
        {
			this.Play(null, null);
        }

        public void Play(string animeName)
        {
			this.Play(animeName, null);
        }

		public void Play(int playCount)
        {
			this.Play(null, playCount);
        }

		/// <summary>
		/// Activate only logs when ssPartsRoot is null, so the check is repeated before playback. A
		/// null count takes the playCount field: Play(3) keeps the stored animation name and passes
		/// 3 as the count. The animation index comes from the name Activate has just stored.
		/// </summary>
		public void Play(string animeName, int? playCount)
        {
			this.Activate(animeName);

            if (null == this.ssPartsRoot)
            {
                return;
            }

            if (null == playCount)
            {
                playCount = this.playCount;
            }

            this.OnAnimationBeforeStart(gameObject);
            ssPartsRoot.AnimationPlay(
                ssPartsRoot.AnimationGetIndexNo(this.animationName),
                (int)playCount,
                -1,
                this.playSpeed,
                Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
                string.Empty,
                int.MinValue,
                string.Empty,
                int.MaxValue
            );

            // Destruction of the other entries is deferred by the coroutine to the end of the
            // frame, after playback has started.
            StartCoroutine(this.DisableOtherAnime());
        }

        public void Stop()
        {
            if (null == ssPartsRoot)
            {
                Debug.LogWarning("Animation has not been played.");
                return;
            }

            ssPartsRoot.AnimationStop();
        }

        public void Pause()
        {
            if (null == ssPartsRoot)
            {
                Debug.LogWarning("Animation has not been played.");
                return;
            }

            ssPartsRoot.AnimationPause(true);
        }

        public void Resume()
        {
            if (null == ssPartsRoot)
            {
                Debug.LogWarning("Animation has not been played.");
                return;
            }

            ssPartsRoot.AnimationPause(false);
        }

        public bool OnAnimationAfterFinish(GameObject go)
        {
            bool result = true;
            if (null != this.didAnimationAfterFinishDelegate)
            {
                result = this.didAnimationAfterFinishDelegate();
            }
            return result;
        }

        /// <summary>
        /// Returns true when no handler is attached, otherwise the handler's result; Play calls
        /// this just before AnimationPlay.
        /// </summary>
        public bool OnAnimationBeforeStart(GameObject go)
        {
            bool result = true;
            if (null != this.didAnimationBeforeStartDelegate)
            {
                result = this.didAnimationBeforeStartDelegate();
            }
            return result;
        }

        /// <summary>
        /// Destroyed GameObjects stay in animationMap as keys, and Unity's null comparison makes
        /// later passes skip them. An entry survives if it is inactive, is keyed by the current
        /// prefabName, or its GameObject name equals animationName.
        /// </summary>
        private IEnumerator DisableOtherAnime()
        {
            yield return new WaitForEndOfFrame();

            foreach (var entry in this.animationMap)
            {
                if (null != entry.Value
                    && entry.Value.activeSelf
                    && entry.Key != prefabName
                    && entry.Value.name != this.animationName
                   )
                {
                    Destroy(entry.Value);
                }
            }
        }

        public bool IsPlaying()
        {
            if (null == ssPartsRoot)
            {
                Debug.LogWarning("Animation has not been played.");
                return false;
            }

            return ssPartsRoot.AnimationCheckPlay();
        }

        /// <summary>
        /// Returns true only when playCount is non-zero, PlayTimes is 0 and the current frame
        /// equals the end frame. For example, playCount 1, PlayTimes 0, FrameNoNow 59 and
        /// FrameNoEnd 59 give true, while FrameNoNow 58 gives false.
        /// </summary>
        public bool IsFinished()
        {
            if (null == ssPartsRoot)
            {
                Debug.LogWarning("Animation has not been played.");
                return false;
            }

            if (0 == playCount || 0 != ssPartsRoot.PlayTimes)
            {
                return false;
            }
            return ssPartsRoot.FrameNoEnd == ssPartsRoot.FrameNoNow;
        }

        /// <summary>
        /// A Renderer, such as the MeshRenderer added in Prepare, may not exist yet, so this polls
        /// once per frame before copying the sorting layer and order, then runs the base coroutine
        /// to completion.
        /// </summary>
        protected override IEnumerator ApplySortingCoroutine()
        {
            while (null == gameObject.GetComponent<Renderer>())
            {
                yield return null;
            }

            gameObject.GetComponent<Renderer>().sortingLayerName = this.sortingLayerName;
            gameObject.GetComponent<Renderer>().sortingOrder = this.sortingOrder;

            yield return StartCoroutine(base.ApplySortingCoroutine());
        }

        /// <summary>
        /// The SetColor overloads fill in defaults and funnel into the five-argument version: empty
        /// animeName means every animation, empty partsName with null userData means every part,
        /// and the blend mode defaults to Mutiply. SetColor(Color.red) passes through the
        /// (partsName, color) and (animeName, partsName, color) forms to SetColor("", "", null,
        /// red, Mutiply).
        /// </summary>
        public void SetColor(Color color)
        {
            this.SetColor(
                string.Empty,
                color
            );
        }

        public void SetColor(Color color, ColorBlendMode colorBlendMode)
        {
            this.SetColor(
                string.Empty,
                color,
                colorBlendMode
            );
        }

        public void SetColor(string partsName, Color color)
        {
            this.SetColor(
                string.Empty,
                partsName,
                color
            );
        }

        public void SetColor(UserData userData, Color color)
        {
            this.SetColor(
                string.Empty,
                userData,
                color
            );
        }

        public void SetColor(string partsName, Color color, ColorBlendMode colorBlendMode)
        {
            this.SetColor(
                string.Empty,
                partsName,
                color,
                colorBlendMode
            );
        }

        public void SetColor(UserData userData, Color color, ColorBlendMode colorBlendMode)
        {
            this.SetColor(
                string.Empty,
                userData,
                color,
                colorBlendMode
            );
        }

        public void SetColor(string animeName, string partsName, Color color)
        {
            this.SetColor (
                animeName,
                partsName,
                color,
                ColorBlendMode.Mutiply
            );
        }

        public void SetColor(string animeName, UserData userData, Color color)
        {
            this.SetColor (
                animeName,
                userData,
                color,
                ColorBlendMode.Mutiply
            );
        }

        public void SetColor(
            string animeName, string partsName, Color color, ColorBlendMode colorBlendMode
        )
        {
            this.SetColor(
                animeName,
                partsName,
                null,
                color,
                colorBlendMode
            );
        }

        /// <summary>
        /// UserData forms pass an empty part name and part-name forms pass null userData, so these
        /// overloads activate only one filter at a time.
        /// </summary>
        public void SetColor(
            string animeName, UserData userData, Color color, ColorBlendMode colorBlendMode
        )
        {
            this.SetColor(
                animeName,
                string.Empty,
                userData,
                color,
                colorBlendMode
            );
        }

        /// <summary>
        /// With an empty animeName, one coroutine starts per entry in ListInformationAnimation,
        /// each over that entry's FrameStart..FrameEnd. Otherwise the name is resolved with
        /// AnimationGetIndexNo and only that animation's range is used. Each coroutine runs
        /// synchronously until its first wait, so parts whose data is already present are recolored
        /// before this returns, and the rest are recolored later.
        /// </summary>
        public void SetColor(
            string animeName,
            string partsName,
            UserData userData,
            Color color,
            ColorBlendMode colorBlendMode
        )
        {
            int frameStart = 0;
            int frameEnd = 0;

            if (string.IsNullOrEmpty(animeName))
            {
                foreach (Library_SpriteStudio.AnimationInformationPlay animationInformation
                        in ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation
                 )
                {
                    frameStart = animationInformation.FrameStart;
                    frameEnd = animationInformation.FrameEnd;

                    StartCoroutine(
                        SetColorAllFrameAllChildren(
                            partsName,
                            userData,
                            color,
                            colorBlendMode,
                            frameStart,
                            frameEnd
                        )
                    );
                }
            }
            else
            {
                int animationIndex = ssPartsRoot.AnimationGetIndexNo(animeName);
                frameStart = ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation[animationIndex].FrameStart;
                frameEnd = ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation[animationIndex].FrameEnd;

                StartCoroutine(
                    SetColorAllFrameAllChildren(
                        partsName,
                        userData,
                        color,
                        colorBlendMode,
                        frameStart,
                        frameEnd
                    )
                );
            }
        }

        /// <summary>
        /// Triangle2 parts are handled before Triangle4 parts, and GetComponentsInChildren without
        /// includeInactive skips parts on inactive objects. For each part, the coroutine waits one
        /// frame at a time until its SpriteStudioData is assigned, then applies the color if the
        /// part passes the name or user-data filter.
        /// </summary>
        private IEnumerator SetColorAllFrameAllChildren(
            string partsName,
            UserData userData,
            Color color,
            ColorBlendMode colorBlendMode,
            int frameStart,
            int frameEnd
        )
        {
            foreach (Script_SpriteStudio_Triangle2 parts
                    in ssPartsRoot.gameObject.GetComponentsInChildren<Script_SpriteStudio_Triangle2>()
                    )
            {
                // A part whose data never arrives keeps this coroutine waiting and holds back
                // every later part in the walk.
                while (null == parts.SpriteStudioData)
                {
                    yield return null;
                }

                if (this.CheckPartsNameOrUserData(partsName, userData, parts.name, parts.SpriteStudioData.ArrayDataBodyUser))
                {
                    this.SetColorAllFrame(
                        parts.SpriteStudioData,
                        color,
                        colorBlendMode,
                        frameStart,
                        frameEnd
                    );
                }
            }

            foreach (Script_SpriteStudio_Triangle4 parts
                    in ssPartsRoot.gameObject.GetComponentsInChildren<Script_SpriteStudio_Triangle4>()
                    )
            {
                while (null == parts.SpriteStudioData)
                {
                    yield return null;
                }

                if (this.CheckPartsNameOrUserData(partsName, userData, parts.name, parts.SpriteStudioData.ArrayDataBodyUser))
                {
                    this.SetColorAllFrame(
                        parts.SpriteStudioData,
                        color,
                        colorBlendMode,
                        frameStart,
                        frameEnd
                    );
                }
            }
        }

        /// <summary>
        /// A track shorter than frameEnd + 1 slots is lengthened to that size, keeping its entries,
        /// and empty slots in frameStart..frameEnd are filled, so with range 10..20 on an empty
        /// track slots 0..9 stay empty.
        /// </summary>
        private static void PrepareColorBlendTrack(
            Library_SpriteStudio.AnimationData data,
            int frameStart,
            int frameEnd
        )
        {
            // The track array must already exist, because its Length is read before any resize.
            if (data.DataPlain.AnimationDataColorBlend.Length <= frameEnd)
            {
                System.Array.Resize(ref data.DataPlain.AnimationDataColorBlend, frameEnd + 1);
            }
            for (int frameIndex = frameStart; frameIndex <= frameEnd; frameIndex++)
            {
                if (null == data.DataPlain.AnimationDataColorBlend[frameIndex])
                {
                    data.DataPlain.AnimationDataColorBlend[frameIndex] = new Library_SpriteStudio.KeyFrame.ValueColor();
                }
            }
        }

        /// <summary>
        /// Every frame in the range gets the same operation, the OVERALL bound and the same color.
        /// Vertex slots 0 through 4 receive the color and its alpha as the pixel alpha rate, so
        /// VertexColor and RatePixelAlpha must each hold at least five entries. Earlier values for
        /// those frames are overwritten.
        /// </summary>
        private void SetColorAllFrame(
            Library_SpriteStudio.AnimationData data,
            Color color,
            ColorBlendMode colorBlendMode,
            int frameStart,
            int frameEnd
        )
        {
            PrepareColorBlendTrack(data, frameStart, frameEnd);

            for (int frameIndex = frameStart; frameIndex <= frameEnd; frameIndex++)
            {
                data.DataPlain.AnimationDataColorBlend[frameIndex].Operation = (Library_SpriteStudio.KindColorOperation)colorBlendMode;

                data.DataPlain.AnimationDataColorBlend[frameIndex].Bound = Library_SpriteStudio.KindColorBound.OVERALL;
                for (int vertexIndex = 0;
                     vertexIndex < 5;
                     vertexIndex++)
                {
                    data.DataPlain.AnimationDataColorBlend[frameIndex].VertexColor[vertexIndex] = color;
                    data.DataPlain.AnimationDataColorBlend[frameIndex].RatePixelAlpha[vertexIndex] = color.a;
                }
            }
        }

        /// <summary>
        /// The SetAlpha overloads default the same way as SetColor, ending in the five-argument
        /// SetAlpha with Mutiply unless a mode is given.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            this.SetAlpha(string.Empty, alpha);
        }

        public void SetAlpha(float alpha, ColorBlendMode colorBlendMode)
        {
            this.SetAlpha(string.Empty, alpha, colorBlendMode);
        }

        public void SetAlpha(string partsName, float alpha)
        {
            this.SetAlpha(string.Empty, partsName, alpha);
        }

        public void SetAlpha(UserData userData, float alpha)
        {
            this.SetAlpha(string.Empty, userData, alpha);
        }

        public void SetAlpha(string partsName, float alpha, ColorBlendMode colorBlendMode)
        {
            this.SetAlpha(string.Empty, partsName, alpha, colorBlendMode);
        }

        public void SetAlpha(UserData userData, float alpha, ColorBlendMode colorBlendMode)
        {
            this.SetAlpha(string.Empty, userData, alpha, colorBlendMode);
        }

        public void SetAlpha(string animeName, string partsName, float alpha)
        {
            this.SetAlpha(
                animeName,
                partsName,
                alpha,
                ColorBlendMode.Mutiply
            );
        }

        public void SetAlpha(string animeName, UserData userData, float alpha)
        {
            this.SetAlpha(
                animeName,
                userData,
                alpha,
                ColorBlendMode.Mutiply
            );
        }

        public void SetAlpha(
            string animeName, string partsName, float alpha, ColorBlendMode colorBlendMode
        )
        {
            this.SetAlpha(
                animeName,
                partsName,
                null,
                alpha,
                colorBlendMode
            );
        }

        public void SetAlpha(
            string animeName, UserData userData, float alpha, ColorBlendMode colorBlendMode
        )
        {
            this.SetAlpha(
                animeName,
                string.Empty,
                userData,
                alpha,
                colorBlendMode
            );
        }

        /// <summary>
        /// Frame ranges are chosen exactly as in SetColor: one coroutine per animation when
        /// animeName is empty, otherwise only the named animation's range.
        /// </summary>
        public void SetAlpha(
            string animeName,
            string partsName,
            UserData userData,
            float alpha,
            ColorBlendMode colorBlendMode
        )
        {
            int frameStart = 0;
            int frameEnd = 0;

            if (string.IsNullOrEmpty(animeName))
            {
                foreach (Library_SpriteStudio.AnimationInformationPlay animationInformation
                        in ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation
                        )
                {
                    frameStart = animationInformation.FrameStart;
                    frameEnd = animationInformation.FrameEnd;

                    StartCoroutine(
                        SetAlphaAllFrameAllChildren(
                            partsName,
                            userData,
                            alpha,
                            colorBlendMode,
                            frameStart,
                            frameEnd
                        )
                    );
                }
            }
            else
            {
                int animationIndex = ssPartsRoot.AnimationGetIndexNo(animeName);
                frameStart = ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation[animationIndex].FrameStart;
                frameEnd = ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation[animationIndex].FrameEnd;

                StartCoroutine(
                    SetAlphaAllFrameAllChildren(
                        partsName,
                        userData,
                        alpha,
                        colorBlendMode,
                        frameStart,
                        frameEnd
                    )
                );
            }
        }

        /// <summary>
        /// Same walk as SetColorAllFrameAllChildren: active Triangle2 then Triangle4 children,
        /// waiting per part for its data before filtering.
        /// </summary>
        private IEnumerator SetAlphaAllFrameAllChildren(
            string partsName,
            UserData userData,
            float alpha,
            ColorBlendMode colorBlendMode,
            int frameStart,
            int frameEnd
        )
        {
            foreach (Script_SpriteStudio_Triangle2 parts in
                    ssPartsRoot.gameObject.GetComponentsInChildren<Script_SpriteStudio_Triangle2>())
            {
                while (null == parts.SpriteStudioData)
                {
                    yield return null;
                }

                if (this.CheckPartsNameOrUserData(partsName, userData, parts.name, parts.SpriteStudioData.ArrayDataBodyUser))
                {
                    this.SetAlphaAllFrame(
                        parts.SpriteStudioData,
                        alpha,
                        colorBlendMode,
                        frameStart,
                        frameEnd
                    );
                }
            }

            foreach (Script_SpriteStudio_Triangle4 parts in
                    ssPartsRoot.gameObject.GetComponentsInChildren<Script_SpriteStudio_Triangle4>())
            {
                while (null == parts.SpriteStudioData)
                {
                    yield return null;
                }

                if (this.CheckPartsNameOrUserData(partsName, userData, parts.name, parts.SpriteStudioData.ArrayDataBodyUser))
                {
                    this.SetAlphaAllFrame(
                        parts.SpriteStudioData,
                        alpha,
                        colorBlendMode,
                        frameStart,
                        frameEnd
                    );
                }
            }
        }

        /// <summary>
        /// Unlike SetColorAllFrame, this leaves vertex colors alone and multiplies the existing
        /// pixel alpha rates, so calls compound: a rate of 0.8 becomes 0.4 after SetAlpha(0.5) and
        /// 0.2 after a second call. Operation and bound are still overwritten.
        /// </summary>
        private void SetAlphaAllFrame(
            Library_SpriteStudio.AnimationData data,
            float alpha,
            ColorBlendMode colorBlendMode,
            int frameStart,
            int frameEnd
        )
        {
            PrepareColorBlendTrack(data, frameStart, frameEnd);

            for (int frameIndex = frameStart; frameIndex <= frameEnd; frameIndex++)
            {
                data.DataPlain.AnimationDataColorBlend[frameIndex].Operation = (Library_SpriteStudio.KindColorOperation)colorBlendMode;

                data.DataPlain.AnimationDataColorBlend[frameIndex].Bound = Library_SpriteStudio.KindColorBound.OVERALL;
                for (int vertexIndex = 0;
                     vertexIndex < 5;
                     vertexIndex++)
                {
                    data.DataPlain.AnimationDataColorBlend[frameIndex]
                        .RatePixelAlpha[vertexIndex] *= alpha;
                }
            }
        }

        /// <summary>
        /// Returns true when there is no filter, or when the part name equals partsNameNeedle
        /// exactly. Otherwise only the part's first user data entry is checked, matching when its
        /// number, rectangle, coordinate or text equals the needle's field of that kind. A part
        /// with no user data never matches this way. For example, UserData.Number(3) matches a
        /// first entry holding the number 3, and a null needle number never equals an int.
        /// </summary>
        bool CheckPartsNameOrUserData(
            string partsNameNeedle,
            UserData userDataNeedle,
            string partsNameHaystack,
            Library_SpriteStudio.KeyFrame.ValueUser.Data[] userDataHaystack
        )
        {
            if (null == userDataNeedle && string.IsNullOrEmpty(partsNameNeedle))
            {
                return true;
            }

            if (!string.IsNullOrEmpty(partsNameNeedle)
                && partsNameNeedle == partsNameHaystack)
            {
                return true;
            }

            if (null != userDataNeedle
                && 0 < userDataHaystack.Length)
            {
                Library_SpriteStudio.KeyFrame.ValueUser.Data userData = userDataHaystack[0];

                if (userData.IsNumber
                    && userData.NumberInt == userDataNeedle.number)
                {
                    return true;
                }

                if (userData.IsRectangle
                    && userData.Rectangle == userDataNeedle.rectangle)
                {
                    return true;
                }

                if (userData.IsCoordinate
                    && userData.Coordinate == userDataNeedle.coordinate)
                {
                    return true;
                }

                if (userData.IsText
                    && userData.Text == userDataNeedle.text)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Cleanup runs only when ssPartsRoot is set and a ResourceLoader still exists. The
        /// prefab's reference count is released, the parts root's material table entries are set to
        /// null in place, and the component is destroyed and the field cleared.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            if (null != ssPartsRoot)
            {
                if (ResourceLoader.HasInstance())
                {
                    ResourceLoader.instance.DecrementReferenceCounter(resourceInformation);

                    for (int i = 0; i < ssPartsRoot.TableMaterial.Length; i++)
                    {
                        ssPartsRoot.TableMaterial[i] = null;
                    }

                    Destroy(ssPartsRoot);
                    ssPartsRoot = null;
                }
            }
        }
    }

    /// <summary>
    /// Each closed type Anime&lt;T&gt; keeps its own static instance, set in Awake to this object
    /// cast to T, which is null when the object is not a T. The most recently awakened object wins,
    /// and OnDestroy clears the field only if it still points at this object, so destroying an
    /// older one leaves a newer one registered.
    /// </summary>
    public class Anime<T> : Anime where T : Anime<T> {

        private static T _instance;

        public static T instance
        {
            get { return Anime<T>._instance; }
        }

        public override void Awake()
        {
            base.Awake();
            Anime<T>._instance = this as T;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (ReferenceEquals(Anime<T>._instance, this))
            {
                Anime<T>._instance = null;
            }
        }
    }
}
