using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Uefi
{
    /// <summary>
    /// The Firmware Interface Table. The 64-bit pointer at image end - 0x40 holds its physical
    /// address; the image ends at 4 GB, so address A sits at image offset A - (4 GB - image
    /// length). The table is Entries.Count entries of 16 bytes, the header entry first.
    /// </summary>
    public class FirmwareInterfaceTable : Binary
    {
        #region Constants
        /// <summary>
        /// "_FIT_   " in the Address field of the header entry.
        /// </summary>
        public const ulong FitSignature = 0x2020205F5449465F;
        private const int FitPointerFromImageEnd = 0x40;
        private const long FourGigabytes = 0x100000000;
        private static readonly int EntrySize = Marshal.SizeOf(typeof(FIRMWARE_INTERFACE_TABLE_ENTRY));
        #endregion

        #region Constructors
        private FirmwareInterfaceTable(byte[] image, int offset, List<FIRMWARE_INTERFACE_TABLE_ENTRY> entries)
            : base(image, offset, entries.Count * EntrySize)
        {
            Entries = entries;
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public List<FIRMWARE_INTERFACE_TABLE_ENTRY> Entries { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// The FIT the pointer at image end - 0x40 leads to, or null when the pointer leads outside
        /// the image or to no "_FIT_   " header. The entry count comes from the header and is cut
        /// at the image end.
        /// </summary>
        public static FirmwareInterfaceTable Parse(byte[] image)
        {
            if (image.Length < FitPointerFromImageEnd)
            {
                return null;
            }
            ulong address = BitConverter.ToUInt64(image, image.Length - FitPointerFromImageEnd);
            if (address >= FourGigabytes)
            {
                return null;
            }
            long offset = (long)address - (FourGigabytes - image.Length);
            if (offset < 0 || offset + EntrySize > image.Length)
            {
                return null;
            }
            FIRMWARE_INTERFACE_TABLE_ENTRY header = CommonMethod.ConvertDataToStructure<FIRMWARE_INTERFACE_TABLE_ENTRY>(image, (int)offset);
            if (header.Address != FitSignature)
            {
                return null;
            }

            long count = Math.Min(Math.Max(header.EntrySize, 1), (image.Length - offset) / EntrySize);
            List<FIRMWARE_INTERFACE_TABLE_ENTRY> entries = new List<FIRMWARE_INTERFACE_TABLE_ENTRY>();
            for (int i = 0; i < count; i++)
            {
                entries.Add(CommonMethod.ConvertDataToStructure<FIRMWARE_INTERFACE_TABLE_ENTRY>(image, (int)offset + i * EntrySize));
            }
            return new FirmwareInterfaceTable(image, (int)offset, entries);
        }

        /// <summary>
        /// One line per entry, types named by FitTableType; types it does not name show as a
        /// number.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Format("FIT at offset 0x{0:X8}, {1} entries", Offset, Entries.Count));
            sb.AppendLine();
            sb.AppendLine(String.Format("{0,-4}{1,-38}{2,-20}{3,-10}{4,-9}{5,-5}{6}", "#", "Type", "Address", "Size", "Version", "C_V", "Checksum"));
            for (int i = 0; i < Entries.Count; i++)
            {
                FIRMWARE_INTERFACE_TABLE_ENTRY entry = Entries[i];
                string type = Enum.IsDefined(typeof(FitTableType), (int)entry.Type)
                    ? ((FitTableType)entry.Type).ToString()
                    : "0x" + entry.Type.ToString("X2");
                sb.AppendLine(String.Format("{0,-4}{1,-38}{2,-20}{3,-10}{4,-9}{5,-5}{6}",
                    i,
                    type,
                    "0x" + entry.Address.ToString("X16"),
                    "0x" + entry.EntrySize.ToString("X6"),
                    "0x" + entry.Version.ToString("X4"),
                    entry.C_V,
                    "0x" + entry.Checksum.ToString("X2")));
            }
            return sb.ToString();
        }
        #endregion
    }
}
