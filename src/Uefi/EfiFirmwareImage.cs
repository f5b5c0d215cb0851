using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Uefi
{
    /// <summary>
    /// A whole firmware image as read from a file. It finds the root regions (firmware volumes, the
    /// Dell variable store and the plain bytes between them), the FIT and the microcode updates.
    /// Every region points into this one image array, so edits that the stores write in place are
    /// in what Build returns.
    /// </summary>
    public class EfiFirmwareImage : Binary
    {
        #region Constants
        private const uint FirmwareVolumeSignature = 0x4856465F; // "_FVH"
        /// <summary>
        /// Root regions are looked for on 4 KB boundaries, as the nested volume scans do.
        /// </summary>
        private const int ScanStep = 0x1000;
        /// <summary>
        /// A volume header with one block map entry and its terminator. The volume constructor
        /// reads these 72 bytes for its checksum.
        /// </summary>
        private const int MinimumVolumeHeaderLength = 72;
        /// <summary>
        /// Microcode updates start on 16-byte boundaries.
        /// </summary>
        private const int MicrocodeAlignment = 16;
        #endregion

        #region Constructors
        /// <summary>
        /// Runs on the loader's worker thread, so it must not throw on a file that is not firmware:
        /// such a file gives no volumes, one plain region, no FIT and no microcode.
        /// </summary>
        public EfiFirmwareImage(byte[] image)
        {
            mBinary = image;
            mDataOffsetInBinary = 0;
            mDataLengthInBinary = image.Length;
            NvStorageList = new List<INvStorage>();
            Scan();
        }
        #endregion

        #region Properties
        public string FileName { get; set; }

        /// <summary>
        /// The root volumes, the same objects as in BinaryRegions.
        /// </summary>
        [Browsable(false)]
        public List<EfiFirmwareVolume> FirmwareVolumes { get; private set; }

        /// <summary>
        /// The root regions in image order: EfiFirmwareVolume, DellVariable2 and plain Binary
        /// regions for the bytes between them.
        /// </summary>
        [Browsable(false)]
        public List<Binary> BinaryRegions { get; private set; }

        /// <summary>
        /// Empty after a scan. The file tree fills it with every store it meets.
        /// </summary>
        [Browsable(false)]
        public List<INvStorage> NvStorageList { get; private set; }

        /// <summary>
        /// Null when the image has no FIT.
        /// </summary>
        [Browsable(false)]
        public FirmwareInterfaceTable FIT { get; private set; }

        [Browsable(false)]
        public List<Microcode> Microcodes { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Every file with this name, also inside nested volumes and compressed or GUID-defined
        /// sections.
        /// </summary>
        public List<EfiFirmwareFile> FindFirmwareFiles(Guid fileName)
        {
            List<EfiFirmwareFile> files = new List<EfiFirmwareFile>();
            foreach (EfiFirmwareVolume volume in FirmwareVolumes)
            {
                FindFirmwareFiles(files, fileName, volume);
            }
            return files;
        }

        /// <summary>
        /// Returns the whole image, same length. Each region is built first: store volumes, NVAR
        /// files inside file system volumes and the Dell store write their edits into the shared
        /// image as they build. The results of file system volumes are not pasted back, because
        /// those volumes re-lay their files from what the parser understood and refill free space;
        /// the shared image already holds every in-place edit and replace, so an image saved
        /// unchanged comes back byte for byte.
        /// </summary>
        public override byte[] Build()
        {
            foreach (Binary region in BinaryRegions)
            {
                region.Build();
            }
            return ToBytes();
        }

        /// <summary>
        /// Writes data over the start of the image, which keeps its size, then scans again. The
        /// tree refills NvStorageList, so it is cleared here.
        /// </summary>
        public override void Replace(byte[] data)
        {
            base.Replace(data);
            mDataLengthInBinary = mBinary.Length;
            NvStorageList.Clear();
            Scan();
        }

        private void Scan()
        {
            FirmwareVolumes = new List<EfiFirmwareVolume>();
            BinaryRegions = new List<Binary>();

            int gapStart = 0;
            int offset = 0;
            while (offset < mBinary.Length)
            {
                EfiFirmwareVolume volume = ParseVolume(offset);
                DellVariable2 store = volume == null ? DellVariable2.Parse(mBinary, offset) : null;
                if (volume == null && store == null)
                {
                    offset += ScanStep;
                    continue;
                }

                AddGap(gapStart, offset);
                if (volume != null)
                {
                    FirmwareVolumes.Add(volume);
                    BinaryRegions.Add(volume);
                    offset += volume.FvLength;
                }
                else
                {
                    BinaryRegions.Add(store);
                    offset += store.Length;
                }
                gapStart = offset;
            }
            AddGap(gapStart, mBinary.Length);

            FIT = FirmwareInterfaceTable.Parse(mBinary);

            Microcodes = new List<Microcode>();
            offset = 0;
            while (offset < mBinary.Length)
            {
                Microcode microcode = Microcode.Parse(mBinary, offset);
                if (microcode == null)
                {
                    offset += MicrocodeAlignment;
                    continue;
                }
                Microcodes.Add(microcode);
                offset += (int)CommonMethod.AlignValue((uint)microcode.Length, MicrocodeAlignment);
            }
        }

        /// <summary>
        /// A volume at offset, or null. The header must hold at least one block map entry and the
        /// volume must fit in the image: the nested scans trust FvLength and never end on 0.
        /// </summary>
        private EfiFirmwareVolume ParseVolume(int offset)
        {
            if (mBinary.Length - offset < MinimumVolumeHeaderLength)
            {
                return null;
            }
            EFI_FIRMWARE_VOLUME_HEADER header = CommonMethod.ConvertDataToStructure<EFI_FIRMWARE_VOLUME_HEADER>(mBinary, offset);
            if (header.Signature != FirmwareVolumeSignature
                || header.HeaderLength < MinimumVolumeHeaderLength
                || header.FvLength < header.HeaderLength
                || header.FvLength > (ulong)(mBinary.Length - offset))
            {
                return null;
            }
            return new EfiFirmwareVolume(header, mBinary, offset);
        }

        private void AddGap(int start, int end)
        {
            if (end > start)
            {
                BinaryRegions.Add(new Binary(mBinary, start, end - start));
            }
        }

        private static void FindFirmwareFiles(List<EfiFirmwareFile> files, Guid fileName, EfiFirmwareVolume volume)
        {
            foreach (EfiFirmwareFile file in volume.FirmwareFiles)
            {
                if (file.Name == fileName)
                {
                    files.Add(file);
                }
                foreach (EfiFirmwareVolume innerVolume in file.FirmwareVolumes)
                {
                    FindFirmwareFiles(files, fileName, innerVolume);
                }
                FindFirmwareFiles(files, fileName, file.Sections);
            }
        }

        private static void FindFirmwareFiles(List<EfiFirmwareFile> files, Guid fileName, List<EfiSection> sections)
        {
            // A compression section that could not be unpacked has no section list.
            if (sections == null)
            {
                return;
            }
            foreach (EfiSection section in sections)
            {
                List<EfiFirmwareVolume> volumes = new List<EfiFirmwareVolume>();
                switch (section.Type)
                {
                    case EfiSection.SectionType.EFI_SECTION_COMPRESSION:
                        FindFirmwareFiles(files, fileName, ((EfiSectionCompression)section).Sections);
                        break;
                    case EfiSection.SectionType.EFI_SECTION_GUID_DEFINED:
                        FindFirmwareFiles(files, fileName, ((EfiSectionGuidDefined)section).Sections);
                        break;
                    case EfiSection.SectionType.EFI_SECTION_FIRMWARE_VOLUME_IMAGE:
                        volumes = ((EfiSectionFirmwareVolumeImage)section).FirmwareVolumes;
                        break;
                    case EfiSection.SectionType.EFI_SECTION_RAW:
                        volumes = ((EfiSectionRaw)section).FirmwareVolumes;
                        break;
                }
                foreach (EfiFirmwareVolume volume in volumes)
                {
                    FindFirmwareFiles(files, fileName, volume);
                }
            }
        }
        #endregion
    }
}
