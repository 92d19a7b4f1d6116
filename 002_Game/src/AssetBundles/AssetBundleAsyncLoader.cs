/*
 * Hands an AssetBundle that AssetBundleManager has already loaded to coroutine code after a
 * one-frame wait; the bundle comes in through the constructor.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// AssetBundle 异步加载器，可在协程里 yield 等待完成
    /// </summary>
    public class AssetBundleAsyncLoader : IEnumerator, IDisposable
    {
        /// <summary>
        /// Counts down once in MoveNext: the first call returns true, later calls return false, and
        /// isDone is true from the first call on.
        /// </summary>
        private int _waitFrames = 1;

        public AssetBundleAsyncLoader(string assetbundleName, AssetBundle assetbundle)
        {
            this.assetbundleName = assetbundleName;
            this.assetbundle = assetbundle;
        }

        /// <summary>
        /// AssetBundle 名
        /// </summary>
        public string assetbundleName { get; private set; }

        /// <summary>
        /// 加载到的 AssetBundle，失败时为 null
        /// </summary>
        public AssetBundle assetbundle { get; private set; }

        /// <summary>
        /// 是否完成（结果在下一帧交出）
        /// </summary>
        public bool isDone
        {
            get => _waitFrames <= 0;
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

        /// <summary>
        /// Reset does nothing, so a finished loader stays finished.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// 释放加载器（AssetBundle 仍由 AssetBundleManager 缓存）
        /// </summary>
        public void Dispose()
        {
            // Clearing the property doesn't unload the bundle, and a cached bundle stays held by
            // the manager.
            assetbundle = null;
        }
    }
}
