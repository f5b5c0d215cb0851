/*
 * Copies a firmware-volume-image section's payload and finds the firmware volumes inside it,
 * exposing them through FirmwareVolumes. Replace reruns the scan on the new bytes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class EfiSectionFirmwareVolumeImage : EfiSection
    {
        private byte[] mFvImage;
        private List<EfiFirmwareVolume> mFvList;

        public EfiSectionFirmwareVolumeImage(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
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
            int fvSize = (int)GetSectionSize();
            if (!IsSection2(mSectionHeaders.SectionHeader))
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader);
            }
            else
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader2);
            }
            // The volume image is the section size minus whichever header form is present.
            fvSize -= headerSize;
            mFvImage = new byte[fvSize];
            System.Array.Copy(mBinary, mDataOffsetInBinary + headerSize, mFvImage, 0, mFvImage.Length);

            mFvList = new List<EfiFirmwareVolume>();
            // Volumes are looked for at 0x1000-byte steps. Where the expected signature is found,
            // the scan jumps past the whole volume by its FvLength; otherwise it moves on by one
            // block. A trailing piece shorter than one block is never examined: a 0x2800-byte
            // payload is checked only at 0 and 0x1000.
            int blockSize = 0x1000;
            for (int offset = 0; offset + blockSize <= mFvImage.Length; )
            {
                EfiFirmwareVolume fv = null;
                EFI_FIRMWARE_VOLUME_HEADER fvHeader = CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_HEADER>(mFvImage, offset);
                if (fvHeader.Signature == 0x4856465f) {
                    fv = new EfiFirmwareVolume(fvHeader, mFvImage, offset);
                    mFvList.Add(fv);
                }
                if (fv != null) {
                    offset += fv.FvLength;
                }
                else
                {
                    offset += blockSize;
                }
            }
        }

        [Browsable(false)]
        public List<EfiFirmwareVolume> FirmwareVolumes {
            get { return mFvList; }
        }
    }
}
