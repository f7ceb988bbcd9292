using System;
using System.Collections;
using UniRx;
using UnityEngine;

using ZennoVik.Assemblies.Core;
using UnityEngine.UI;
using Image = ZennoVik.Assemblies.Core.Image;

namespace ZennoVik.Behaviours
{
    /// <summary>
    /// Imageオブジェクトにゲージ機能を追加する
    /// </summary>
    public class Gauge : Base<Gauge>
    {
        /// <summary>
        /// The fill always advances in 60 equal steps of 1/60 each.
        /// </summary>
        private const double INTERVAL_AMOUNT = 60d;
        
        private Image _image;
        private IDisposable _progressSequence;
        
        /// <summary>
        /// デフォルト値は 0f
        /// </summary>
        private ReactiveProperty<float> _rpProgress = new ReactiveProperty<float>(0f);

        /// <summary>
        /// Resume時に再利用するため、最後に指定されたTimeSpanを記録する
        /// </summary>
        private TimeSpan _lastSpecifiedTimeSpan = default(TimeSpan);

        public Image image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                }
            }
        }
        
        /// <summary>
        /// 指定したImageにゲージ機能を追加する
        /// </summary>
        public static Gauge AddComponentTo(Image assembly)
        {
            if (! (assembly is IAssemblySprite))
            {
                throw new ZennoVikException("`assembly` does not implements IAssemblySprite.");
            }
            
            var component = GameObjectExtension.AddComponentOnce<Gauge>(assembly.gameObject);
            component.assembly = assembly;
            component.image = assembly;
            
            return component;
        }

        public override IEnumerator Start()
        {
            // Waits until the sprite exists before switching it to Filled and binding fillAmount
            // to the progress value.
            while (null == image || null == image.uiSprite)
            {
                yield return null;
            }

            image.uiSprite.type = UnityEngine.UI.Image.Type.Filled;
            _rpProgress.Subscribe(x =>
            {
                image.uiSprite.fillAmount = x;
            });
            
            yield return StartCoroutine(base.Start());
        }

        public IObservable<UnityEngine.UI.Image> ApplyFillSettingAsObservable()
        {
            return OnReadyAsObservable().Select<Unit, UnityEngine.UI.Image>(x => image.uiSprite).AsObservable();
        }
        
        /// <summary>
        /// ゲージ進行終了時に発行
        /// </summary>
        public IObservable<Unit> OnCompleteAsObservable()
        {
            // Emits on every value at or above 1, not just the first one; values are not clamped,
            // so progress can go past 1.
            return _rpProgress.Where(x => 1f <= x).Select(_ => Unit.Default).AsObservable();
        }

        public void Progress()
        {
            Progress(0.01f);
        }
        
        public void Progress(float amount)
        {
            _rpProgress.Value += amount;
        }
        
        /// <summary>
        /// 0 - 1fの進捗を指定した時間で行う
        /// この時timeSpanは記録される
        /// </summary>
        public void Progress(TimeSpan timeSpan)
        {
            _lastSpecifiedTimeSpan = timeSpan;
            // Example: a 3 s span gives a tick every 50 ms, each adding 1/60. Calling this again
            // disposes the earlier subscription before starting a new one.
            Pause();
            _progressSequence = Observable.Interval(TimeSpan.FromMilliseconds(timeSpan.TotalMilliseconds / INTERVAL_AMOUNT))
                .TakeUntil(OnCompleteAsObservable())
                .Subscribe(x => Progress(1f / (float)INTERVAL_AMOUNT));
        }

        /// <summary>
        /// Gaugeの進捗を再開させる
        /// 再開は最後に指定されたTimeSpanと残りの進捗から間隔を求める
        /// </summary>
        public void Resume()
        {
            // Without an earlier Progress(TimeSpan) call there is no duration to resume with, so
            // nothing happens.
            if (default(TimeSpan) == _lastSpecifiedTimeSpan)
            {
                return;
            }
            
            // The remaining share of the time is spread over another 60 ticks, each adding a 60th
            // of the remaining progress. Example: with a 6 s span paused at 0.5, ticks come every
            // 50 ms, each adding 0.5/60, and the gauge completes after another 3 s.
            Pause();
            var remaining = 1f - _rpProgress.Value;
            _progressSequence = Observable.Interval(TimeSpan.FromMilliseconds(_lastSpecifiedTimeSpan.TotalMilliseconds * remaining / INTERVAL_AMOUNT))
                .TakeUntil(OnCompleteAsObservable())
                .Subscribe(x => Progress(remaining / (float)INTERVAL_AMOUNT));
        }
        
        /// <summary>
        /// 0 - 1fの進捗を中断する
        /// </summary>
        public void Pause()
        {
            if (null != _progressSequence)
            {
                _progressSequence.Dispose();
            }
        }
        
        /// <summary>
        /// 0 - 1fの進捗を中止し0に戻す
        /// </summary>
        public void Stop()
        {
            if (null != _progressSequence)
            {
                _progressSequence.Dispose();
            }

            // Setting 0 calls the fillAmount subscriber, so the fill is reset on screen at once.
            _rpProgress.Value = 0f;
        }
    }
}
