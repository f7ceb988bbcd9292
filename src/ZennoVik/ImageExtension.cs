/*
 * Turns an Image's loading state into an observable: a coroutine checks hasCompleteLoadImage once
 * per frame, then emits the image once and completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using ZennoVik.Assemblies.Core;

namespace ZennoVik {
  public static class ImageExtension {
    /// <summary>
    /// 対象の画像が読み込み終わるまで待機する
    /// </summary>
    /// <returns>The complete load image as observable.</returns>
    /// <param name="self">Self.</param>
    public static IObservable<Image> OnCompleteLoadImageAsObservable(this Image self) {
      return Observable.FromCoroutine<Image>((observer) => WaitForCompleteLoadImage(self, observer)).AsObservable();
    }

    static System.Collections.IEnumerator WaitForCompleteLoadImage(Image image, System.IObserver<Image> observer) {
      // If the flag is already true, the image is emitted on the first step; if it never becomes
      // true, nothing is emitted.
      while (!image.hasCompleteLoadImage) {
        yield return null;
      }
      observer.OnNext(image);
      observer.OnCompleted();
    }
  }
}
