using System;
using System.ComponentModel;

namespace Uefi
{
    /// <summary>
    /// Variable store header
    /// </summary>
    public class VariableStoreHeaderVss : Binary
    {
        private VARIABLE_STORE_HEADER_VSS mHeader;

        /// <summary>
        /// Constructor for variable store header
        /// </summary>
        /// <param name="header">Variable store header</param>
        /// <param name="image">Total image bytes</param>
        /// <param name="offset">Offset of the variable store</param>
        public VariableStoreHeaderVss(VARIABLE_STORE_HEADER_VSS header, byte[] image, Int32 offset)
        {
            // The header struct is kept as given and the image array is shared; changes to the
            // image show through Binary.
            mHeader = header;
            mBinary = image;
            mDataOffsetInBinary = offset;
            // The region length comes from the header Size field and is not checked against the
            // image length.
            mDataLengthInBinary = (Int32)header.Size;
        }

        /// <summary>
        /// signature of the variable store header
        /// </summary>
        [Category("Variable Store")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public UInt32 Signature
        {
            // Shown through the hex converter because this signature is a plain 32-bit number,
            // unlike the GUID form.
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
