// Engine stand-in: UnityEngine.TextAsset.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] bytes_;

        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] bytes) { bytes_ = bytes; }

        public string text { get { return Encoding.UTF8.GetString(bytes_); } }
        public byte[] bytes { get { return bytes_; } }
        public override string ToString() { return text; }
    }
}
