/*
 * Represents one section inside an FFS file body and parses a run of sections into typed objects.
 * ParseSection walks the body and reads each common header's 24-bit size, using the extended
 * header when that size is 0xFFFFFF. It checks bounds, then creates a subclass for recognised
 * types or a plain EfiSection for listed types it keeps but does not interpret. Each section
 * exposes its body through a SectionData built in the constructor. The size and type properties
 * read from mSectionHeaders, which Replace swaps after validating new bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Uefi
{
    // Section base class
    public class EfiSection : Binary
    {
        /// <summary>
        /// EFI file section type
        /// </summary>

        public const byte EFI_SECTION_ALL = 0x00;
        public const byte EFI_SECTION_COMPRESSION = 0x01;
        public const byte EFI_SECTION_GUID_DEFINED = 0x02;
        public const byte EFI_SECTION_DISPOSABLE = 0x03;
        public const byte EFI_SECTION_PE32 = 0x10;
        public const byte EFI_SECTION_PIC = 0x11;
        public const byte EFI_SECTION_TE = 0x12;
        public const byte EFI_SECTION_DXE_DEPEX = 0x13;
        public const byte EFI_SECTION_VERSION = 0x14;
        public const byte EFI_SECTION_USER_INTERFACE = 0x15;
        public const byte EFI_SECTION_COMPATIBILITY16 = 0x16;
        public const byte EFI_SECTION_FIRMWARE_VOLUME_IMAGE = 0x17;
        public const byte EFI_SECTION_FREEFORM_SUBTYPE_GUID = 0x18;
        public const byte EFI_SECTION_RAW = 0x19;
        public const byte EFI_SECTION_PEI_DEPEX = 0x1B;
        public const byte EFI_SECTION_SMM_DEPEX = 0x1C;

        /// <summary>
        /// Mirrors the byte constants above; ParseSection switches on the raw Type byte using the
        /// same literal values, and 0x1A has no member.
        /// </summary>
        public enum SectionType
        {
            EFI_SECTION_ALL = 0x00,
            EFI_SECTION_COMPRESSION = 0x01,
            EFI_SECTION_GUID_DEFINED = 0x02,
            EFI_SECTION_DISPOSABLE = 0x03,
            EFI_SECTION_PE32 = 0x10,
            EFI_SECTION_PIC = 0x11,
            EFI_SECTION_TE = 0x12,
            EFI_SECTION_DXE_DEPEX = 0x13,
            EFI_SECTION_VERSION = 0x14,
            EFI_SECTION_USER_INTERFACE = 0x15,
            EFI_SECTION_COMPATIBILITY16 = 0x16,
            EFI_SECTION_FIRMWARE_VOLUME_IMAGE = 0x17,
            EFI_SECTION_FREEFORM_SUBTYPE_GUID = 0x18,
            EFI_SECTION_RAW = 0x19,
            EFI_SECTION_PEI_DEPEX = 0x1B,
            EFI_SECTION_SMM_DEPEX = 0x1C,
        }

        /// <summary>
        /// Compression section type
        /// </summary>
        public const byte EFI_NOT_COMPRESSED = 0x00;
        public const byte EFI_STANDARD_COMPRESSION = 0x01;

        /// <summary>
        /// GUID defined section type
        /// </summary>
        public const ushort EFI_GUIDED_SECTION_PROCESSING_REQUIRED = 0x01;
        public const ushort EFI_GUIDED_SECTION_AUTH_STATUS_VALID = 0x02;
        
        /// <summary>
        /// The normal header plus, when IsSection2 holds, the extended header; every size property
        /// consults it.
        /// </summary>
        protected EFI_COMMON_SECTION_HEADERS mSectionHeaders;
        /// <summary>
        /// View of the bytes after the header, created once in the constructor.
        /// </summary>
        public SectionData SectionData;

        /// <summary>
        /// The header's size includes the header itself, so the data view starts headerSize bytes
        /// in and is headerSize bytes shorter. For example, a 0x20-byte section with a 4-byte
        /// header gives 0x1C data bytes at offset + 4.
        /// </summary>
        public EfiSection(EFI_COMMON_SECTION_HEADERS headers, Byte[] image, int offset)
        {
            mSectionHeaders = headers;
            mBinary = image;
            mDataOffsetInBinary = offset;
            mDataLengthInBinary = (int)(GetSectionSize(headers));
            int headerSize = Marshal.SizeOf(default(EFI_COMMON_SECTION_HEADER));
            if (IsSection2(headers.SectionHeader))
            {
                headerSize = Marshal.SizeOf(default(EFI_COMMON_SECTION_HEADER2));
            }
            SectionData = new SectionData(mBinary, offset + headerSize, mDataLengthInBinary - headerSize, this);
        }

        /// <summary>
        /// Returns without changes for an all-ones header (size 0xFFFFFF with type 0xFF) or a size
        /// longer than data. Otherwise the base class takes the bytes and the header is swapped.
        /// </summary>
        public override void Replace(byte[] data)
        {
            EFI_COMMON_SECTION_HEADERS newHeaders = new EFI_COMMON_SECTION_HEADERS();
            uint newSize = 0;
            newHeaders.SectionHeader = CommonMethod.ConvertDataToStructure<EFI_COMMON_SECTION_HEADER>(data, 0);
            newSize = GetSectionSize(newHeaders.SectionHeader);
            if (newSize == 0x00FFFFFF && newHeaders.SectionHeader.Type == 0xFF)
            {
                // invalid header
                return;
            }
            // A 0xFFFFFF size means the real length is held in the extended header's ExtendedSize.
            if (IsSection2(newHeaders.SectionHeader))
            {
                newHeaders.SectionHeader2 = CommonMethod.ConvertDataToStructure<EFI_COMMON_SECTION_HEADER2>(data, 0);
                newSize = GetSection2Size(newHeaders.SectionHeader2);
            }
            if (newSize > (uint)data.Length)
            {
                return;
            }
            base.Replace(data);
            mSectionHeaders = newHeaders;
        }

        /// <summary>
        /// dataOffset is relative to offset, and parsing stays within fileLength.
        /// </summary>
        public static List<EfiSection> ParseSection(Byte[] image, int offset, int fileLength)
        {
            List<EfiSection> sections = new List<EfiSection>();
            int dataOffset = 0;
            int headerSize = Marshal.SizeOf(default(EFI_COMMON_SECTION_HEADER));
            int header2Size = Marshal.SizeOf(default(EFI_COMMON_SECTION_HEADER2));

            while (dataOffset < (fileLength - headerSize))
            {
                EFI_COMMON_SECTION_HEADERS headers = new EFI_COMMON_SECTION_HEADERS();
                uint size = 0;
                headers.SectionHeader = CommonMethod.ConvertDataToStructure<EFI_COMMON_SECTION_HEADER>(image, offset + dataOffset);
                size = GetSectionSize(headers.SectionHeader);
                // A zero size would never advance the walk, so it ends parsing.
                if (size == 0)
                {
                    break;
                }
                // All-ones headers are skipped 4 bytes at a time rather than ending the walk, so
                // runs of 0xFF bytes are stepped over.
                if (size == 0x00FFFFFF && headers.SectionHeader.Type == 0xFF)
                {
                    // invalid header
                    dataOffset += 4;
                    continue;
                }
                if (IsSection2(headers.SectionHeader))
                {
                    // Stops if the extended header itself would not fit within fileLength.
                    if (dataOffset >= (fileLength - header2Size))
                    {
                        break;
                    }
                    headers.SectionHeader2 = CommonMethod.ConvertDataToStructure<EFI_COMMON_SECTION_HEADER2>(image, offset + dataOffset);
                    size = GetSection2Size(headers.SectionHeader2);
                }

                uint sectionHeaderSize = (uint)(IsSection2(headers.SectionHeader) ? header2Size : headerSize);
                // The section must lie within both fileLength and the array and be no smaller than
                // its own header; otherwise parsing stops with the sections found so far.
                long remaining = Math.Min((long)fileLength - dataOffset, (long)image.Length - offset - dataOffset);
                if (size < sectionHeaderSize || remaining < 0 || size > remaining)
                {
                    break;
                }

                EfiSection section = null;
                // Types with a dedicated class get it, and the other listed types fall through to
                // a generic EfiSection below.
                switch (headers.SectionHeader.Type)
                {
                    case 0x00:
                        break;
                    case 0x01:
                        section = new EfiSectionCompression(headers, image, offset + dataOffset);
                        break;
                    case 0x02:
                        section = new EfiSectionGuidDefined(headers, image, offset + dataOffset);
                        break;
                    case 0x03:
                        break;
                    case 0x10:
                        break;
                    case 0x11:
                        break;
                    case 0x12:
                        break;
                    case 0x13:
                        section = new EfiSectionDepex(headers, image, offset + dataOffset);
                        break;
                    case 0x14:
                        section = new EfiSectionVersion(headers, image, offset + dataOffset);
                        break;
                    case 0x15:
                        section = new EfiSectionUserInterface(headers, image, offset + dataOffset);
                        break;
                    case 0x16:
                        break;
                    case 0x17:
                        section = new EfiSectionFirmwareVolumeImage(headers, image, offset + dataOffset);
                        break;
                    case 0x18:
                        break;
                    case 0x19:
                        section = new EfiSectionRaw(headers, image, offset + dataOffset);
                        break;
                    case 0x1b:
                        section = new EfiSectionPeiDepex(headers, image, offset + dataOffset);
                        break;
                    case 0x1c:
                        section = new EfiSectionSmmDepex(headers, image, offset + dataOffset);
                        break;
                    // An unlisted type byte, such as 0x1A or 0x20, ends parsing and returns what
                    // was collected.
                    default:
                        return sections;
                }
                if (section == null)
                {
                    section = new EfiSection(headers, image, offset + dataOffset);
                }
                sections.Add(section);
                // Sections start on 4-byte boundaries relative to the start of the body; for
                // example, a 0x1D-byte section at 0 puts the next one at 0x20.
                dataOffset += (int)size;
                dataOffset = (int)CommonMethod.AlignValue((uint)dataOffset, 4);


            }
            return sections;

        }


        [Category("EFI Section")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int Size
        {
            get
            {
                // Uses the extended size when the stored header is an extended one.
                return (int)GetSectionSize();
            }
        }

        [Category("EFI Section")]
        [Description("")]
        public SectionType Type
        {
            get
            {
                return (SectionType)(mSectionHeaders.SectionHeader.Type);
            }
        }

        [Category("EFI Section")]
        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int ExtendedSize
        {
            get
            {
                if (!IsSection2(mSectionHeaders.SectionHeader))
                {
                    return 0;
                }
                return (int)GetSection2Size(mSectionHeaders.SectionHeader2);
            }
        }

        [Description("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public override int Offset
        {
            get
            {
                return mDataOffsetInBinary;
            }
        }

        /// <summary>
        /// A header is extended when its 24-bit Size is all ones. The mask changes nothing, since
        /// GetSectionSize already returns only 24 bits.
        /// </summary>
        public static Boolean IsSection2(EFI_COMMON_SECTION_HEADER header)
        {
            return (EfiSection.GetSectionSize(header) & 0xFFFFFF) == 0xFFFFFF;
        }

        /// <summary>
        /// Same dispatch as the static overload, applied to this section's stored headers.
        /// </summary>
        public uint GetSectionSize()
        {
            if (!IsSection2(mSectionHeaders.SectionHeader))
            {
                return GetSectionSize(mSectionHeaders.SectionHeader);
            }
            return GetSection2Size(mSectionHeaders.SectionHeader2);
        }

        public static uint GetSectionSize(EFI_COMMON_SECTION_HEADERS headers)
        {
            if (!IsSection2(headers.SectionHeader))
            {
                return GetSectionSize(headers.SectionHeader);
            }
            return GetSection2Size(headers.SectionHeader2);
        }

        /// <summary>
        /// Little-endian 24-bit value; for example, {0x20, 0x00, 0x00} gives 32.
        /// </summary>
        public static uint GetSectionSize(EFI_COMMON_SECTION_HEADER header)
        {
            return ((uint)(header.Size[2]) << 16) + ((uint)(header.Size[1]) << 8) + header.Size[0];
        }

        public static uint GetSection2Size(EFI_COMMON_SECTION_HEADER2 header)
        {
            return header.ExtendedSize;
        }

        [Browsable(false)]
        public int HeaderSize
        {
            get
            {
                // Size of the marshalled header struct in use, which matches the offset the
                // constructor gave SectionData.
                if (!IsSection2(mSectionHeaders.SectionHeader))
                {
                    return Marshal.SizeOf(mSectionHeaders.SectionHeader);
                }
                return Marshal.SizeOf(mSectionHeaders.SectionHeader2);
            }
        }

    }
}
