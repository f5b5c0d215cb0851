using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Uefi
{
    /// <summary>
    /// One Intel microcode update in the image: the 48-byte header, the update data and, when
    /// TotalSize leaves room after the data, the extended signature table. The region is
    /// TotalSize bytes (2048 when DataSize is 0).
    /// </summary>
    public class Microcode : Binary
    {
        #region Constants
        private const uint HeaderVersion = 1;
        private const uint LoaderRevision = 1;
        private const uint DefaultDataSize = 2000;
        private const uint DefaultTotalSize = 2048;
        private static readonly int HeaderSize = Marshal.SizeOf(typeof(CPU_MICROCODE_HEADER));
        private static readonly int ExtendedTableHeaderSize = Marshal.SizeOf(typeof(CPU_MICROCODE_EXTENDED_TABLE_HEADER));
        private static readonly int ExtendedTableSize = Marshal.SizeOf(typeof(CPU_MICROCODE_EXTENDED_TABLE));
        #endregion

        #region Constructors
        private Microcode(CPU_MICROCODE_HEADER header, byte[] image, int offset, int totalSize)
            : base(image, offset, totalSize)
        {
            MicrocodeHeader = header;
            ExtendedTables = new List<CPU_MICROCODE_EXTENDED_TABLE>();

            // A DataSize of 0 stands for 2000 bytes, and then there is no extended table.
            int extendedOffset = HeaderSize + (int)(header.DataSize == 0 ? DefaultDataSize : header.DataSize);
            if (totalSize - extendedOffset >= ExtendedTableHeaderSize)
            {
                ExtendedTableHeader = CommonMethod.ConvertDataToStructure<CPU_MICROCODE_EXTENDED_TABLE_HEADER>(image, offset + extendedOffset);
                long room = (totalSize - extendedOffset - ExtendedTableHeaderSize) / ExtendedTableSize;
                long count = Math.Min(ExtendedTableHeader.ExtendedSignatureCount, room);
                for (int i = 0; i < count; i++)
                {
                    ExtendedTables.Add(CommonMethod.ConvertDataToStructure<CPU_MICROCODE_EXTENDED_TABLE>(
                        image, offset + extendedOffset + ExtendedTableHeaderSize + i * ExtendedTableSize));
                }
            }
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public CPU_MICROCODE_HEADER MicrocodeHeader { get; private set; }

        [Browsable(false)]
        public CPU_MICROCODE_EXTENDED_TABLE_HEADER ExtendedTableHeader { get; private set; }

        /// <summary>
        /// The extra processor signatures, empty when the update has no extended table.
        /// </summary>
        [Browsable(false)]
        public List<CPU_MICROCODE_EXTENDED_TABLE> ExtendedTables { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// The update at offset, or null. It must have header and loader version 1, a BCD date,
        /// a TotalSize that holds header and data and fits in the image, and its 32-bit words must
        /// sum to zero.
        /// </summary>
        public static Microcode Parse(byte[] image, int offset)
        {
            if (offset < 0 || image.Length - offset < HeaderSize)
            {
                return null;
            }
            // The cheap checks come first: the image scan calls this at every 16-byte boundary.
            if (BitConverter.ToUInt32(image, offset) != HeaderVersion
                || BitConverter.ToUInt32(image, offset + (int)Marshal.OffsetOf(typeof(CPU_MICROCODE_HEADER), "LoaderRevision")) != LoaderRevision)
            {
                return null;
            }
            CPU_MICROCODE_HEADER header = CommonMethod.ConvertDataToStructure<CPU_MICROCODE_HEADER>(image, offset);
            if (!IsBcdDate(header.Date))
            {
                return null;
            }
            long dataSize = header.DataSize == 0 ? DefaultDataSize : header.DataSize;
            long totalSize = header.DataSize == 0 ? DefaultTotalSize : header.TotalSize;
            if (totalSize < HeaderSize + dataSize || totalSize % 4 != 0 || totalSize > image.Length - offset)
            {
                return null;
            }
            uint sum = 0;
            for (int i = 0; i < totalSize; i += 4)
            {
                sum += BitConverter.ToUInt32(image, offset + i);
            }
            if (sum != 0)
            {
                return null;
            }
            return new Microcode(header, image, offset, (int)totalSize);
        }

        /// <summary>
        /// Month 01-12 and day 01-31, every digit of month, day and year 0-9.
        /// </summary>
        private static bool IsBcdDate(CPU_MICROCODE_DATE date)
        {
            for (uint value = date.Uint32; value != 0; value >>= 4)
            {
                if ((value & 0xF) > 9)
                {
                    return false;
                }
            }
            return date.Month >= 0x01 && date.Month <= 0x12 && date.Day >= 0x01 && date.Day <= 0x31;
        }

        /// <summary>
        /// The header fields, the date as MM/DD/YYYY, and the extended signatures if any.
        /// </summary>
        public override string ToString()
        {
            CPU_MICROCODE_HEADER h = MicrocodeHeader;
            CPU_MICROCODE_PROCESSOR_SIGNATURE s = h.ProcessorSignature;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Format("Offset:             0x{0:X8}", Offset));
            sb.AppendLine(String.Format("HeaderVersion:      0x{0:X8}", h.HeaderVersion));
            sb.AppendLine(String.Format("UpdateRevision:     0x{0:X8}", h.UpdateRevision));
            sb.AppendLine(String.Format("Date:               {0:X2}/{1:X2}/{2:X4} (MM/DD/YYYY)", h.Date.Month, h.Date.Day, h.Date.Year));
            sb.AppendLine(String.Format("ProcessorSignature: 0x{0:X8}", s.Uint32));
            sb.AppendLine(String.Format("  Stepping 0x{0:X}, Model 0x{1:X}, Family 0x{2:X}, Type 0x{3:X}, ExtendedModel 0x{4:X}, ExtendedFamily 0x{5:X}",
                s.Stepping, s.Model, s.Family, s.Type, s.ExtendedModel, s.ExtendedFamily));
            sb.AppendLine(String.Format("Checksum:           0x{0:X8}", h.Checksum));
            sb.AppendLine(String.Format("LoaderRevision:     0x{0:X8}", h.LoaderRevision));
            sb.AppendLine(String.Format("ProcessorFlags:     0x{0:X8}", h.ProcessorFlags));
            sb.AppendLine(String.Format("DataSize:           0x{0:X8}", h.DataSize));
            sb.AppendLine(String.Format("TotalSize:          0x{0:X8}", h.TotalSize));
            if (ExtendedTables.Count > 0)
            {
                sb.AppendLine(String.Format("ExtendedSignatureCount: {0}, ExtendedChecksum: 0x{1:X8}",
                    ExtendedTableHeader.ExtendedSignatureCount, ExtendedTableHeader.ExtendedChecksum));
                for (int i = 0; i < ExtendedTables.Count; i++)
                {
                    CPU_MICROCODE_EXTENDED_TABLE t = ExtendedTables[i];
                    sb.AppendLine(String.Format("  {0}: ProcessorSignature 0x{1:X8}, ProcessorFlag 0x{2:X8}, Checksum 0x{3:X8}",
                        i, t.ProcessorSignature.Uint32, t.ProcessorFlag, t.Checksum));
                }
            }
            return sb.ToString();
        }
        #endregion
    }
}
