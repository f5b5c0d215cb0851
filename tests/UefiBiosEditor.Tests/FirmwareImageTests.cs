using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Uefi;
using Xunit;

namespace UefiBiosEditor.Tests
{
    public class FirmwareImageTests
    {
        #region OVMF
        [Fact]
        public void OvmfOpensWithItsVolumesStoreAndPcdDatabases()
        {
            EfiFirmwareImage image = new EfiFirmwareImage(Firmware.Read(Firmware.OvmfPath));

            Assert.Equal(3, image.FirmwareVolumes.Count);
            Assert.Equal(image.FirmwareVolumes.Cast<Binary>(), image.BinaryRegions);
            Assert.Null(image.FIT);
            Assert.Empty(image.Microcodes);

            // The file tree fills the list from each volume's store, as ConstructFileTreeVolume does.
            Assert.Empty(image.NvStorageList);
            foreach (EfiFirmwareVolume volume in image.BinaryRegions.OfType<EfiFirmwareVolume>())
            {
                if (volume.NvStorage != null)
                {
                    image.NvStorageList.Add(volume.NvStorage);
                }
            }
            SystemNvDataFv store = Assert.IsType<SystemNvDataFv>(Assert.Single(image.NvStorageList));
            Assert.Equal(EdkVariable.EdkVariableType.AuthenticatedVariable, store.VariableType);

            // Both PCD drivers sit in the LZMA-compressed volume; only their database section parses.
            foreach (Guid driver in new[] { PcdDatabase.gPcdPeiDataBaseGuid, PcdDatabase.gPcdDxeDataBaseGuid })
            {
                EfiFirmwareFile file = Assert.Single(image.FindFirmwareFiles(driver));
                PcdDatabase pcd = Assert.Single(file.Sections
                    .Select(section => PcdDatabase.Parse(section.SectionData.Source, section.SectionData.Offset)),
                    database => database != null);
                Assert.NotEmpty(pcd.LocalTokenNumberTable);
                Assert.Equal(pcd.LocalTokenNumberTable.Count, pcd.PcdInfoList.Count);
                Assert.Equal(pcd.PcdDatabaseInit.Length, (uint)pcd.ToBytes().Length);
                foreach (uint token in pcd.LocalTokenNumberTable)
                {
                    Assert.NotEqual("UNKNOWN", PcdDatabase.GetPcdTypeString(token));
                    Assert.NotEqual("UNKNOWN", PcdDatabase.GetPcdDatumTypeString(token));
                }
                Assert.Contains("BOOLEAN", pcd.LocalTokenNumberTable.Select(PcdDatabase.GetPcdDatumTypeString));
                if (driver == PcdDatabase.gPcdDxeDataBaseGuid)
                {
                    Assert.NotEmpty(pcd.VariableHead);
                    Assert.All(pcd.VariableHead, head => Assert.Equal("TCG2_VERSION", pcd.GetVariableName(head.StringIndex)));
                }
            }
            Assert.Empty(image.FindFirmwareFiles(Guid.NewGuid()));
        }

        [Fact]
        public void OvmfBuildsUnchangedAndWithAnEditedVariable()
        {
            byte[] original = Firmware.Read(Firmware.OvmfPath);
            EfiFirmwareImage image = new EfiFirmwareImage((byte[])original.Clone());
            Assert.Equal(original, image.Build());

            // OVMF.fd ships an empty store: replace the store volume with the enrolled one, as the
            // Replace menu of a store volume does.
            byte[] vars = Firmware.Read(Firmware.VarsMsPath);
            image.FirmwareVolumes[0].Replace(vars);
            byte[] before = image.Build();
            Assert.Equal(original.Skip(vars.Length), before.Skip(vars.Length));
            Assert.Equal(vars, before.Take(vars.Length));

            SystemNvDataFv store = image.FirmwareVolumes[0].NvStorage;
            EfiVariable timeout = store.GetVariable("Timeout", EfiVariable.EfiGlobalVariableGuid);
            byte[] data = timeout.Data.Select(b => (byte)~b).ToArray();
            timeout.Data = data;
            byte[] after = image.Build();

            Assert.Equal(original.Length, after.Length);
            int[] changed = Enumerable.Range(0, after.Length).Where(i => after[i] != before[i]).ToArray();
            Assert.Equal(data.Length, changed.Length);
            Assert.Equal(data.Length - 1, changed.Last() - changed.First());

            SystemNvDataFv reparsed = new EfiFirmwareImage(after).FirmwareVolumes[0].NvStorage;
            Assert.Equal(data, reparsed.GetVariable("Timeout", EfiVariable.EfiGlobalVariableGuid).Data);
            Assert.Equal(store.VariableList.Select(v => v.Name + v.VendorGuid + BitConverter.ToString(v.Data)),
                reparsed.VariableList.Select(v => v.Name + v.VendorGuid + BitConverter.ToString(v.Data)));
        }
        #endregion

        #region FIT and microcode
        private const int McOffset = 0x1000;
        private const int FitOffset = 0x2000;

