// Stand-in for UnityEngine.TextAsset: the contents of a text file asset.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        /// <summary>An asset read from a file: its bytes as they are.</summary>
        public TextAsset(byte[] bytes)
        {
            _bytes = bytes ?? new byte[0];
        }

        public string text { get { return Encoding.UTF8.GetString(_bytes); } }

        public byte[] bytes { get { return _bytes; } }
    }
}
