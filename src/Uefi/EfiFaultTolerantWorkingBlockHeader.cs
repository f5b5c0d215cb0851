/*
 * Shows a marshalled working block header as properties. Its region in the image spans only the
 * 32-byte header, not the write queue of WriteQueueSize bytes that follows it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class EfiFaultTolerantWorkingBlockHeader : Binary
    {
        private EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER mHeader;

        public EfiFaultTolerantWorkingBlockHeader(EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER header, byte[] image, int offset)
            : base(image, offset, Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER)))
        {
            mHeader = header;
        }

        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public Guid Signature { get { return mHeader.Signature; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public uint Crc { get { return mHeader.Crc; } }
        public byte WorkingBlockValid { get { return (byte)(mHeader.Flags & 0x01); } }
        /// <summary>
        /// Bit 1 is shifted down, so Flags 0x03 shows Valid 1 and Invalid 1; each of the two
        /// properties is 0 or 1.
        /// </summary>
        public byte WorkingBlockInvalid { get { return (byte)((mHeader.Flags >> 1) & 0x01); } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ulong WriteQueueSize { get { return mHeader.WriteQueueSize; } }
    }
}