        /// <summary>
        /// 64 KB of erased flash with one microcode update at 0x1000 and a FIT at 0x2000 that lists
        /// it, the FIT pointer at image end - 0x40.
        /// </summary>
        private static byte[] ImageWithFitAndMicrocode()
        {
            byte[] image = Erased(0x10000);
            long imageBase = 0x100000000 - image.Length;

            uint[] header = { 1, 0xB4, 0x04152019, 0x906EA, 0, 1, 0x22, 0x400 - 48, 0x400, 0, 0, 0 };
            for (int i = 0; i < 0x400; i += 4)
            {
                uint word = i < 48 ? header[i / 4] : (uint)(i * 0x01010101);
                BitConverter.GetBytes(word).CopyTo(image, McOffset + i);
            }
            uint sum = 0;
            for (int i = 0; i < 0x400; i += 4)
            {
                sum += BitConverter.ToUInt32(image, McOffset + i);
            }
            BitConverter.GetBytes(0 - sum).CopyTo(image, McOffset + 16);

            FitEntry(image, FitOffset, 0x2020205F5449465F, 2, 0);
            FitEntry(image, FitOffset + 16, (ulong)(imageBase + McOffset), 0, 1);
            BitConverter.GetBytes((ulong)(imageBase + FitOffset)).CopyTo(image, image.Length - 0x40);
            return image;
        }

        private static void FitEntry(byte[] image, int offset, ulong address, int size, byte type)
        {
            BitConverter.GetBytes(address).CopyTo(image, offset);
            BitConverter.GetBytes(size).CopyTo(image, offset + 8);
            image[offset + 11] = 0;
            BitConverter.GetBytes((ushort)0x0100).CopyTo(image, offset + 12);
            image[offset + 14] = type;
            image[offset + 15] = 0;
        }

        [Fact]
        public void FitListsItsEntriesAndMicrocodeHoldsTheUpdate()
        {
            EfiFirmwareImage image = new EfiFirmwareImage(ImageWithFitAndMicrocode());

            Assert.Equal(FitOffset, image.FIT.Offset);
            Assert.Equal(new byte[] { 0, 1 }, image.FIT.Entries.Select(entry => entry.Type));
            Assert.Equal(32, image.FIT.ToBytes().Length);
            Assert.Contains(FitTableType.FIT_TABLE_TYPE_HEADER.ToString(), image.FIT.ToString());
            Assert.Contains(FitTableType.FIT_TABLE_TYPE_MICROCODE.ToString(), image.FIT.ToString());

            Microcode microcode = Assert.Single(image.Microcodes);
            Assert.Equal(McOffset, microcode.Offset);
            Assert.Equal(0x906EAu, microcode.MicrocodeHeader.ProcessorSignature.Uint32);
            Assert.Equal(0xB4u, microcode.MicrocodeHeader.UpdateRevision);
            Assert.Equal(0x400, microcode.ToBytes().Length);
            Assert.Contains("04/15/2019", microcode.ToString());
        }

        [Fact]
        public void BadChecksumHidesTheUpdateAndAStrayPointerHidesTheFit()
        {
            byte[] bytes = ImageWithFitAndMicrocode();
            bytes[McOffset + 100] ^= 1;
            BitConverter.GetBytes(0xFFFFFFFFul).CopyTo(bytes, bytes.Length - 0x40);

            EfiFirmwareImage image = new EfiFirmwareImage(bytes);

            Assert.Empty(image.Microcodes);
            Assert.Null(image.FIT);
        }
        #endregion

        #region Dell variable store
        private static readonly Guid Namespace = new Guid("12345678-9ABC-DEF0-1122-334455667788");

        internal static byte[] Position(byte state, uint nameId, uint attributes, Guid? ns, string name, byte[] data)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(state);
            writer.Write((byte)0x04);
            writer.Write((byte)((ns != null ? 1 : 0) | (name != null ? 2 : 0)));
            writer.Write((byte)0);
            writer.Write(nameId);
            writer.Write(7u);
            writer.Write(attributes);
            writer.Write(data.Length);
            if (ns != null)
            {
                writer.Write(ns.Value.ToByteArray());
            }
            if (name != null)
            {
                writer.Write(Encoding.Unicode.GetBytes(name + "\0"));
            }
            writer.Write(data);
            return stream.ToArray();
        }

        /// <summary>
        /// 16 KB of erased flash with a 4 KB store at 0x1000: a stored named position with a
        /// namespace, a deleted one without either, and a stored named one.
        /// </summary>
        internal static byte[] ImageWithDellStore()
        {
            byte[] image = Erased(0x4000);
            byte[] positions = Position(0x05, 0x10, 7, Namespace, "Setup", new byte[] { 1, 2, 3, 4 })
                .Concat(Position(0x55, 0x20, 2, null, null, new byte[] { 9 }))
                .Concat(Position(0x05, 0x30, 6, null, "Boot", new byte[] { 5, 6 })).ToArray();
            Encoding.ASCII.GetBytes("$DV2").CopyTo(image, 0x1000);
            BitConverter.GetBytes(0x1000).CopyTo(image, 0x1004);
            positions.CopyTo(image, 0x1008);
            return image;
        }

