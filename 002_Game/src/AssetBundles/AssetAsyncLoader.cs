/*
 * Hands an asset that AssetBundleManager has already loaded to coroutine code after a one-frame
 * wait. The asset arrives through the constructor, and yielding on the loader runs MoveNext until
 * isDone.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// 资源异步加载器，可在协程里 yield 等待完成
    /// </summary>
    public class AssetAsyncLoader : IEnumerator, IDisposable
    {
        /// <summary>
        /// Starting at 1, the first MoveNext returns true and every later call returns false, so a
        /// yield waits exactly one frame.
        /// </summary>
        private int _waitFrames = 1;
        private UnityEngine.Object _asset;

        public AssetAsyncLoader(string assetPath, UnityEngine.Object asset)
        {
            this.assetPath = assetPath;
            _asset = asset;
        }

        /// <summary>
        /// 资源路径
        /// </summary>
        public string assetPath { get; private set; }

        /// <summary>
        /// 是否完成（结果在下一帧交出）
        /// </summary>
        public bool isDone
        {
            get => _waitFrames <= 0;
        }

        /// <summary>
        /// 取加载到的资源，类型不符或失败时为 null
        /// </summary>
        public T GetAsset<T>() where T : UnityEngine.Object
        {
            // The as cast gives null for a mismatched type, for a failed load, or after Dispose.
            return _asset as T;
        }

        public object Current
        {
            get => null;
        }

        public bool MoveNext()
        {
            if (_waitFrames > 0)
            {
                _waitFrames--;
                return true;
            }
            return false;
        }

        public void Reset()
        {
        }

        /// <summary>
        /// 释放加载器
        /// </summary>
        public void Dispose()
        {
            _asset = null;
        }
    }
}
