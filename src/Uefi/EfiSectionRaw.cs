/*
 * Scans a raw section's payload for two marker GUIDs, recording the 32-bit value stored right
 * after each match, and checks whether a firmware volume header sits four bytes into the payload.
 * The recorded values are exposed as lists and, for display, as the first entry of each list.
 * ProcessSection clears the lists before refilling them, so Replace leaves no stale entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class EfiSectionRaw : EfiSection
    {
        public const string EfiVfrAttractGuidString = "d0bc7cb4-6a47-495f-aa11-710746da06a2";
        public const string EfiUniStrAttractGuidString = "8913C5E0-33F6-4d86-9BF1-43EF89FC0666";

        public static Guid EfiVfrAttractGuid
        {
            get { return new Guid(EfiVfrAttractGuidString); }
        }
        public static Guid EfiUniStrAttractGuid
        {
            get { return new Guid(EfiUniStrAttractGuidString); }
        }

        private List<int> mVfrOffsetList;   //offsets stored after each VFR attract GUID in this section.
        private List<int> mUniOffsetList;   //offsets stored after each string attract GUID in this section.

        private List<EfiFirmwareVolume> mFvList;

        public EfiSectionRaw(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
            : base(headers, image, offset)
        {
            mVfrOffsetList = new List<int>();
            mUniOffsetList = new List<int>();
            mFvList = new List<EfiFirmwareVolume>();

            ProcessSection();
        }

        public override void Replace(byte[] data)
        {
            base.Replace(data);
            ProcessSection();
        }

        private void ProcessSection()
        {
            mVfrOffsetList.Clear();
            mUniOffsetList.Clear();
            mFvList.Clear();

            int headerSize = 0;
            // Marshal.SizeOf of a Guid is 16, matching the 16-byte comparison below.
            int guidSize = Marshal.SizeOf(new Guid());
            int sectionSize = (int)GetSectionSize();
            if (!IsSection2(mSectionHeaders.SectionHeader))
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader);
            }
            else
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader2);
            }
            sectionSize -= headerSize;
            int dataOffset = mDataOffsetInBinary + headerSize;
            var vfrGuidArray = EfiVfrAttractGuid.ToByteArray();
            var uniGuidArray = EfiUniStrAttractGuid.ToByteArray();
            // Every byte position is tried as a GUID start, comparing each marker's byte-array
            // form against the section bytes. The bound stops 16 bytes before the end so the
            // comparison stays inside the payload.
            for (int index = 0; index < sectionSize - guidSize; index++)
            {
                bool vfrFlag = true;
                bool uniFlag = true;
                for (int i = 0; i < 16; i++)
                {  //The GUID is 20 bytes(16+4), the first 16 bytes is the GUID, And then the address of HiiBin Struct.
                    if (vfrFlag && mBinary[dataOffset + index + i] != vfrGuidArray[i]) vfrFlag = false;
                    if (uniFlag && mBinary[dataOffset + index + i] != uniGuidArray[i]) uniFlag = false;
                }

                if (vfrFlag | uniFlag)
                {
                    // On a match the index moves to the four bytes after the GUID and reads the
                    // value there. The loop's own increment then resumes the scan one byte later,
                    // inside that value.
                    index += guidSize;
                    int offset = CommonMethod.ConvertDataToStructure<Int32>(mBinary, dataOffset + index);
                    if (vfrFlag)
                    {
                        mVfrOffsetList.Add(offset);
                    }
                    else
                    {
                        mUniOffsetList.Add(offset);
                    }
                }
            }

            // The first four payload bytes are skipped before looking for a volume header. A
            // volume is considered only when the remaining bytes exceed the header's size and its
            // signature field holds the expected value, so at most one volume is added.
            int sizeFvLength = 4;
            int imageFvSize = (int)GetSectionSize() - headerSize - sizeFvLength;
            if (imageFvSize > Marshal.SizeOf(new EFI_FIRMWARE_VOLUME_HEADER()))
            {
                EFI_FIRMWARE_VOLUME_HEADER fvHeader = CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_HEADER>(mBinary, dataOffset + sizeFvLength);
                if (fvHeader.Signature == 0x4856465f)
                {
                    EfiFirmwareVolume fv = new EfiFirmwareVolume(fvHeader, mBinary, dataOffset + sizeFvLength);
                    mFvList.Add(fv);
                }
            }
        }

        [Browsable(false)]
        public List<int> VfrOffsetList {
            get { return mVfrOffsetList; }
        }

        [Browsable(false)]
        public List<int> UniOffsetList {
            get { return mUniOffsetList; }
        }

        /// <summary>
        /// Shows the first recorded value, or 0 when no marker was found; UniOffset does the same
        /// for the string marker.
        /// </summary>
        [DescriptionAttribute("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int VfrOffset
        {
            get {
                if (mVfrOffsetList.Count > 0)
                    return mVfrOffsetList[0];
                return 0;
            }
        }

        [DescriptionAttribute("")]
        [TypeConverter(typeof(DecimalHexTypeConverter))]
        public int UniOffset
        {
            get
            {
                if (mUniOffsetList.Count > 0)
                    return mUniOffsetList[0];
                return 0;
            }
        }

        [Browsable(false)]
        public List<EfiFirmwareVolume> FirmwareVolumes {
            get { return mFvList; }
        }
    }
}
