/*
 * Reads a version section's build number and its version string, and Replace redoes this whenever
 * the bytes change.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class EfiSectionVersion : EfiSection
    {
        private UInt16 mBuildNumber;
        private String mVersionString;
        public EfiSectionVersion(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
            : base(headers, image, offset)
        {
            ProcessSection();
        }

        public override void Replace(byte[] data)
        {
            base.Replace(data);
            ProcessSection();
        }

        private void ProcessSection()
        {
            int headerSize = 0;
            int stringSize = 0; // with 2 bytes 0000 at end

            byte[] tmpStringBuffer;
            if (!IsSection2(mSectionHeaders.SectionHeader))
            {
                var section = CommonMethod.ConvertDataToStructure<EFI_VERSION_SECTION>(mBinary, mDataOffsetInBinary);
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader);
                // The two subtracted bytes are the build number that follows the common header, so
                // the string starts at headerSize + 2.
                stringSize = (int)GetSectionSize(mSectionHeaders.SectionHeader) - headerSize - 2;
                mBuildNumber = section.BuildNumber;
            }
            else
            {
                var section = CommonMethod.ConvertDataToStructure<EFI_VERSION_SECTION2>(mBinary, mDataOffsetInBinary);
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader2);
                stringSize = (int)GetSection2Size(mSectionHeaders.SectionHeader2) - headerSize - 2;
                mBuildNumber = section.BuildNumber;
            }
            // Keeps one byte per two-byte character and drops the final null character. For
            // example, 12 string bytes give 12 / 2 - 1 = 5 bytes, taken from offsets 0, 2, 4, 6
            // and 8 of the string.
            tmpStringBuffer = new byte[stringSize / 2 - 1];
            for (int index = 0; index < tmpStringBuffer.Length; index++)
            {
                tmpStringBuffer[index] = mBinary[mDataOffsetInBinary + headerSize + 2 + (index * 2)];
            }
            // The kept bytes are decoded as UTF-8 rather than as UTF-16.
            mVersionString = Encoding.UTF8.GetString(tmpStringBuffer, 0, tmpStringBuffer.Length);
        }

        /// <summary>
        /// The build number is stored as 16 bits and widened to int here.
        /// </summary>
        public int BuildNumber
        {
            get { return (int)mBuildNumber; }
        }

        public String Version
        {
            get { return mVersionString; }
        }
    }
}
