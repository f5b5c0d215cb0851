/*
 * Parses a GUID-defined section by reading the defining GUID, data offset and attributes from the
 * header and copying the data after that offset. When the attributes mark the data as needing
 * processing, it is unpacked according to the GUID (LZMA, Tiano or a signed wrapper) before being
 * parsed into child sections. An unrecognized GUID that needs processing gives an empty child
 * list. A signed section's certificate is kept apart in WinCertUefiGuid, and Replace refreshes all
 * of this from new bytes.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections.Generic;

namespace Uefi
{
    public class EfiSectionGuidDefined : EfiSection
    {
        public const string TianoCustomDecompressGuidString = "a31280ad-481e-41b6-95e8-127f4c984779";
        public const string LzmaCustomDecompressGuidString = "ee4e5898-3914-4259-9d6e-dc7bd79403cf";
        public const string EfiCrc32GuidedSectionExtractionGuidString = "fc1bcdb0-7d31-49aa-936a-a4600d9dd083";
        public const string EfiFirmwareContentsSignedGuidString = "0f9d89e8-9259-4f76-a5af-0c89e34023df";

        /// <summary>
        /// Each getter builds a fresh Guid from its string constant. ProcessSection compares
        /// against these values to pick the unpacking branch.
        /// </summary>
        public static Guid TianoCustomDecompressGuid
        {
            get { return new Guid(TianoCustomDecompressGuidString); }
        }
        public static Guid LzmaCustomDecompressGuid
        {
            get { return new Guid(LzmaCustomDecompressGuidString); }
        }
        public static Guid EfiCrc32GuidedSectionExtractionGuid
        {
            get { return new Guid(EfiCrc32GuidedSectionExtractionGuidString); }
        }
        public static Guid EfiFirmwareContentsSignedGuid
        {
            get { return new Guid(EfiFirmwareContentsSignedGuidString); }
        }

        private Guid mSectionDefinitionGuid;
        private UInt16 mDataOffset;
        private UInt16 mAttributes;
        private byte[] mData;
        private int mDataSize;
        private byte[] mDecompressData;
        private int mDecompressDataSize;
        private List<EfiSection> mSectionList;
        private WinCertificateUefiGuid winCertUefiGuid;

        public EfiSectionGuidDefined(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
            : base(headers, image, offset)
        {
            mDecompressDataSize = 0;
            mDecompressData = null;
            winCertUefiGuid = null;
            ProcessSection();
        }

        private void ProcessSection()
        {
            if (!IsSection2(mSectionHeaders.SectionHeader))
            {
                // DataOffset is counted from the start of the section, so it also spans the
                // GUID-defined header fields.
                var guidDefinedSection = CommonMethod.ConvertDataToStructure<EFI_GUID_DEFINED_SECTION>(mBinary, mDataOffsetInBinary);
                mSectionDefinitionGuid = guidDefinedSection.SectionDefinitionGuid;
                mDataOffset = guidDefinedSection.DataOffset;
                mAttributes = guidDefinedSection.Attributes;
                mDataSize = (int)GetSectionSize(guidDefinedSection.CommonHeader);
            }
            else
            {
                var guidDefinedSection2 = CommonMethod.ConvertDataToStructure<EFI_GUID_DEFINED_SECTION2>(mBinary, mDataOffsetInBinary);
                mSectionDefinitionGuid = guidDefinedSection2.SectionDefinitionGuid;
                mDataOffset = guidDefinedSection2.DataOffset;
                mAttributes = guidDefinedSection2.Attributes;
                mDataSize = (int)GetSection2Size(guidDefinedSection2.CommonHeader);
            }
            // What remains after the data offset is the guided payload. For example, a 0x100-byte
            // section with DataOffset 0x18 leaves 0xE8 bytes.
            mDataSize -= mDataOffset;
            mData = new byte[mDataSize];
            Array.Copy(mBinary, mDataOffsetInBinary + mDataOffset, mData, 0, mData.Length);

            //Decompress the data if it has been processed.
            if ((mAttributes & 0x01) > 0)
            {
                // This branch is reached only when bit 0 of the attributes is set, and the GUID
                // alone selects how the payload is unpacked.
                if (mSectionDefinitionGuid == EfiSectionGuidDefined.LzmaCustomDecompressGuid)
                {
                    // An LZMA header has five property bytes followed by the uncompressed size.
                    // Only the low four bytes of that size are read, little-endian, so bytes 01 00
                    // 01 00 give 0x10001.
                    mDecompressDataSize = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        mDecompressDataSize += (mBinary[mDataOffsetInBinary + mDataOffset + 5 + i] << (8 * i));
                    }
                    // Any failure while allocating, decompressing or parsing leaves an empty child
                    // list instead of escaping the constructor.
                    try
                    {
                    mDecompressData = new byte[mDecompressDataSize];
                    CommonMethod.DecompressBinaryLZMA(mData, mDecompressData);
                        mSectionList = ParseSection(mDecompressData, 0, mDecompressDataSize);
                    }
                    catch
                    {
                        mSectionList = new List<EfiSection>();
                    }
                }
                else if (mSectionDefinitionGuid == EfiSectionGuidDefined.TianoCustomDecompressGuid)
                {
                    // The Tiano stream keeps its original size little-endian in bytes 4 to 7.
                    // Unlike the LZMA branch, errors here are not caught.
                    mDecompressDataSize = mData[4] + (mData[5] << 8) + (mData[6] << 16) + (mData[7] << 24);
                    mDecompressData = new byte[mDecompressDataSize];
                    EfiDecompress efiDecomp = new EfiDecompress();
                    efiDecomp.Decompress(EfiDecompress.CompressType.TianoDecompress, mData, mDecompressData);
                    mSectionList = ParseSection(mDecompressData, 0, mDecompressDataSize);
                }
                else if (mSectionDefinitionGuid == EfiSectionGuidDefined.EfiFirmwareContentsSignedGuid)
                {
                    // The payload starts with a certificate whose header length gives its full
                    // size, and the bytes after it are parsed as sections. For example, a
                    // 0x400-byte payload with a 0x120-byte certificate leaves 0x2E0 bytes.
                    var cert = CommonMethod.ConvertDataToStructure<WIN_CERTIFICATE_UEFI_GUID>(mData, 0);
                    winCertUefiGuid = new WinCertificateUefiGuid(cert, mData, 0);
                    mDecompressDataSize = mDataSize - (int)cert.Hdr.dwLength;
                    mDecompressData = new byte[mDecompressDataSize];
                    Array.Copy(mData, (int)cert.Hdr.dwLength, mDecompressData, 0, (int)mDecompressData.Length);
                    mSectionList = ParseSection(mDecompressData, 0, mDecompressDataSize);
                }
                else
                {
                    mSectionList = new List<EfiSection>();
                }
            }
            else
            {
                // Without the processing bit, the payload is plain section data and is parsed as
                // is.
                mSectionList = ParseSection(mData, 0, mDataSize);
            }
        }

        public override void Replace(byte[] data)
        {
            base.Replace(data);
            ProcessSection();
        }

        /// <summary>
        /// Adds nothing to the base build: the returned bytes come entirely from the base class.
        /// </summary>
        public override byte[] Build()
        {
            return base.Build();
        }

        [DescriptionAttribute("")]
        [TypeConverter(typeof(GuidToUpperTypeConverter))]
        public Guid SectionDefinitionGuid
        {
            get { return mSectionDefinitionGuid; }
        }

        public UInt16 DataOffset
        {
            get { return mDataOffset; }
        }

        public UInt16 Attributes
        {
            get { return mAttributes; }
        }

        [Browsable(false)]
        public List<EfiSection> Sections
        {
            get { return mSectionList; }
        }

        [Browsable(false)]
        public WinCertificateUefiGuid WinCertUefiGuid
        {
            get { return winCertUefiGuid; }
        }
    }
}
