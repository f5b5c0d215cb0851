using System;
using System.ComponentModel;

namespace Uefi
{
    /// <summary>
    /// The body of a section, without its header, over the same shared buffer as the section.
    /// </summary>
    public class SectionData : Binary
    {
        public SectionData(byte[] source, int offset, int length, EfiSection parent)
            : base(source, offset, length)
        {
            Parent = parent;
        }

        /// <summary>
        /// The shared buffer itself, indexed with the absolute Offset.
        /// </summary>
        [Browsable(false)]
        public byte[] Source
        {
            get { return mBinary; }
        }

        [Browsable(false)]
        public EfiSection Parent { get; private set; }
    }
}
