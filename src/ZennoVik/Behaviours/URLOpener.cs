/*
 * Opens a URL when the pointer goes down on a Rect assembly, optionally behind a child-lock
 * prompt, and falls back to a second URL if the first does not seem to have opened. OpenURL blocks
 * the Rect's events and starts a coroutine that opens the primary URL and waits a second. It then
 * checks a flag that OnApplicationPause sets when the app is paused. If no pause was seen and the
 * network is connected, the failover URL opens; without a connection, a network error dialog
 * appears, and events are enabled again when the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
//
using ZennoVik;
using ZennoVik.Assemblies.Core;
using Utilities = ZennoVik.Utilities;
using UIRect = ZennoVik.Assemblies.Core.Rect;
using ChildLock = ZennoVik.UI.ChildLock.Container;
using UIText = ZennoVik.Assemblies.Core.Text;

namespace ZennoVik.Behaviours
{
    public class URLOpener : Base<URLOpener>
    {
        /// <summary>
        /// Set by OnApplicationPause and cleared at each OpenURL; a pause after opening is taken as
        /// proof the URL left the app.
        /// </summary>
        bool _succeedOpenURL = false;

        //
        // Private
        //
        private bool _handleEventSystem = true;
        private string _urlNormal = string.Empty;
        private string _urlFailover = string.Empty;
        private bool _useChildLock = true;

        // inner-class の機制
        static public URLOpener AddComponentTo(
            UIRect assembly,
            string urlNormal,
            string urlFailover,
            bool handleEventSystem = true,
            bool useChildLock = true
        )
        {
            var component = assembly.gameObject.AddComponent<URLOpener>();
            component.assembly = assembly;
            if (!string.IsNullOrEmpty(urlNormal))
            {
                component._urlNormal = urlNormal;
                component._urlFailover = urlFailover;
            }
            else
            {
                // With no primary URL, the failover becomes the only URL and no second attempt is
                // made, since _urlFailover stays empty.
                component._urlNormal = urlFailover;
            }
            component._handleEventSystem = handleEventSystem;
            component._useChildLock = useChildLock;
            // When this handler is not registered, callers must invoke DidPointerDown or OpenURL
            // directly.
            if (component._handleEventSystem)
            {
                ((UIRect)component.assembly).AddEventHandler(
                    UnityEngine.EventSystems.EventTriggerType.PointerDown,
                    component.DidPointerDown
                );
            }
            return component;
        }

        public void DidPointerDown(UnityEngine.EventSystems.PointerEventData e)
        {
            if (_useChildLock)
            {
                // With the child lock, OpenURL runs only from the onUnlock callback.
                Utilities.UI.ChildLock(
                    onUnlock: () => {OpenURL();}
                );
            }
            else
            {
                OpenURL();
            }
        }

        public void OpenURL()
        {
            _succeedOpenURL = false;
            // Disabling events on the Rect keeps further taps from starting a second coroutine
            // while one runs.
            if (_handleEventSystem)
            {
                ((UIRect)assembly).eventReceivable = false;
            }
            StartCoroutine(_OpenURLCoroutine());
        }

        IEnumerator _OpenURLCoroutine()
        {
            if (
                !string.IsNullOrEmpty(_urlNormal)
                && !_succeedOpenURL
            )
            {
                // The value "___dummy___" skips the open and the one-second wait, going straight
                // to the connectivity check and failover.
                if ("___dummy___" != _urlNormal)
                {
                    UnityEngine.Application.OpenURL(_urlNormal);
                    // Note: ほんとは、1 秒だけ待機するは微妙なので、OnApplicationPause(false) が
                    // コールされるまで待って復帰チェック処理、でも良かったのだが、
                    // URL を開いたが復帰増えなかった場合に、OnApplicationPause(false) コールバック
                    // は呼ばれないし、…とかに対応できなくてめんどくさいのと、
                    // 全体的な実装時間の関係上、このような形で手打ちしている…
                    //
                    yield return new UnityEngine.WaitForSeconds(1.0f);
                }
                // Checked after the wait. If connected and no pause was recorded, the failover URL
                // opens; if not connected, an error dialog appears instead.
                if (Utilities.HTTP.isConnected)
                {
                    if (
                        !string.IsNullOrEmpty(_urlFailover)
                        && !_succeedOpenURL
                    )
                    {
                        UnityEngine.Application.OpenURL(_urlFailover);
                    }
                }
                else
                {
                    Utilities.UI.ShowNetworkErrorDialog();
                }
            }
            // Runs on every path through the coroutine, including an empty primary URL, so the
            // Rect accepts events again.
            if (_handleEventSystem)
            {
                ((UIRect)assembly).eventReceivable = true;
            }
        }

        public void OnApplicationPause(bool pauseState)
        {
            // Only a pause (true) counts; resuming does not clear the flag.
            if (pauseState && !_succeedOpenURL)
                _succeedOpenURL = true;
        }
    }
}
