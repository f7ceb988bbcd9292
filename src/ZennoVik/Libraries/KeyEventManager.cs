/*
 * Routes Unity key presses to registered callbacks. Handlers are kept in lists keyed by event type
 * and key code, and a second map records which key codes each type should poll. InvokeKeyEvent
 * polls Input.GetKeyDown and GetKeyUp, which report a change only in the frame it happens, so it
 * has to run every frame. Each hit goes to DispatchKeyEvent, which calls handlers newest first
 * until one returns true. Removal rebuilds the handler map but leaves the code lists alone, and
 * stale codes are pruned when ExistsKeyEventHandler finds no handlers.
 */
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace ZennoVik.Libraries {
    public partial class KeyEventManager {
        /// <summary>
        /// One registration, holding the owning component, its event type and key, and the
        /// callback; RemoveKeyEventHandler matches on all four.
        /// </summary>
        public class KeyEventHandler {
            public KeyEventHandler(Base component, KeyEventType keyEventType, KeyCode keyCode, OnKeyDelegate callback) {
                this.component = component;
                this.keyEventType = keyEventType;
                this.keyCode = keyCode;
                this.callback = callback;
            }
            public Base component { get; set; }
            public KeyEventType keyEventType { get; set; }
            public KeyCode keyCode { get; set; }
            public OnKeyDelegate callback { get; set; }
        }
        /// <summary>
        /// None is not a real event; the removal methods treat it as a wildcard that matches both
        /// Up and Down.
        /// </summary>
        public enum KeyEventType {
            None,
            Up,
            Down
        }
        /// <summary>
        /// Return true to consume the event: dispatch stops, and older handlers for the same key
        /// are not called.
        /// </summary>
        public delegate bool OnKeyDelegate();
        /// <summary>
        /// Key codes that InvokeKeyEvent polls, per event type; it can still hold codes whose
        /// handlers are gone until ExistsKeyEventHandler removes them.
        /// </summary>
        private Dictionary<KeyEventType, List<KeyCode>> registeredKeyCodeListMap;
        /// <summary>
        /// Handler lists keyed by CreateHashKey; the first node in each list runs first.
        /// </summary>
        private Dictionary<string, LinkedList<KeyEventHandler>> keyEventHandlerListMap;
        public KeyEventManager() {
            // Only Down and Up get lists, so register, exists and dispatch must be given one of
            // those two types; None finds no entry here.
            registeredKeyCodeListMap = new Dictionary<KeyEventType, List<KeyCode>> { { KeyEventType.Down, new List<KeyCode>() }, { KeyEventType.Up, new List<KeyCode>() } };
            keyEventHandlerListMap = new Dictionary<string, LinkedList<KeyEventHandler>>();
        }
        public void RegisterKeyDownEventHandler(Base component, KeyCode keyCode, OnKeyDelegate callback) {
            RegisterKeyEventHandler(component, KeyEventType.Down, keyCode, callback);
        }
        public void RegisterKeyUpEventHandler(Base component, KeyCode keyCode, OnKeyDelegate callback) {
            RegisterKeyEventHandler(component, KeyEventType.Up, keyCode, callback);
        }
        public void RegisterKeyEventHandler(Base component, KeyEventType keyEventType, KeyCode keyCode, OnKeyDelegate callback) {
            if(false == keyEventHandlerListMap.ContainsKey(CreateHashKey(keyEventType, keyCode))) {
                keyEventHandlerListMap[CreateHashKey(keyEventType, keyCode)] = new LinkedList<KeyEventHandler>();
            }
            // AddFirst puts the newest handler at the head, so it runs before earlier ones and can
            // consume the key. Registering the same component and callback twice adds two entries.
            keyEventHandlerListMap[CreateHashKey(keyEventType, keyCode)].AddFirst(new KeyEventHandler(component, keyEventType, keyCode, callback));
            // The code list stays free of duplicates, so each key is polled once per type.
            if(false == registeredKeyCodeListMap[keyEventType].Contains(keyCode)) {
                registeredKeyCodeListMap[keyEventType].Add(keyCode);
            }
        }
        public void RemoveKeyDownEventHandler(Base component, KeyCode keyCode, OnKeyDelegate callback) {
            RemoveKeyEventHandler(component, KeyEventType.Down, keyCode, callback);
        }
        public void RemoveKeyUpEventHandler(Base component, KeyCode keyCode, OnKeyDelegate callback) {
            RemoveKeyEventHandler(component, KeyEventType.Up, keyCode, callback);
        }
        /// <summary>
        /// Rebuilds the whole map instead of removing in place. A handler is dropped only when
        /// component, callback and the type and key filters all match; None for type or key matches
        /// any. Each kept list is rebuilt in order by AddLast, so dispatch order is kept after
        /// removal.
        /// </summary>
        public void RemoveKeyEventHandler(Base component, KeyEventType keyEventType, KeyCode keyCode, OnKeyDelegate callback) {
            // Building a new map avoids changing a collection while enumerating it; a list whose
            // handlers are all dropped is never created, so its key vanishes from the map.
            var keyEventHandlerListMapTemp = new Dictionary<string, LinkedList<KeyEventHandler>>();
            foreach(KeyValuePair<string, LinkedList<KeyEventHandler>> pair in keyEventHandlerListMap) {
                foreach(KeyEventHandler handler in pair.Value) {
                    // A handler is kept if any filter fails to match. For example, with type None
                    // and key Space, a Down or an Up handler for Space with this component and
                    // callback is dropped, while one for Return is kept.
                    if(component.GetInstanceID() != handler.component.GetInstanceID() || (KeyEventType.None != keyEventType && handler.keyEventType != keyEventType) || (KeyCode.None != keyCode && handler.keyCode != keyCode) || handler.callback != callback) {
                        if(false == keyEventHandlerListMapTemp.ContainsKey(pair.Key)) {
                            keyEventHandlerListMapTemp[pair.Key] = new LinkedList<KeyEventHandler>();
                        }
                        keyEventHandlerListMapTemp[pair.Key].AddLast(handler);
                    }
                }
            }
            // registeredKeyCodeListMap is left untouched; codes left without handlers are cleared
            // lazily by ExistsKeyEventHandler.
            keyEventHandlerListMap = keyEventHandlerListMapTemp;
        }
        /// <summary>
        /// Drops every handler of the component, for any type and key, whatever its callback.
        /// </summary>
        public void RemoveKeyEventHandlersByComponent(Base component) {
            RemoveKeyEventHandlersByComponent(component, KeyEventType.None);
        }
        public void RemoveKeyEventHandlersByComponent(Base component, KeyEventType keyEventType) {
            RemoveKeyEventHandlersByComponent(component, keyEventType, KeyCode.None);
        }
        public void RemoveKeyEventHandlersByComponent(Base component, KeyEventType keyEventType, KeyCode keyCode) {
            var keyEventHandlerListMapTemp = new Dictionary<string, LinkedList<KeyEventHandler>>();
            foreach(KeyValuePair<string, LinkedList<KeyEventHandler>> pair in keyEventHandlerListMap) {
                foreach(KeyEventHandler handler in pair.Value) {
                    // Same rule as RemoveKeyEventHandler, but without the callback test.
                    if(component.GetInstanceID() != handler.component.GetInstanceID() || (KeyEventType.None != keyEventType && handler.keyEventType != keyEventType) || (KeyCode.None != keyCode && handler.keyCode != keyCode)) {
                        if(false == keyEventHandlerListMapTemp.ContainsKey(pair.Key)) {
                            keyEventHandlerListMapTemp[pair.Key] = new LinkedList<KeyEventHandler>();
                        }
                        keyEventHandlerListMapTemp[pair.Key].AddLast(handler);
                    }
                }
            }
            keyEventHandlerListMap = keyEventHandlerListMapTemp;
        }
        public KeyEventHandler FindKeyDownEventHandler(Base component, KeyCode keyCode, OnKeyDelegate callback) {
            return FindKeyEventHandler(component, KeyEventType.Down, keyCode, callback);
        }
        public KeyEventHandler FindKeyUpEventHandler(Base component, KeyCode keyCode, OnKeyDelegate callback) {
            return FindKeyEventHandler(component, KeyEventType.Up, keyCode, callback);
        }
        public bool ExistsKeyDownEventHandler(KeyCode keyCode) {
            return ExistsKeyEventHandler(KeyEventType.Down, keyCode);
        }
        public bool ExistsKeyUpEventHandler(KeyCode keyCode) {
            return ExistsKeyEventHandler(KeyEventType.Up, keyCode);
        }
        /// <summary>
        /// True only when the code is recorded for the type and its list holds a handler. On false
        /// it also removes the code from the polling list, so a key whose handlers were all removed
        /// stops being checked.
        /// </summary>
        public bool ExistsKeyEventHandler(KeyEventType keyEventType, KeyCode keyCode) {
            if(registeredKeyCodeListMap[keyEventType].Contains(keyCode) && keyEventHandlerListMap.ContainsKey(CreateHashKey(keyEventType, keyCode)) && 0 < keyEventHandlerListMap[CreateHashKey(keyEventType, keyCode)].Count) {
                return true;
            }
            registeredKeyCodeListMap[keyEventType].Remove(keyCode);
            return false;
        }
        public void DispatchKeyDownEvent(KeyCode keyCode) {
            DispatchKeyEvent(KeyEventType.Down, keyCode);
        }
        public void DispatchKeyUpEvent(KeyCode keyCode) {
            DispatchKeyEvent(KeyEventType.Up, keyCode);
        }
        public void DispatchKeyEvent(KeyEventType keyEventType, KeyCode keyCode) {
            if(ExistsKeyEventHandler(keyEventType, keyCode)) {
                // Iterates a copy, so callbacks may register or remove handlers during dispatch;
                // such changes take effect from the next dispatch.
                foreach(KeyEventHandler handler in new List<KeyEventHandler>(keyEventHandlerListMap[CreateHashKey(keyEventType, keyCode)])) {
                    // Handlers whose component compares equal to null are skipped but stay
                    // registered.
                    if(null == handler.component) {
                        continue;
                    }
                    if(handler.callback()) {
                        break;
                    }
                }
            }
        }
        public void InvokeKeyEvent() {
            foreach(KeyValuePair<KeyEventType, List<KeyCode>> pair in registeredKeyCodeListMap) {
                if(0 < pair.Value.Count) {
                    // The list is copied because dispatch calls ExistsKeyEventHandler, which can
                    // remove codes from this same list in the middle of the loop.
                    foreach(KeyCode keyCode in new List<KeyCode>(pair.Value)) {
                        // Each event type is checked only with its own Input call, so a code
                        // registered for Down fires once per press and one registered for Up fires
                        // once per release.
                        if((KeyEventType.Down == pair.Key && Input.GetKeyDown(keyCode) || (KeyEventType.Up == pair.Key && Input.GetKeyUp(keyCode)))) {
                            DispatchKeyEvent(pair.Key, keyCode);
                        }
                    }
                }
            }
        }
        private string CreateHashKey(KeyEventType keyEventType, KeyCode keyCode) {
            // Joins the type and code names into one string key, so Down with Space and Up with
            // Space land in separate lists.
            return StringExtension.Sprintf("{0}.{1}", new object[] { keyEventType.ToString(), keyCode.ToString() });
        }
    }
}
