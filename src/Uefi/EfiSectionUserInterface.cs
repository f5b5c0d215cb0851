/*
 * Decodes a user-interface section's payload as a UTF-16 file name, and Replace redoes this
 * whenever the bytes change.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class EfiSectionUserInterface : EfiSection
    {
        private String mFileNameString;
        public EfiSectionUserInterface(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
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
            if (!IsSection2(mSectionHeaders.SectionHeader))
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader);
                stringSize = (int)GetSectionSize(mSectionHeaders.SectionHeader) - headerSize;
            }
            else
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader2);
                stringSize = (int)GetSection2Size(mSectionHeaders.SectionHeader2) - headerSize;
            }
            // The payload ends in a two-byte null character, which this length drops, rounding an
            // odd length down. For example, a 12-byte payload gives (6 - 1) * 2 = 10 bytes, or
            // five characters.
            byte[] tmpStringBuffer = new byte[(stringSize / 2 - 1) * 2];
            for (int index = 0; index < tmpStringBuffer.Length; index++)
            {
                tmpStringBuffer[index] = mBinary[mDataOffsetInBinary + headerSize + index];
            }
            // Encoding.Unicode is little-endian UTF-16, so each pair of bytes becomes one
            // character.
            mFileNameString = Encoding.Unicode.GetString(tmpStringBuffer, 0, tmpStringBuffer.Length);
        }

        public String FileName
        {
            get { return mFileNameString; }
        }
    }
}
