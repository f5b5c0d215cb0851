/*
 * Shows one marshalled write record as properties. The region passed in covers the record and its
 * private data, so it can be longer than the struct.
 */
using System;
using System.ComponentModel;

namespace Uefi
{
    /// <summary>
    /// The record's own Offset and Length are named RecordOffset and RecordLength, since Offset
    /// and Length place the region in the image.
    /// </summary>
    public class EfiFaultTolerantWriteRecord : Binary
    {
        private EFI_FAULT_TOLERANT_WRITE_RECORD mRecord;

        public EfiFaultTolerantWriteRecord(EFI_FAULT_TOLERANT_WRITE_RECORD record, byte[] image, int offset, int length)
            : base(image, offset, length)
        {
            mRecord = record;
        }

        /// <summary>
        /// These three properties read bits 0 to 2 of Flags; any other bits are not shown.
        /// </summary>
        public bool BootBlockUpdate { get { return (mRecord.Flags & 0x01) != 0; } }
        public bool SpareComplete { get { return (mRecord.Flags & 0x02) != 0; } }
        public bool DestinationComplete { get { return (mRecord.Flags & 0x04) != 0; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ulong Lba { get { return mRecord.Lba; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ulong RecordOffset { get { return mRecord.Offset; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ulong RecordLength { get { return mRecord.Length; } }
        /// <summary>
        /// Signed, so unlike the other position fields it can be negative.
        /// </summary>
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public long RelativeOffset { get { return mRecord.RelativeOffset; } }
    }
}
