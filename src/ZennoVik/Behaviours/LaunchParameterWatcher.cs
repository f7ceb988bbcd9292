/*
 * Calls a callback every frame and passes its first non-null result to a handler. When suicide is
 * set, the component then destroys itself; otherwise the handler fires on every frame that returns
 * non-null.
 */
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace ZennoVik.Behaviours
{
    public class LaunchParameterWatcher : Base<LaunchParameterWatcher>
    {
        public delegate object CallbackPredecate();
        public delegate void OnDetectLaunchParameter(object data);

        private CallbackPredecate _callbackPredecate;
        private OnDetectLaunchParameter _onDetectLaunchParameter;
        private bool _suicide;

        public static LaunchParameterWatcher AddComponentTo(ZennoVik.Assemblies.Core.Base assembly, CallbackPredecate callbackPredecate, OnDetectLaunchParameter onDetectLaunchParameter, bool suicide = false)
        {
            var component = assembly.gameObject.AddComponent<LaunchParameterWatcher>();
            component._callbackPredecate = callbackPredecate;
            component._onDetectLaunchParameter = onDetectLaunchParameter;
            component._suicide = suicide;

            return component;
        }

        public void Update()
        {
            // If either delegate is missing, watching does nothing.
            if (null == _onDetectLaunchParameter || null == _callbackPredecate)
            {
                return;
            }

            // A null result means nothing has been found yet, and the check runs again on the next
            // frame.
            var result = _callbackPredecate();
            if (null != result)
            {
                _onDetectLaunchParameter(result);

                if (_suicide)
                {
                    //MEMO: 後続のUpdateで再び監視が走らないようにする
                    Destroy(this);
                }

                return;
            }
        }
    }
}
