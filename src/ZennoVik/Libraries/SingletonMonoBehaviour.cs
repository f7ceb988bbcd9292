/*
 * Generic base for MonoBehaviour singletons, where T names the subclass itself. The static
 * instance getter resolves the single component lazily: the stored reference first, then a scene
 * search, then a new GameObject. Awake runs CheckInstance, so the first component to wake claims
 * the slot and later duplicates remove themselves, and then calls the Initialize hook. Install
 * wraps the getter and runs a one-time setup callback. OnDestroy releases the slot only for the
 * registered component.
 */
using System;

using UnityEngine;

using ZennoVik;
using ZennoVik.Assemblies;

namespace ZennoVik.Libraries
{
    /// <summary>
    /// シングルトン制御クラス
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        /// <remarks>
        /// - 生成時に初期化されているとは限らないため、基本的には#instanceを利用する。
        /// </remarks>
        protected static T _instance;

        /// <summary>
        /// 初期化フラグ。
        /// インスタンスは単一だが、複数オブジェクトからInstall()を起動しても、#onInitializedは起動されない。
        /// であるため、フラグで初回起動時のみ#onInitializedが起動するようにする。
        /// </summary>
        private bool _hasInvokeInitialized = false;

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <remarks>
        /// 未生成のため、オブジェクト内から生成する。
        /// シーン上に存在しないオブジェクトからアクセスしたらバグるから、使わないように
        /// </remarks>
        public static T instance
        {
            get
            {
                // Unity's == treats a destroyed component as null, so this also rebuilds the
                // instance after the previous one was destroyed.
                if (null == _instance)
                {
                    _instance = GameObject.FindObjectOfType(typeof(T)) as T;
                    if (null == _instance)
                    {
                        GameObject go = CreateGameObjectInstance();
                        // AddComponent runs Awake on the new, active object, so CheckInstance has
                        // already stored this component before this assignment.
                        _instance = go.AddComponent<T>();
                        Permanent.instance.AppendChild(go);
                    }

                    if (null == _instance)
                    {
                        Debug.LogWarning("Could not determinate instance: '" + typeof(T) + "'");
                    }
                }

                return _instance;
            }
        }

        public virtual void Awake()
        {
            CheckInstance();
            Initialize();
        }

        /// <summary>
        /// シングルトンインストール
        /// </summary>
        /// <param name="onInitialized">初期化時に実行する</param>
        /// <returns>インスタンス</returns>
        public static T Install(Action<T> onInitialized = null)
        {
            T instance = SingletonMonoBehaviour<T>.instance;
            // The flag lives on the instance, so only the first call that passes a callback runs
            // it. Calls without a callback leave the flag unset.
            if (!instance._hasInvokeInitialized && null != onInitialized) {
                instance._hasInvokeInitialized = true;
                onInitialized(instance);
            }
            return instance;
        }

        public static bool HasInstance()
        {
            // Reads the field without going through the getter, so it never creates an instance. A
            // destroyed instance reports false through Unity's null comparison.
            return (null != _instance);
        }

        /// <summary>
        /// インスタンス初期化。
        /// インスタンスが生成されるときに実行される。
        /// UnityのAwakeメソッドのように、複数回起動される可能性があるため、
        /// __Singletonにおける初期化処理は、本メソッドにオーバーライドして利用する__。
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// _instanceの初期化チェック
        /// </summary>
        /// <returns>trueが__初期化済み__、falseが__未初期化__</returns>
        protected virtual bool CheckInstance()
        {
            if (null == _instance)
            {
                _instance = (T)this;
                return true;
            }
            else if (this == SingletonMonoBehaviour<T>.instance)
            {
                return true;
            }

            // Destroy(this) removes only this duplicate component; its GameObject and any other
            // components on it stay.
            Destroy(this);

            return false;
        }

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <returns>インスタンス</returns>
        protected static GameObject CreateGameObjectInstance()
        {
            GameObject instance = new GameObject(typeof(T).FullName);
            return instance;
        }

        public virtual void OnDestroy()
        {
            // Reference comparison, so a destroyed duplicate cannot clear the slot held by the
            // live instance.
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }

        /// <summary>
        /// インスタンスが有効になったタイミングで実行される。
        /// セーブデータから復元する際などに利用する。
        /// </summary>
        protected virtual void Activate()
        {
        }
    }

}
