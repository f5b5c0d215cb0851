// Stand-in for the hex-box library's DynamicByteProvider, which no package serves. It has only
// the members the program calls.
using System;
using System.Collections.Generic;

namespace Be.Windows.Forms
{
    /// <summary>
    /// Holds a copy of the given bytes in a list; edits in the HexBox change the list, and the
    /// program reads them back through Bytes.
    /// </summary>
    public class DynamicByteProvider : IByteProvider
    {
        private List<byte> mBytes;

        public DynamicByteProvider(byte[] data)
        {
            mBytes = new List<byte>(data);
        }

        /// <summary>
        /// Raised after a byte is overwritten.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// The HexBox only overwrites bytes, so the length never changes and this is never raised.
        /// </summary>
        public event EventHandler LengthChanged
        {
            add { }
            remove { }
        }

        public List<byte> Bytes
        {
            get { return mBytes; }
        }

        public long Length
        {
            get { return mBytes.Count; }
        }

        public byte ReadByte(long index)
        {
            return mBytes[(int)index];
        }

        public void WriteByte(long index, byte value)
        {
            mBytes[(int)index] = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
