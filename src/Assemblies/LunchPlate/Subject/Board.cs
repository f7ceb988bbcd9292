/*
 * Subject screen board sprite that bounces up to full scale, then runs a sequence scaling it
 * between 1 and 0.95.
 */
namespace Assemblies.LunchPlate.Subject
{
    using ZennoVik.Tweens;
    using ZennoVik.Assemblies.Core;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections;

    public class Board : Image, IAssemblySprite
    {
        /// <summary>
        /// Starts at -1, and nothing in this class assigns it.
        /// </summary>
        public int index = -1;

        public Board() : base()
        {
        }

        override public void Prepare()
        {
            base.Prepare();

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate ()
            {
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            // The bounce tween and the "init" sequence both start here, and the sequence's first
            // step also targets full scale.
            ScaleTo(Vector3.one, 0.5f, EaseType.easeOutBounce, LoopType.none);
            sequence.InitOrLoad("init", true)
                .ScaleToWithWait(this, Vector3.one, 0.5f, EaseType.linear, LoopType.none)
                .ScaleToWithWait(this, new Vector3(0.95f, 0.95f, 0.95f), 0.5f, EaseType.linear, LoopType.none)
                .Run();
        }

        /// <summary>
        /// Builds the same 1-to-0.95 scale pair under the sequence name "anim".
        /// </summary>
        private void StartAnimation()
        {
            sequence.InitOrLoad("anim", true)
                .ScaleToWithWait(this, Vector3.one, 0.5f, EaseType.linear, LoopType.none)
                .ScaleToWithWait(this, new Vector3(0.95f, 0.95f, 0.95f), 0.5f, EaseType.linear, LoopType.none)
                .Run();
        }
    }
}
