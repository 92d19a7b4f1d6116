/*
 * Reads a file through UnityWebRequest and gives its text to coroutine code. The request starts in
 * the constructor. Each read of isDone checks the request, and once it has finished copies the
 * error and the text into fields, so both stay readable after Dispose.
 */
using System;
using System.Collections;
using UnityEngine.Networking;

namespace AssetBundles
{
    /// <summary>
    /// 读取一个资源文件的请求，可在协程里 yield 等待完成
    /// </summary>
    public class ResourceWebRequester : IEnumerator, IDisposable
    {
        private UnityWebRequest _request;
        private string _text;
        private string _error;
        private bool _isDone;

        public ResourceWebRequester(string url)
        {
            this.url = url;
            _request = UnityWebRequest.Get(url);
            // The request is sent at once, so the read starts before anyone yields on this object.
            _request.SendWebRequest();
        }

        /// <summary>
        /// 请求地址
        /// </summary>
        public string url { get; private set; }

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool isDone
        {
            get
            {
                // The result is latched once: after the first completed check, later reads no
                // longer touch the request.
                if (!_isDone && _request != null && _request.isDone)
                {
                    _isDone = true;
                    _error = _request.error;
                    if (string.IsNullOrEmpty(_error))
                    {
                        // The text is read only on success, so it stays null when there is an
                        // error.
                        _text = _request.downloadHandler.text;
                    }
                }
                return _isDone;
            }
        }

        /// <summary>
        /// 文件文本，失败时为 null
        /// </summary>
        public string text
        {
            get => _text;
        }

        /// <summary>
        /// 错误信息，成功时为空
        /// </summary>
        public string error
        {
            get => _error;
        }

        public object Current
        {
            get => null;
        }

        public bool MoveNext()
        {
            // Returning true while the request is not done makes a coroutine wait one more frame.
            return !isDone;
        }

        public void Reset()
        {
        }

        /// <summary>
        /// 释放请求
        /// </summary>
        public void Dispose()
        {
            if (_request != null)
            {
                _request.Dispose();
                _request = null;
            }
        }
    }
}
