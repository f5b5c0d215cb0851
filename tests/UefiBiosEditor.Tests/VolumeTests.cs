/*
 * Tests the firmware volume, file, section and variable parsers against OVMF images read from disk
 * and against byte layouts built by the helpers here. The root volumes come from EfiFirmwareImage,
 * and the tests walk files and sections down to names, variables and certificates. Each test
 * parses, checks what it finds, then changes a parsed object and checks that Build or Reclaim
 * either gives the expected bytes or throws. Nvar and NvarStore are internal, so other tests can
 * build the same NVAR layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Uefi;
using Xunit;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// The volume, file, section and variable layer on Debian's OVMF images and on an NVAR store
    /// and a signed section that the tests build.
    /// </summary>
    public class VolumeTests
    {
        static List<EfiFirmwareVolume> RootVolumes(byte[] image)
        {
            // Only the top-level volumes are returned; volumes nested inside sections are reached
            // through EfiSectionFirmwareVolumeImage.
            return new EfiFirmwareImage(image).FirmwareVolumes;
        }

        /// <summary>
        /// Walks depth-first and yields each section before its children, but descends only into
        /// GUID-defined sections. A null list gives no sections, so it is safe on files whose
        /// Sections is null.
        /// </summary>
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
            // LZMA sections are looked for only among the direct sections of top-level files; the
            // DXE drivers sit inside the volume images those sections contain.
            List<EfiSectionGuidDefined> lzma = volumes.SelectMany(v => v.FirmwareFiles)
                .SelectMany(f => f.Sections ?? new List<EfiSection>()).OfType<EfiSectionGuidDefined>()
                .Where(s => s.SectionDefinitionGuid == EfiSectionGuidDefined.LzmaCustomDecompressGuid).ToList();
            Assert.NotEmpty(lzma);
            // AllSections is needed here because a volume image section can sit below further
            // GUID-defined sections rather than directly under the LZMA section.
            List<EfiFirmwareFile> nested = AllSections(lzma.SelectMany(s => s.Sections)).OfType<EfiSectionFirmwareVolumeImage>()
                .SelectMany(s => s.FirmwareVolumes).SelectMany(v => v.FirmwareFiles).ToList();
            List<string> names = nested.Where(f => f.Type == EfiFirmwareFile.FileType.EFI_FV_FILETYPE_DRIVER)
                .SelectMany(f => f.Sections).OfType<EfiSectionUserInterface>().Select(s => s.FileName).ToList();
            Assert.Contains("PlatformDxe", names);
            Assert.Contains("PcdDxe", names);
            Assert.True(names.Count > 50);

            // Replaced with a volume of an unknown file system, it lists no files and builds the new bytes.
            byte[] data = Firmware.Volume(volumes[2].FvLength, 0, new byte[0]);
            // Offset 16 of a firmware volume header is the file system GUID, so a random GUID
            // gives a file system the parser does not know, and it should list no files.
            Guid.NewGuid().ToByteArray().CopyTo(data, 16);
            volumes[2].Replace(data);
            Assert.Empty(volumes[2].FirmwareFiles);
            // With no parsed files to rebuild, Build must give back exactly the replaced bytes.
            Assert.Equal(data, volumes[2].Build());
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
            // The attribute value is compared exactly, so any extra flag the parser adds or drops
            // fails the test.
            Assert.Equal(0x27u, pk.Attributes);
            Assert.Equal((uint)pk.Data.Length, pk.DataSize);
            Assert.Equal(SystemNvDataFv.EdkiiWorkingBlockSignatureGuid, store.FaultTolerant.WorkingBlockHeader.Signature);
            Assert.Equal(0xFE0UL, store.FaultTolerant.WorkingBlockHeader.WriteQueueSize);
            // Grown past the variable area, the store does not build.
            pk.Data = new byte[0x10000];
            // Build checks the new size against the space the store has instead of writing past
            // it.
            Assert.Throws<InvalidOperationException>(() => store.Build());

            // In a volume of two stores and a working block, the second store and its working block
            // end where the volume ends.
            Func<int, byte[]> Store = size => Firmware.Bytes(SystemNvDataFv.EfiAuthenticatedVariableGuid, size, 0xFE5A, 0)
                .Concat(Firmware.Erased(size - 28)).ToArray();
            byte[] two = Firmware.Volume(0x2000, 0, Store(0x7B8).Concat(Store(0x800)).Concat(SystemNvDataFv.EdkiiWorkingBlockSignatureGuid.ToByteArray()).ToArray());
            SystemNvDataFv.EfiSystemNvDataFvGuid.ToByteArray().CopyTo(two, 16);
            // The second store starts at 0x7B8 bytes in, and its working block follows. The check
            // shows that both lengths are taken up to the end of the volume instead of a fixed
            // size.
            SystemNvDataFv second = RootVolumes(two).Single().NvStorage2;
            Assert.Equal(0x2000, second.Offset + second.Length);
            Assert.Equal(0x2000, second.FaultTolerant.Offset + second.FaultTolerant.Length);
        }

        static readonly Guid Inline = new Guid("11111111-2222-3333-4444-555555555555");
        static readonly Guid Stored = new Guid("66666666-7777-8888-9999-AAAAAAAAAAAA");

        /// <summary>
        /// One NVAR variable: signature, size, next (none), flags, then GUID or GUID index, ASCII
        /// name, data and, with flag 0x10, an extended header whose last two bytes give its size.
        /// </summary>
        internal static byte[] Nvar(byte flags, string name, byte[] data, byte[] ext)
        {
            MemoryStream body = new MemoryStream();
            // Flag 0x04 puts the vendor GUID inline. Otherwise a one-byte index 0 is written, and
            // it resolves to the GUID that NvarStore puts in the last 16 bytes.
            if ((flags & 0x04) != 0) body.Write(Inline.ToByteArray(), 0, 16); else body.WriteByte(0);
            byte[] nameBytes = Encoding.ASCII.GetBytes(name + "\0");
            body.Write(nameBytes, 0, nameBytes.Length);
            body.Write(data, 0, data.Length);
            body.Write(ext, 0, ext.Length);
            // The 10 header bytes are the signature (4), size (2), next (3) and flags (1). Inline
            // has a 16-byte GUID, 7 name bytes and 2 data bytes, so its size is 35.
            int size = 10 + (int)body.Length;
            List<byte> nvar = new List<byte>(Encoding.ASCII.GetBytes("NVAR"));
            nvar.AddRange(BitConverter.GetBytes((ushort)size));
            nvar.AddRange(new byte[] { 0xFF, 0xFF, 0xFF, flags });
            nvar.AddRange(body.ToArray());
            return nvar.ToArray();
        }

        internal static byte[] NvarStore()
        {
            byte[] store = Firmware.Erased(0x200);
            // Ext's extension ends in 3, 0, which is a little-endian size of 3 covering all three
            // bytes. Indexed (0x82) has no inline GUID, so it takes the stored GUID.
            byte[] vars = Nvar(0x86, "Inline", new byte[] { 1, 2 }, new byte[0])
                .Concat(Nvar(0x96, "Ext", new byte[] { 3 }, new byte[] { 0x00, 3, 0 }))
                .Concat(Nvar(0x82, "Indexed", new byte[] { 4 }, new byte[0])).ToArray();
            Array.Copy(vars, store, vars.Length);
            // The GUID store sits at the end of the 0x200-byte region, after the erased bytes that
            // follow the variables.
            Array.Copy(Stored.ToByteArray(), 0, store, store.Length - 16, 16);
            return store;
        }

        [Fact]
        public void NvarStoreKeepsItsGuidsThroughBuildAndReclaimTakesTheNewestData()
        {
            byte[] image = NvarStore();
            NvarStorage storage = new NvarStorage(image, 0, image.Length);
            Assert.Equal(new[] { "Inline", "Ext", "Indexed" }, storage.VariableList.Select(v => v.Name));
            Assert.Equal(new[] { Inline, Inline, Stored }, storage.VariableList.Select(v => v.VendorGuid));

            storage.Build();

            // The store is parsed again from the same array, so this checks the bytes Build left
            // in image.
            NvarStorage again = new NvarStorage(image, 0, image.Length);
            Assert.Equal(new[] { "Inline", "Ext", "Indexed" }, again.VariableList.Select(v => v.Name));
            Assert.Equal(new[] { Inline, Inline, Stored }, again.VariableList.Select(v => v.VendorGuid));

            // Grown to end where the GUID store starts, the variables build; one byte more does not.
            EfiVariable indexed = again.VariableList[2];
            // Nvar writes sizes of 35, 34 and 20, which total 89. The usable space is 512 - 16 =
            // 496 bytes, so Indexed grows by 407 bytes and ends exactly where the GUID store
            // begins.
            indexed.Data = new byte[indexed.Data.Length + image.Length - 16 - again.VariableList.Sum(v => v.VariableLength)];
            again.Build();
            Assert.Equal(new[] { Inline, Inline, Stored }, new NvarStorage(image, 0, image.Length).VariableList.Select(v => v.VendorGuid));
            indexed.Data = new byte[indexed.Data.Length + 1];
            Assert.Throws<InvalidOperationException>(() => again.Build());

            // Updated twice (Chain, then data 2, then data 3), Chain reclaims the newest data.
            byte[] chain = Nvar(0x83, "Chain", new byte[] { 1 }, new byte[0]);
            // Chain's next field (bytes 6 to 8) is set to its own length, 18, so it points at the
            // entry that follows. A next of 0xFFFFFF marks the end of the chain.
            chain[6] = (byte)chain.Length;
            chain[7] = chain[8] = 0;
            // Each update entry is 11 bytes, a 10-byte header plus one data byte. The first points
            // 11 bytes on to the second, and the second ends the chain with next 0xFFFFFF.
            byte[] chained = chain.Concat(Firmware.Bytes(Encoding.ASCII.GetBytes("NVAR"), (ushort)11, (ushort)11, (byte)0, (byte)0x88, (byte)2))
                .Concat(Firmware.Bytes(Encoding.ASCII.GetBytes("NVAR"), (ushort)11, (ushort)0xFFFF, (byte)0xFF, (byte)0x88, (byte)3))
                .Concat(Firmware.Erased(0x40)).ToArray();
            NvarStorage updated = new NvarStorage(chained, 0, chained.Length);
            // Reclaim follows the chain to its last entry and leaves one variable holding that
            // entry's data.
            updated.Reclaim();
            Assert.Equal(new byte[] { 3 }, updated.VariableList.Single().Data);
        }

        [Fact]
        public void SignedSectionCertificateCoversItsWholeLength()
        {
            // A GUID-defined section signed with a WIN_CERTIFICATE_UEFI_GUID of an RSA2048/SHA256
            // block (24 + 528 bytes), followed by a raw section.
            const int certLength = 24 + 528;
            List<byte> data = new List<byte>();
            // The certificate header is 24 bytes: length (4), revision (2), type (2) and the
            // 16-byte certificate type GUID.
            data.AddRange(BitConverter.GetBytes((uint)certLength));
            data.AddRange(BitConverter.GetBytes((ushort)0x200));
            data.AddRange(BitConverter.GetBytes((ushort)0x0EF1));
            data.AddRange(WinCertificateUefiGuid.gEfiCertTypeRsa2048Sha256Guid.ToByteArray());
            data.AddRange(Enumerable.Range(0, 528).Select(i => (byte)i));
            // The raw section is 8 bytes: a 24-bit size of 8, a type byte and 4 payload bytes.
            data.AddRange(new byte[] { 8, 0, 0, EfiSection.EFI_SECTION_RAW, 1, 2, 3, 4 });
            List<byte> section = new List<byte>();
            // 24 section header bytes plus 552 certificate bytes plus 8 raw bytes gives 584,
            // written as a 24-bit little-endian size.
            int size = 24 + data.Count;
            section.AddRange(new byte[] { (byte)size, (byte)(size >> 8), (byte)(size >> 16), EfiSection.EFI_SECTION_GUID_DEFINED });
            section.AddRange(EfiSectionGuidDefined.EfiFirmwareContentsSignedGuid.ToByteArray());
            // A data offset of 24 starts the section data, and so the certificate, directly after
            // the GUID-defined header.
            section.AddRange(BitConverter.GetBytes((ushort)24));
            section.AddRange(BitConverter.GetBytes((ushort)0x01));
            section.AddRange(data);

            EfiSectionGuidDefined signed = (EfiSectionGuidDefined)EfiSection.ParseSection(section.ToArray(), 0, section.Count).Single();

            // The certificate parsed back must cover all 552 bytes, so the raw section after it is
            // found at the right place.
            Assert.Equal(certLength, signed.WinCertUefiGuid.ToBytes().Length);
            Assert.Equal(EfiSection.EFI_SECTION_RAW, (byte)signed.Sections.Single().ToBytes()[3]);
        }
    }
}
