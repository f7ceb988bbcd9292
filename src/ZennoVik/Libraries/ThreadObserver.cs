/*
 * Polls background workers once per frame on a singleton component. Observe registers a worker
 * under its GetName() value. Update calls each worker's Update and then drops every worker that no
 * longer reports IsBusy.
 */
using System.Collections.Generic;
using ZennoVik.Utilities;

namespace ZennoVik.Libraries
{
    /// <summary>
    /// スレッド監視クラス
    /// </summary>
    public class ThreadObserver : SingletonMonoBehaviour<ThreadObserver>
    {
        private Dictionary<string, ZennoVik.Utilities.BackgroundWorker> _backgroundWorkerMap;

        /// <summary>
        /// バックグラウンドで動作するスレッド管理配列。
        /// </summary>
        public Dictionary<string, ZennoVik.Utilities.BackgroundWorker> backgroundWorkerMap
        {
            get
            {
                if (null == _backgroundWorkerMap)
                {
                    _backgroundWorkerMap = new Dictionary<string, ZennoVik.Utilities.BackgroundWorker>();
                }
                return _backgroundWorkerMap;
            }
            set
            {
                if (_backgroundWorkerMap != value)
                {
                    _backgroundWorkerMap = value;
                }
            }
        }

        /// <summary>
        /// フレーム毎のスレッド更新
        /// </summary>
        public void Update()
        {
            // With nothing registered, the frame does no work and allocates nothing.
            if (0 == this.backgroundWorkerMap.Count)
            {
                return;
            }

            // Keys are gathered first and removed after the loop, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<string> removeKeyList = new List<string>();

            foreach (var obj in this.backgroundWorkerMap)
            {
                obj.Value.Update();

                // Checked after the worker's own Update, so a worker that finishes during this
                // tick is removed on the same frame.
                if (!obj.Value.IsBusy)
                {
                    removeKeyList.Add(obj.Key);
                }
            }

            foreach (var key in removeKeyList)
            {
                this.backgroundWorkerMap.Remove(key);
            }
        }

        /// <summary>
        /// バックグラウンドスレッドを監視対象に追加する
        /// </summary>
        /// <param name="backgroundWorker">スレッド監視対象</param>
        public void Observe(ZennoVik.Utilities.BackgroundWorker backgroundWorker)
        {
            // Indexer assignment: a worker whose name is already in the map replaces the earlier
            // one, which then stops being polled here.
            this.backgroundWorkerMap[backgroundWorker.GetName()] = backgroundWorker;
        }
    }
}
