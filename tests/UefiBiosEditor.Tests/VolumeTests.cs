using System;
using System.Collections.Generic;
using System.Linq;
using Uefi;
using Xunit;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// The volume, file, section and variable layer on Debian's OVMF images.
    /// </summary>
    public class VolumeTests
    {
        static List<EfiFirmwareVolume> RootVolumes(byte[] image)
        {
            return new EfiFirmwareImage(image).FirmwareVolumes;
        }

        static IEnumerable<EfiSection> AllSections(IEnumerable<EfiSection> sections)
        {
            foreach (EfiSection section in sections ?? Enumerable.Empty<EfiSection>())
            {
                yield return section;
                EfiSectionGuidDefined guided = section as EfiSectionGuidDefined;
                if (guided != null)
                {
                    foreach (EfiSection inner in AllSections(guided.Sections)) yield return inner;
                }
            }
        }

        [Fact]
        public void OvmfVolumesListFilesAndTheLzmaVolumeListsDxeDriversByName()
        {
            List<EfiFirmwareVolume> volumes = RootVolumes(Firmware.Read(Firmware.OvmfPath));

            Assert.Equal(3, volumes.Count);
            List<EfiSectionGuidDefined> lzma = volumes.SelectMany(v => v.FirmwareFiles)
                .SelectMany(f => f.Sections ?? new List<EfiSection>()).OfType<EfiSectionGuidDefined>()
                .Where(s => s.SectionDefinitionGuid == EfiSectionGuidDefined.LzmaCustomDecompressGuid).ToList();
            Assert.NotEmpty(lzma);
            List<EfiFirmwareFile> nested = AllSections(lzma.SelectMany(s => s.Sections)).OfType<EfiSectionFirmwareVolumeImage>()
                .SelectMany(s => s.FirmwareVolumes).SelectMany(v => v.FirmwareFiles).ToList();
            List<string> names = nested.Where(f => f.Type == EfiFirmwareFile.FileType.EFI_FV_FILETYPE_DRIVER)
                .SelectMany(f => f.Sections).OfType<EfiSectionUserInterface>().Select(s => s.FileName).ToList();
            Assert.Contains("PlatformDxe", names);
            Assert.Contains("PcdDxe", names);
            Assert.True(names.Count > 50);
        }

        [Fact]
        public void VarsStoreListsSecureBootVariablesAndItsWorkingBlock()
        {
            SystemNvDataFv store = RootVolumes(Firmware.Read(Firmware.VarsMsPath)).Single().NvStorage;

            List<string> names = store.VariableList.Where(v => !v.Deleted).Select(v => v.Name).ToList();
            Assert.Contains("PK", names);
            Assert.Contains("KEK", names);
            Assert.Contains("db", names);
            Assert.Contains("dbx", names);
            EfiVariable pk = store.VariableList.First(v => v.Name == "PK");
            Assert.Equal(EfiVariable.EfiGlobalVariableGuid, pk.VendorGuid);
            Assert.Equal(0x27u, pk.Attributes);
            Assert.Equal((uint)pk.Data.Length, pk.DataSize);
            Assert.Equal(SystemNvDataFv.EdkiiWorkingBlockSignatureGuid, store.FaultTolerant.WorkingBlockHeader.Signature);
            Assert.Equal(0xFE0UL, store.FaultTolerant.WorkingBlockHeader.WriteQueueSize);
        }

        [Fact]
        public void ChangedVariableDataSurvivesStoreBuildAndReparse()
        {
            byte[] image = Firmware.Read(Firmware.VarsMsPath);
            SystemNvDataFv store = RootVolumes(image).Single().NvStorage;
            EfiVariable db = store.VariableList.First(v => v.Name == "db" && !v.Deleted);
            byte[] data = db.Data;
            data[data.Length - 1] ^= 0x5A;
            db.Data = data;

            store.Build();

            SystemNvDataFv again = RootVolumes(image).Single().NvStorage;
            Assert.Equal(data, again.VariableList.First(v => v.Name == "db" && !v.Deleted).Data);
            Assert.Equal(store.VariableList.Count, again.VariableList.Count);
        }
    }
}
