/*
 * Reads a compression section's header, copies out its payload, expands the payload according to
 * the compression type and parses the expanded bytes into child sections. The header form (regular
 * or extended) decides both the header size and how the total section size is read. The payload is
 * everything after that header. The expanded bytes are kept in mUncompressData, and the resulting
 * child list is exposed through Sections.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;

namespace Uefi
{
    public class EfiSectionCompression : EfiSection
    {
        public enum EfiCompressionType
        {
            EFI_NOT_COMPRESSED = 0,
            EFI_STANDARD_COMPRESSION,
            EFI_CUSTOMIZED_COMPRESSION
        }

        private uint mUncompressedLength;
        private EfiCompressionType mCompressionType;
        private byte[] mCompressData;
        private int mCompressDataSize;
        private byte[] mUncompressData;
        private List<EfiSection> mSectionList;

        public EfiSectionCompression(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
            : base(headers, image, offset)
        {
            // Counts the bytes between the section start and the payload, which differs between
            // the regular and extended header forms.
            int compressOffset = 0;
            if (!IsSection2(headers.SectionHeader))
            {
                var section = CommonMethod.ConvertDataToStructure<EFI_COMPRESSION_SECTION>(image, offset);
                mUncompressedLength = section.UncompressedLength;
                mCompressionType = (EfiCompressionType)section.CompressionType;
                compressOffset = Marshal.SizeOf(section);
                mCompressDataSize = (int)GetSectionSize(section.CommonHeader) - compressOffset;
            }
            else
            {
                var section2 = CommonMethod.ConvertDataToStructure<EFI_COMPRESSION_SECTION2>(image, offset);
                mUncompressedLength = section2.UncompressedLength;
                mCompressionType = (EfiCompressionType)section2.CompressionType;
                compressOffset = Marshal.SizeOf(section2);
                mCompressDataSize = (int)GetSection2Size(section2.CommonHeader) - compressOffset;
            }
            mCompressData = new byte[mCompressDataSize];
            Array.Copy(mBinary, mDataOffsetInBinary + compressOffset, mCompressData, 0, mCompressData.Length);

            // Each branch checks whatever size it can verify against the header's declared length.
            // On a mismatch the constructor returns before parsing, so Sections stays null. When
            // the data is not compressed, the expanded buffer is the same array as the payload.
            if (mCompressionType == EfiCompressionType.EFI_NOT_COMPRESSED)
            {
                if (mCompressDataSize != UncompressedLength)
                    return;
                mUncompressData = mCompressData;
            }
            else if (mCompressionType == EfiCompressionType.EFI_STANDARD_COMPRESSION)
            {
                // The standard-compression stream stores its original size little-endian in bytes
                // 4 to 7. For example, bytes 00 10 00 00 there give 4096, which must equal
                // UncompressedLength.
                uint uncompressedSize = (uint)mCompressData[4] + ((uint)mCompressData[5] << 8) + ((uint)mCompressData[6] << 16) + ((uint)mCompressData[7] << 24);
                if (uncompressedSize != UncompressedLength)
                    return;
                mUncompressData = new byte[uncompressedSize];
                EfiDecompress efiDecomp = new EfiDecompress();
                efiDecomp.Decompress(EfiDecompress.CompressType.EfiDecompress, mCompressData, mUncompressData);
            }
            else if (mCompressionType == EfiCompressionType.EFI_CUSTOMIZED_COMPRESSION)
            {
                // This branch makes no cross-check: the LZMA output buffer is sized straight from
                // the header's declared length.
                mUncompressData = new byte[mUncompressedLength];
                CommonMethod.DecompressBinaryLZMA(mCompressData, mUncompressData);
            }
            mSectionList = ParseSection(mUncompressData, 0, UncompressedLength);
        }

        [DescriptionAttribute("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int UncompressedLength
        {
            get { return (int)mUncompressedLength; }
        }

        public EfiCompressionType CompressionType
        {
            get { return (EfiCompressionType)mCompressionType; }
        }

        [Browsable(false)]
        public List<EfiSection> Sections
        {
            get { return mSectionList; }
        }
    }
}