        [Fact]
        public void DellStoreListsPositionsAndKeepsEditsAndReclaim()
        {
            byte[] bytes = ImageWithDellStore();
            EfiFirmwareImage image = new EfiFirmwareImage(bytes);
            Assert.Equal(bytes, image.Build());

            Assert.Equal(new[] { typeof(Binary), typeof(DellVariable2), typeof(Binary) }, image.BinaryRegions.Select(region => region.GetType()));
            DellVariable2 store = (DellVariable2)image.BinaryRegions[1];
            Assert.Equal(0x1000, store.Offset);
            Assert.Equal(new[] { "Setup", "", "Boot" }, store.PositionList.Select(pos => pos.Name));
            DellVariable2.StorePosition setup = store.PositionList[0];
            Assert.Equal(Namespace, setup.Namespace);
            Assert.True(setup.NamespaceOffset > 0);
            Assert.Equal(0, store.PositionList[1].NamespaceOffset);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, setup.Data);
            Assert.Equal(new uint[] { 7, 2, 6 }, store.PositionList.Select(pos => pos.Attributes));
            Assert.Equal(new byte[] { 0x05, 0x55, 0x05 }, store.PositionList.Select(pos => pos.State));

            setup.Data = new byte[] { 0xA, 0xB, 0xC, 0xD, 0xE, 0xF };
            store.PositionList[2].NameId = 0x31;
            store.Reclaim();
            Assert.Equal(2, store.PositionList.Count);

            DellVariable2 reparsed = new EfiFirmwareImage(image.Build()).BinaryRegions.OfType<DellVariable2>().Single();
            Assert.Equal(new[] { "Setup", "Boot" }, reparsed.PositionList.Select(pos => pos.Name));
            Assert.Equal(setup.Data, reparsed.PositionList[0].Data);
            Assert.Equal(6u, reparsed.PositionList[0].DataSize);
            Assert.Equal(Namespace, reparsed.PositionList[0].Namespace);
            Assert.Equal(0x31u, reparsed.PositionList[1].NameId);
            Assert.Equal(new byte[] { 5, 6 }, reparsed.PositionList[1].Data);
        }

        [Fact]
        public void DellPositionRunningPastTheStoreEndsTheList()
        {
            byte[] bytes = ImageWithDellStore();
            // The store now ends inside the last position.
            BitConverter.GetBytes(8 + 0x50).CopyTo(bytes, 0x1004);

            DellVariable2 store = new EfiFirmwareImage(bytes).BinaryRegions.OfType<DellVariable2>().Single();

            Assert.Equal(2, store.PositionList.Count);
        }
        #endregion

        #region Not firmware, volume sanity
        [Fact]
        public void RandomBytesOpenWithNoVolumes()
        {
            byte[] bytes = new byte[0x100000];
            new Random(1).NextBytes(bytes);

            EfiFirmwareImage image = new EfiFirmwareImage(bytes);

            Assert.Empty(image.FirmwareVolumes);
            Assert.Null(image.FIT);
            Assert.Empty(image.Microcodes);
            Assert.Equal(bytes, Assert.Single(image.BinaryRegions).ToBytes());
            Assert.Equal(bytes, image.Build());
        }

        [Fact]
        public void VolumeHeadersWithoutASaneLengthAreNotVolumes()
        {
            byte[] image = Erased(0x4000);
            VolumeHeader(image, 0x1000, 0);         // would never advance the scan
            VolumeHeader(image, 0x2000, 0x1000);    // the one real volume
            VolumeHeader(image, 0x3000, 0x100000);  // runs past the image end

            EfiFirmwareImage firmware = new EfiFirmwareImage(image);

            Assert.Equal(0x2000, Assert.Single(firmware.FirmwareVolumes).Offset);
            Assert.Equal(new[] { 0, 0x2000, 0x3000 }, firmware.BinaryRegions.Select(region => region.Offset));
        }

        /// <summary>
        /// An empty file system volume header: FFS2, one block map entry, the rest erased.
        /// </summary>
        private static void VolumeHeader(byte[] image, int offset, ulong fvLength)
        {
            Array.Clear(image, offset, 0x48);
            EfiFirmwareFile.gEfiFirmwareFileSystem2Guid.ToByteArray().CopyTo(image, offset + 0x10);
            BitConverter.GetBytes(fvLength).CopyTo(image, offset + 0x20);
            Encoding.ASCII.GetBytes("_FVH").CopyTo(image, offset + 0x28);
            BitConverter.GetBytes(EfiFirmwareVolume.EFI_FVB2_ERASE_POLARITY).CopyTo(image, offset + 0x2C);
            BitConverter.GetBytes((ushort)0x48).CopyTo(image, offset + 0x30);
            image[offset + 0x37] = 2;
            BitConverter.GetBytes(1).CopyTo(image, offset + 0x38);
            BitConverter.GetBytes(0x1000).CopyTo(image, offset + 0x3C);
        }
        #endregion

        private static byte[] Erased(int length)
        {
            return Enumerable.Repeat((byte)0xFF, length).ToArray();
        }
    }
}
