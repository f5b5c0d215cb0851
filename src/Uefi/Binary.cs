using System;
using System.ComponentModel;

namespace Uefi
{
    /// <summary>
    /// A region of a shared image: the image (or a decompressed buffer) is held once, and each
    /// object knows only where its own bytes start and how many there are.
    /// </summary>
    public class Binary
    {
        #region Fields
        protected byte[] mBinary;
        protected int mDataOffsetInBinary;
        protected int mDataLengthInBinary;
        #endregion

        #region Constructors
        public Binary()
        {
        }

        public Binary(byte[] image, int offset, int length)
        {
            mBinary = image;
            mDataOffsetInBinary = offset;
            mDataLengthInBinary = length;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Absolute offset of the region in the shared image.
        /// </summary>
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public virtual int Offset
        {
            get { return mDataOffsetInBinary; }
        }

        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public virtual int Length
        {
            get { return mDataLengthInBinary; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A fresh copy of the region, clamped to the image, so callers may change it freely.
        /// </summary>
        public virtual byte[] ToBytes()
        {
            if (mBinary == null || mDataOffsetInBinary < 0 || mDataOffsetInBinary >= mBinary.Length || mDataLengthInBinary <= 0)
            {
                return new byte[0];
            }
            int length = Math.Min(mDataLengthInBinary, mBinary.Length - mDataOffsetInBinary);
            byte[] bytes = new byte[length];
            Array.Copy(mBinary, mDataOffsetInBinary, bytes, 0, length);
            return bytes;
        }

        /// <summary>
        /// The current bytes of the region; subclasses that hold edits rebuild them here.
        /// </summary>
        public virtual byte[] Build()
        {
            return ToBytes();
        }

        /// <summary>
        /// Writes the new bytes into the shared image at the region's offset, so the region keeps
        /// its place in the image. Callers make sure it does not grow into its neighbours.
        /// </summary>
        public virtual void Replace(byte[] data)
        {
            if (mBinary == null || data == null || mDataOffsetInBinary < 0)
            {
                return;
            }
            int length = Math.Min(data.Length, mBinary.Length - mDataOffsetInBinary);
            Array.Copy(data, 0, mBinary, mDataOffsetInBinary, length);
            mDataLengthInBinary = length;
        }
        #endregion
    }
}
