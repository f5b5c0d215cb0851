using System;
using System.ComponentModel;

namespace Uefi
{
    /// <summary>
    /// Variable store header
    /// </summary>
    public class VariableStoreHeader : Binary
    {
        private VARIABLE_STORE_HEADER mHeader;

        /// <summary>
        /// Constructor for variable store header
        /// </summary>
        /// <param name="header">Variable store header</param>
        /// <param name="image">Total image bytes</param>
        /// <param name="offset">Offset of the variable store</param>
        public VariableStoreHeader(VARIABLE_STORE_HEADER header, byte[] image, Int32 offset)
        {
            // The header is kept as a copy of the struct; the image array is shared, not copied.
            mHeader = header;
            mBinary = image;
            mDataOffsetInBinary = offset;
            // The region covers Size bytes from offset, so it assumes Size includes this header
            // itself and fits in the image.
            mDataLengthInBinary = (Int32)header.Size;
        }

        /// <summary>
        /// signature of the variable store header
        /// </summary>
        [Category("Variable Store")]
        [Description("")]
        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public Guid Signature
        {
            // A GUID signature tells this layout apart from the VSS store, whose signature is a
            // 32-bit value.
            get { return mHeader.Signature; }
        }

        /// <summary>
        /// Size of the variable store
        /// </summary>
        [Category("Variable Store")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public UInt32 Size
        {
            get { return mHeader.Size; }
        }

        /// <summary>
        /// The format of the store.
        /// </summary>
        [Category("Variable Store")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public byte Format
        {
            get { return mHeader.Format; }
        }

        /// <summary>
        /// Describes if the variable store is healthy
        /// </summary>
        [Category("Variable Store")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public byte State
        {
            get { return mHeader.State; }
        }
    }
}
