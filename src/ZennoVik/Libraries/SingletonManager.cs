/*
 * Keeps one shared component per type T for any Base subclass, stored in a map keyed by the type's
 * full name. Singleton<T> looks in the map first, then searches the loaded scene. Only if neither
 * has one does it create a new GameObject named after the type and hand it to
 * Permanent.instance.AppendChild. Each entry removes itself from the map when its component is
 * destroyed, so the next call finds or creates a fresh one.
 */
using System;
using System.Collections.Generic;

using UniRx;
using UnityEngine;

using ZennoVik;
using ZennoVik.Assemblies;

namespace ZennoVik.Libraries
{
    /// <summary>
    /// シングルトン管理クラス
    /// </summary>
    public static class SingletonManager
    {
        /// <summary>
        /// シングルトンインスタンス表
        /// </summary>
        private static Dictionary<string, ZennoVik.Assemblies.Base> _instanceMap = new Dictionary<string, ZennoVik.Assemblies.Base>();

        /// <summary>
        /// シングルトンインスタンスを取得する。
        /// </summary>
        /// <typeparam name="T">インスタンスクラスの型</typeparam>
        /// <returns>インスタンス</returns>
        public static T Singleton<T>() where T : Base
        {
            if (null == _instanceMap)
            {
                _instanceMap = new Dictionary<string, ZennoVik.Assemblies.Base>();
            }

            // The key is FullName, such as "ZennoVik.Foo", so types with the same short name in
            // different namespaces get separate entries.
            if (!_instanceMap.ContainsKey(typeof(T).FullName))
            {
                T oInstance = GameObject.FindObjectOfType(typeof(T)) as T;
                if (null == oInstance)
                {
                    GameObject oGameObject = new GameObject(typeof(T).FullName);
                    oInstance = oGameObject.AddComponent<T>();
                    Permanent.instance.AppendChild(oGameObject);
                }

                if (null == oInstance)
                {
                    Debug.LogWarning("Could not determinate instance: '" + typeof(T) + "'");
                }

                // This subscription ties the map entry's lifetime to the component: once the
                // component is destroyed its key is dropped, rather than the map keeping a dead
                // reference.
                oInstance.OnDestroyAsObservable().Subscribe(
                    _ =>
                    {
                        if ((null != _instanceMap) && _instanceMap.ContainsKey(typeof(T).FullName))
                        {
                            _instanceMap.Remove(typeof(T).FullName);
                        }
                    }
                );

                _instanceMap[typeof(T).FullName] = oInstance;
            }

            return _instanceMap[typeof(T).FullName] as T;
        }
    }

}
