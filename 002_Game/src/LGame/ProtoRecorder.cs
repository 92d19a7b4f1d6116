/*
 * Records raw received network data to one file and replays it in order. Init recreates the file,
 * Record appends each chunk as a 4-byte length followed by its bytes, and Stop closes the file.
 * These three share the writer under one lock. PlayRecord reads the same framing back
 * synchronously, without taking the lock, and always ends by calling onFinish.
 */
using System;
using System.IO;

namespace LGame
{
    /// <summary>
    /// 协议录制与回放：录制时把收到的原始网络数据写入文件，回放时按录制顺序交回
    /// </summary>
    public static class ProtoRecorder
    {
        private static readonly object _lock = new object();
        private static BinaryWriter _writer;

        /// <summary>
        /// 录制文件路径
        /// </summary>
        public static string RecordFilePath
        {
            get => $"{CommonPathUtils.PERSISTENT_DATA_ROOT_PATH}/Record/record.bytes";
        }

        /// <summary>
        /// 开始录制（覆盖上一次的录制）
        /// </summary>
        public static void Init()
        {
            lock (_lock)
            {
                // Any earlier recording is closed first. Re-entering the same lock inside Stop is
                // allowed, and File.Create truncates, so the previous recording is lost.
                Stop();
                Directory.CreateDirectory(Path.GetDirectoryName(RecordFilePath));
                _writer = new BinaryWriter(File.Create(RecordFilePath));
            }
        }

        /// <summary>
        /// 录制一段收到的数据，未开始录制时不做任何事
        /// </summary>
        public static void Record(byte[] data, int count)
        {
            lock (_lock)
            {
                if (_writer == null)
                {
                    return;
                }
                // The length is written as a 4-byte int and only the first count bytes of data
                // follow. A 1024-byte buffer with count 10 adds 14 bytes to the file.
                _writer.Write(count);
                _writer.Write(data, 0, count);
                // Flushing after every chunk keeps the file complete up to the last recorded
                // chunk.
                _writer.Flush();
            }
        }

        /// <summary>
        /// 停止录制
        /// </summary>
        public static void Stop()
        {
            lock (_lock)
            {
                if (_writer != null)
                {
                    _writer.Dispose();
                    _writer = null;
                }
            }
        }

        /// <summary>
        /// 回放：按录制顺序把每段数据交给 onData，结束后调用 onFinish
        /// </summary>
        public static void PlayRecord(Action<byte[]> onData, Action onFinish)
        {
            if (File.Exists(RecordFilePath))
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(RecordFilePath)))
                {
                    // The loop runs while a whole length prefix remains, so a trailing fragment of
                    // under 4 bytes is ignored. If the last chunk is cut short, ReadBytes returns
                    // fewer than count bytes and that shorter array is passed on.
                    while (reader.BaseStream.Position + 4 <= reader.BaseStream.Length)
                    {
                        int count = reader.ReadInt32();
                        byte[] data = reader.ReadBytes(count);
                        onData(data);
                    }
                }
            }
            else
            {
                Logger.LogError("回放文件不存在:" + RecordFilePath);
            }
            // onFinish runs whether the file existed or not.
            onFinish();
        }
    }
}
