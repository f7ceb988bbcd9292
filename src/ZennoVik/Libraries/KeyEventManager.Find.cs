/*
 * Finds a registered key handler by searching the handler list kept under the key built from event
 * type and key code for the first entry with the same component and callback.
 */
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace ZennoVik.Libraries {
    public partial class KeyEventManager {
        /// <summary>
        /// The registered handler with this component, event type, key and callback, or null.
        /// </summary>
        public KeyEventHandler FindKeyEventHandler(Base component, KeyEventType keyEventType, KeyCode keyCode, OnKeyDelegate callback) {
            if(false == keyEventHandlerListMap.ContainsKey(CreateHashKey(keyEventType, keyCode))) {
                return null;
            }
            foreach(KeyEventHandler handler in keyEventHandlerListMap[CreateHashKey(keyEventType, keyCode)]) {
                // Components match by instance ID, and callbacks by delegate equality (same method
                // and target).
                if(component.GetInstanceID() == handler.component.GetInstanceID() && handler.callback == callback) {
                    return handler;
                }
            }
            return null;
        }
    }
}
