/*
 * Reads the records that follow a write header in the shared image and wraps each one for display.
 * The number of records comes from NumberOfWrites, but reading stops at the first record that
 * would run past the image. The region length then spans the header plus only the records actually
 * read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    /// <summary>
    /// One write of the queue with its records; record i sits at 40 + i * (40 + PrivateDataSize).
    /// </summary>
    public class EfiFaultTolerantWriteHeader : Binary
    {
        private EFI_FAULT_TOLERANT_WRITE_HEADER mHeader;

        /// <summary>
        /// Sets the base fields directly because the region length is known only after the records
        /// are counted.
        /// </summary>
        public EfiFaultTolerantWriteHeader(EFI_FAULT_TOLERANT_WRITE_HEADER header, byte[] image, int offset)
        {
            mHeader = header;
            mBinary = image;
            mDataOffsetInBinary = offset;
            int headerSize = Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WRITE_HEADER));
            // PrivateDataSize is clamped to int.MaxValue so the stride fits in a long; with 8
            // bytes of private data the stride is 48.
            long recordSize = Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WRITE_RECORD)) + (long)Math.Min(header.PrivateDataSize, int.MaxValue);
            Records = new List<EfiFaultTolerantWriteRecord>();
            // Garbage counts are common over unrelated bytes: read only the records that fit.
            for (ulong i = 0; i < header.NumberOfWrites; i++)
            {
                long recordOffset = offset + headerSize + (long)i * recordSize;
                if (recordOffset + recordSize > image.Length)
                {
                    break;
                }
                // The int casts hold because the check above keeps recordOffset plus recordSize
                // within the image length.
                EFI_FAULT_TOLERANT_WRITE_RECORD record = CommonMethod.ConvertDataToStructure<EFI_FAULT_TOLERANT_WRITE_RECORD>(image, (int)recordOffset);
                Records.Add(new EfiFaultTolerantWriteRecord(record, image, (int)recordOffset, (int)recordSize));
            }
            // Three 48-byte records give 40 + 144 = 184 bytes.
            mDataLengthInBinary = headerSize + (int)(Records.Count * recordSize);
        }

        [Browsable(false)]
        public List<EfiFaultTolerantWriteRecord> Records { get; private set; }

        public bool HeaderAllocated { get { return (mHeader.Flags & 0x01) != 0; } }
        public bool WritesAllocated { get { return (mHeader.Flags & 0x02) != 0; } }
        public bool Complete { get { return (mHeader.Flags & 0x04) != 0; } }
        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public Guid CallerId { get { return mHeader.CallerId; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ulong NumberOfWrites { get { return mHeader.NumberOfWrites; } }
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public ulong PrivateDataSize { get { return mHeader.PrivateDataSize; } }
    }
}
