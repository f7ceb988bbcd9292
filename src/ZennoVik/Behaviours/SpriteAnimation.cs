/*
 * Cycles the sprite shown by the Image component on the same assembly through an ordered list of
 * sprite names. The list comes either from the caller or, when a prefix is set, from the
 * sprite-sheet metadata keys that start with that prefix. FixedUpdate accumulates time and calls
 * LoadNextImage once per frame interval. LoadNextImage advances and wraps currentIndex, then
 * writes the name to image.imageName. The AddComponentTo factories must set assembly before
 * anything touches image, because the image lookup goes through it.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Assemblies.Components;
using UIRect = ZennoVik.Assemblies.Core.Rect;
using UIImage = ZennoVik.Assemblies.Core.Image;

namespace ZennoVik.Behaviours
{

    //
    // コンポーネントアタッチ型 <-vs- 別途インスタンス型 ((できればここに)書いてほしい)
    //
    // このコンポーネントは、アタッチしている Image コンポーネントを取得してどうこうする
    // のが目的なので、別途インスタンス型にした方がいろいろと実装の見通しがいいので若干
    // MVC Controller 風味だが、このくらいは許して欲しい。
    //

    public class SpriteAnimation : Base<SpriteAnimation>
    {
        //
        // const
        //
        const int DEFAULT_FPS = 2;

        ///
        /// imageNameList
        ///
        private List<string> imageNameList = new List<string>();

        /// <summary>
        /// Setting the prefix through the property rebuilds the list at once. If the image or its
        /// metadata is not reachable yet, the rebuild is skipped, and FixedUpdate retries it while
        /// the list stays empty.
        /// </summary>
        private string _imageNamePrefix;
        public string imageNamePrefix
        {
            get
            {
                return _imageNamePrefix;
            }
            set
            {
                _imageNamePrefix = value;
                BuildImageList();
            }
        }

        /// <summary>
        /// Serialized so the flag can be set in the inspector; the public property only wraps it.
        /// </summary>
        [UnityEngine.SerializeField]
        private bool _loop;
        public bool loop
        {
            get
            {
                return _loop;
            }
            set
            {
                _loop = value;
            }
        }

        ///
        /// fps
        ///
        public int framePerSecond = DEFAULT_FPS;

        ///
        /// private member
        ///
        bool paused = false;
        int currentIndex = 0;
        float deltaTime = 0;
        /// <summary>
        /// Seconds each frame stays up: 0.5 at 2 fps, 0.1 at 10 fps. A framePerSecond of zero
        /// yields positive infinity, so the frame never advances.
        /// </summary>
        float durationPerItem
        {
            get
            {
                return (1.0f / framePerSecond);
            }
        }
        /// <summary>
        /// Cached on first access from the assembly's components, so the assembly must already be
        /// set.
        /// </summary>
        private UIImage _image;
        private UIImage image
        {
            get
            {
                if (null == _image)
                {
                    _image = this.assembly.GetComponent<UIImage>();
                }
                return _image;
            }
        }

        // inner-class の機制
        static public SpriteAnimation AddComponentTo(
            Assemblies.Core.Base assembly,
            string[] imageNameList,
            int framePerSecond = DEFAULT_FPS,
            bool loop = true,
            bool autoStart = true
        )
        {
            // The array is copied into a fresh list, so later changes to the caller's array do not
            // reach the animation.
            var _imageNameList = new List<string>();
            _imageNameList.AddRange(imageNameList);
            return SpriteAnimation.AddComponentTo(
                assembly,
                _imageNameList,
                framePerSecond,
                loop,
                autoStart
            );
        }

        static public SpriteAnimation AddComponentTo(
            Assemblies.Core.Base assembly,
            string imageNamePrefix,
            int framePerSecond = DEFAULT_FPS,
            bool loop = true,
            bool autoStart = true
        )
        {
            var component = assembly.gameObject.AddComponent<SpriteAnimation>();
            component.assembly = assembly;
            // Assembly is assigned before the prefix because the prefix setter calls
            // BuildImageList, which reaches the image through the assembly.
            component.imageNamePrefix = imageNamePrefix;
            component.framePerSecond = framePerSecond;
            component.loop = loop;
            // With autoStart false, the component stays paused until StartAnimation is called.
            component.paused = (!autoStart);
            return component;
        }
        static public SpriteAnimation AddComponentTo(
            Assemblies.Core.Base assembly,
            List<string> imageNameList,
            int framePerSecond = DEFAULT_FPS,
            bool loop = true,
            bool autoStart = true
        )
        {
            var component = assembly.gameObject.AddComponent<SpriteAnimation>();
            component.assembly = assembly;
            // The caller's list is kept by reference, so edits to it change the running animation.
            component.imageNameList = imageNameList;
            component.framePerSecond = framePerSecond;
            component.loop = loop;
            component.paused = (!autoStart);
            return component;
        }

        //
        // Public
        //
        public override System.Collections.IEnumerator Start()
        {
            // Without an Image there is nothing to animate, so the component removes itself.
            if (null == image)
            {
                UnityEngine.Object.Destroy(this);
            }
            // call super class's method
            yield return StartCoroutine(base.Start());
        }
        public void FixedUpdate()
        {
            if (!_isActive)
            {
                return;
            }
            // An empty list with a prefix means an earlier build found no image or metadata. The
            // build is retried on every step until it yields names.
            if (0 >= imageNameList.Count)
            {
                if (string.IsNullOrEmpty(imageNamePrefix))
                {
                    return;
                }
                else
                {
                    BuildImageList();
                    if (0 >= imageNameList.Count)
                    {
                        return;
                    }
                }
            }
            if (paused)
            {
                return;
            }
            // Without looping, playback halts once the last index is showing. With 4 names it
            // pauses when currentIndex reaches 3, before any wrap.
            if (!loop && currentIndex + 1 >= imageNameList.Count)
            {
                paused = true;
                return;
            }
            // Inside FixedUpdate, Unity reports the fixed timestep here, so with the default 0.02
            // s step at 2 fps about 25 steps pass per frame. Resetting to zero drops any overshoot
            // instead of carrying it over.
            deltaTime += UnityEngine.Time.deltaTime;
            if (deltaTime >= durationPerItem)
            {
                deltaTime = 0;
                LoadNextImage();
            }
        }
        public void StopAnimation()
        {
            paused = true;
        }
        public void StartAnimation()
        {
            paused = false;
        }
        /// <summary>
        /// Only the index is reset. The displayed sprite does not change until the next advance,
        /// which shows index 1.
        /// </summary>
        public void RewindAnimation()
        {
            currentIndex = 0;
        }
        public List<string> GetImageNameList()
        {
            return imageNameList;
        }
        /// <summary>
        /// Replaces the list by reference without resetting currentIndex or deltaTime. An index
        /// past the new end wraps to 0 on the next advance.
        /// </summary>
        public void SetImageNameList(List<string> imageNameList)
        {
            this.imageNameList = imageNameList;
        }
        public void SetImageNameList(string[] imageNames)
        {
            this.imageNameList = new List<string>(imageNames);
        }
        public void SetImageNamePrefix(string imageNamePrefix)
        {
            this.imageNamePrefix = imageNamePrefix;
        }

        //
        // Private
        //
        private void LoadNextImage()
        {
            // Advances before writing, so index 0 is shown only after a wrap, not at start.
            currentIndex++;
            if (currentIndex >= imageNameList.Count)
            {
                currentIndex = 0;
            }
            image.imageName = imageNameList[currentIndex];
        }
        private void BuildImageList()
        {
            // If any link to the metadata is missing, the method returns and the previous list,
            // index and timer stay as they were.
            if (null == image
                || null == image.ksSpriteSheet
                || null == image.ksSpriteSheet.goMetaData
                || null == image.ksSpriteSheet.goMetaData.GetComponent<SpriteSheetMetaData>()
            )
            {
                return;
            }
            currentIndex = 0;
            deltaTime = 0;
            imageNameList = new List<string>();
            foreach (var keyValuePair in image.ksSpriteSheet.goMetaData.GetComponent<SpriteSheetMetaData>().spriteMap)
            {
                // The prefix goes into a pattern anchored at the start of the key and is read as
                // regex syntax, so characters such as '.' match more than themselves.
                if (Regex.IsMatch(keyValuePair.Key, "^{0}".Sprintf(imageNamePrefix)))
                {
                    imageNameList.Add(keyValuePair.Key);
                }
            }
            // Ordinary string order, not numeric: "walk10" sorts before "walk2", so frames
            // numbered past 9 need zero padding to play in sequence.
            imageNameList.Sort();
        }
    }

}
