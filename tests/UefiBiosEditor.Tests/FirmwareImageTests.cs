/*
 * Exercises whole-image parsing, rebuilding and the PCD, FIT, Microcode and Dell Variable pages.
 * Two tests open the OVMF image: one walks the PCD tree against the parsed databases, and one
 * rebuilds unchanged and after a variable edit. Synthetic images are assembled byte by byte:
 * erased flash with a microcode update and a FIT pointing at it, and erased flash with a Dell
 * store of three positions. Those go through the UI (select, edit, drag, reclaim, save) and are
 * reopened, or are damaged and reparsed. The last tests check that random bytes and volume headers
 * with bad lengths do not become volumes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Be.Windows.Forms;
using Uefi;
using Xunit;
using static UefiBiosEditor.Tests.MainWindowTests;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// The image as a whole, and its PCD, FIT, Microcode and Dell Variable pages.
    /// </summary>
    public class FirmwareImageTests
    {
        #region OVMF
        [Fact]
        public void OvmfPcdPageListsThePeiAndDxeDatabases()
        {
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = Open(form, Firmware.OvmfPath);
                EfiFirmwareImage image = uc.FirmwareImage;
                Assert.Equal(3, image.FirmwareVolumes.Count);
                // Region list equal to the volume list means the three volumes cover the file with
                // no gaps in between.
                Assert.Equal(image.FirmwareVolumes.Cast<Binary>(), image.BinaryRegions);
                Assert.Null(image.FIT);
                Assert.Empty(image.Microcodes);
                SystemNvDataFv store = Assert.IsType<SystemNvDataFv>(Assert.Single(image.NvStorageList));
                Assert.Equal(EdkVariable.EdkVariableType.AuthenticatedVariable, store.VariableType);

                // Both PCD drivers sit in the LZMA-compressed volume; only their database section parses.
                ShowPage(uc, "tpPcd");
                TreeView tree = Get<TreeView>(uc, "tvPcd");
                Assert.Equal(new[] { "PEI PCD", "DXE PCD" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                foreach (TreeNode group in tree.Nodes)
                {
                    TreeNode node = Assert.Single(group.Nodes.Cast<TreeNode>());
                    PcdDatabase pcd = (PcdDatabase)node.Tag;
                    tree.SelectedNode = node;
                    Assert.Same(pcd.PcdDatabaseInit, Get<PropertyGrid>(uc, "propertyGrid2").SelectedObject);
                    // The hex box shows exactly PcdDatabaseInit.Length bytes of the selected
                    // database.
                    Assert.Equal(pcd.PcdDatabaseInit.Length, (uint)Get<HexBox>(uc, "hexBoxPcd").ByteProvider.Length);

                    // Under a database node, child 0 holds one node per local token, and each
                    // token lists Type at 1, Datum Type at 2 and its info entry at 3.
                    List<TreeNode> tokens = node.Nodes[0].Nodes.Cast<TreeNode>().ToList();
                    Assert.Equal(pcd.LocalTokenNumberTable.Count, tokens.Count);
                    Assert.DoesNotContain(tokens, t => t.Nodes[1].Text == "Type: UNKNOWN" || t.Nodes[2].Text == "Datum Type: UNKNOWN");
                    Assert.Contains(tokens, t => t.Nodes[2].Text == "Datum Type: BOOLEAN");
                    tree.SelectedNode = tokens.Last().Nodes[3];
                    Assert.Same(pcd.PcdInfoList.Last(), Get<PropertyGrid>(uc, "propertyGrid2").SelectedObject);
                }
                // Only the DXE group (index 1) is searched for the VariableHead node, and every
                // head it lists must name TCG2_VERSION.
                List<TreeNode> variables = tree.Nodes[1].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "VariableHead").Nodes.Cast<TreeNode>().ToList();
                Assert.NotEmpty(variables);
                Assert.All(variables, head => Assert.EndsWith(": TCG2_VERSION", head.Text));
            }
        }

        [Fact]
        public void OvmfBuildsUnchangedAndWithAnEditedVariable()
        {
            byte[] original = Firmware.Read(Firmware.OvmfPath);
            EfiFirmwareImage image = new EfiFirmwareImage((byte[])original.Clone());
            // Building an unedited image must give back the input byte for byte.
            Assert.Equal(original, image.Build());

            // OVMF.fd ships an empty store: replace the store volume with the enrolled one, as the
            // Replace menu of a store volume does.
            byte[] vars = Firmware.Read(Firmware.VarsMsPath);
            image.FirmwareVolumes[0].Replace(vars);
            byte[] before = image.Build();
            // The replacement is as long as volume 0, and that volume sits at offset 0, so only
            // the first vars.Length bytes may change.
            Assert.Equal(original.Skip(vars.Length), before.Skip(vars.Length));
            Assert.Equal(vars, before.Take(vars.Length));

            SystemNvDataFv store = image.FirmwareVolumes[0].NvStorage;
            EfiVariable timeout = store.GetVariable("Timeout", EfiVariable.EfiGlobalVariableGuid);
            // ~b differs from b in every byte, so every data byte of the edit shows up as a
            // changed byte.
            byte[] data = timeout.Data.Select(b => (byte)~b).ToArray();
            timeout.Data = data;
            byte[] after = image.Build();

            Assert.Equal(original.Length, after.Length);
            int[] changed = Enumerable.Range(0, after.Length).Where(i => after[i] != before[i]).ToArray();
            // Exactly data.Length changed bytes spanning data.Length positions means the data was
            // rewritten in place, with no header or checksum byte touched.
            Assert.Equal(data.Length, changed.Length);
            Assert.Equal(data.Length - 1, changed.Last() - changed.First());

            SystemNvDataFv reparsed = new EfiFirmwareImage(after).FirmwareVolumes[0].NvStorage;
            Assert.Equal(data, reparsed.GetVariable("Timeout", EfiVariable.EfiGlobalVariableGuid).Data);
            // Every variable's name, GUID and data must survive the reparse, in the same order.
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
            byte[] image = Firmware.Erased(0x10000);
            // The image is mapped to end at 4 GB, so offset x sits at address 0x100000000 -
            // 0x10000 + x.
            long imageBase = 0x100000000 - image.Length;

            // The 48-byte microcode header: header version 1, revision 0xB4, a date word,
            // signature 0x906EA, a checksum left at 0, loader revision 1, flags 0x22, data size
            // 0x400 - 48 and total size 0x400.
            uint[] header = { 1, 0xB4, 0x04152019, 0x906EA, 0, 1, 0x22, 0x400 - 48, 0x400, 0, 0, 0 };
            for (int i = 0; i < 0x400; i += 4)
            {
                // The body after the header is filled with nonzero words derived from each offset.
                uint word = i < 48 ? header[i / 4] : (uint)(i * 0x01010101);
                BitConverter.GetBytes(word).CopyTo(image, McOffset + i);
            }
            uint sum = 0;
            for (int i = 0; i < 0x400; i += 4)
            {
                sum += BitConverter.ToUInt32(image, McOffset + i);
            }
            // The checksum word at offset 16 was 0 while summing, so storing 0 - sum makes all 256
            // dwords add to zero mod 2^32.
            BitConverter.GetBytes(0 - sum).CopyTo(image, McOffset + 16);

            // The header entry is type 0, and its size field of 2 counts itself plus the microcode
            // entry.
            FitEntry(image, FitOffset, 0x2020205F5449465F, 2, 0);
            FitEntry(image, FitOffset + 16, (ulong)(imageBase + McOffset), 0, 1);
            // The pointer read at image end - 0x40 holds the FIT's mapped address, not its file
            // offset.
            BitConverter.GetBytes((ulong)(imageBase + FitOffset)).CopyTo(image, image.Length - 0x40);
            return image;
        }

        private static void FitEntry(byte[] image, int offset, ulong address, int size, byte type)
        {
            BitConverter.GetBytes(address).CopyTo(image, offset);
            // The 4-byte write covers the size and byte 11; zeroing byte 11 leaves a 24-bit size
            // field. Version 0x0100 goes at bytes 12-13, the type at 14 and a checksum byte of 0
            // at 15.
            BitConverter.GetBytes(size).CopyTo(image, offset + 8);
            image[offset + 11] = 0;
            BitConverter.GetBytes((ushort)0x0100).CopyTo(image, offset + 12);
            image[offset + 14] = type;
            image[offset + 15] = 0;
        }

        [Fact]
        public void FitAndMicrocodePagesShowTheTableAndExportTheUpdate()
        {
            byte[] bytes = ImageWithFitAndMicrocode();
            string path = VariablePageTests.TempFile(bytes);
            string exported = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
            try
            {
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, path);
                    Assert.Equal(new[] { "Firmware", "Variable", "VFR", "PCD", "FIT", "Microcode" }, Pages(uc));
                    string fit = Get<RichTextBox>(uc, "rtbFit").Text;
                    Assert.Contains(FitTableType.FIT_TABLE_TYPE_HEADER.ToString(), fit);
                    Assert.Contains(FitTableType.FIT_TABLE_TYPE_MICROCODE.ToString(), fit);
                    // Two 16-byte entries make the 32 bytes shown.
                    Assert.Equal(32, Get<HexBox>(uc, "hexBoxFit").ByteProvider.Length);

                    // Flags, signature, revision and offset name the update.
                    ShowPage(uc, "tpMicrocode");
                    TreeView tree = Get<TreeView>(uc, "tvMicrocode");
                    tree.SelectedNode = Assert.Single(tree.Nodes.Cast<TreeNode>());
                    // Built from flags 22 with signature 906ea, then revision b4, then the
                    // update's offset 1000h.
                    Assert.Equal("22906ea_000000b4_00001000h", tree.SelectedNode.Text);
                    Assert.Contains("04/15/2019", Get<RichTextBox>(uc, "rtbMicrocode").Text);
                    AnswerFileDialog(exported);
                    Get<ToolStripMenuItem>(uc, "tsmiTvMicrocodeExport").PerformClick();
                    // The export writes the whole 0x400-byte update as it lies in the image.
                    Assert.Equal(bytes.Skip(McOffset).Take(0x400), File.ReadAllBytes(exported));
                }
            }
            finally
            {
                File.Delete(path);
                File.Delete(exported);
            }
        }

        [Fact]
        public void BadChecksumHidesTheUpdateAndAStrayPointerHidesTheFit()
        {
            byte[] bytes = ImageWithFitAndMicrocode();
            // Flipping one bit of the body breaks the zero dword sum, so the update is dropped.
            bytes[McOffset + 100] ^= 1;
            // 0xFFFFFFFF does not point at a valid FIT header, so no FIT is reported.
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
            // Flag bit 0 marks that a 16-byte namespace GUID follows, and bit 1 marks that a
            // null-terminated UTF-16 name follows.
            writer.Write((byte)((ns != null ? 1 : 0) | (name != null ? 2 : 0)));
            writer.Write((byte)0);
            writer.Write(nameId);
            writer.Write(7u);
            writer.Write(attributes);
            // The fixed part is 20 bytes and ends with the data length. The optional GUID, the
            // name and then the data follow in that order.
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
            byte[] image = Firmware.Erased(0x4000);
            // Sizes: 20 + 16 + 12 + 4 = 0x34, then 20 + 1 = 0x15, then 20 + 10 + 2 = 0x20, for
            // 0x69 bytes in all.
            byte[] positions = Position(0x05, 0x10, 7, Namespace, "Setup", new byte[] { 1, 2, 3, 4 })
                .Concat(Position(0x55, 0x20, 2, null, null, new byte[] { 9 }))
                .Concat(Position(0x05, 0x30, 6, null, "Boot", new byte[] { 5, 6 })).ToArray();
            Encoding.ASCII.GetBytes("$DV2").CopyTo(image, 0x1000);
            // The size field counts the 8-byte signature and size header, and the positions start
            // right after it at 0x1008.
            BitConverter.GetBytes(0x1000).CopyTo(image, 0x1004);
            positions.CopyTo(image, 0x1008);
            return image;
        }

        [Fact]
        public void DellPageUpdatesMovesAndReclaimsPositionsThatSaveWrites()
        {
            string path = VariablePageTests.TempFile(ImageWithDellStore());
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
            try
            {
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, path);
                    ShowPage(uc, "tpDellVariable");
                    ListView lv = Get<ListView>(uc, "lvDellVariable");
                    // Column 4 shows NameId in hex without a prefix.
                    Assert.Equal(new[] { "10", "20", "30" }, Column(lv, 4));
                    Assert.Equal(Namespace.ToString().ToUpper(), lv.Items[0].SubItems[6].Text);
                    Assert.Equal("", lv.Items[1].SubItems[6].Text);

                    // Update with no focused row changes nothing; attributes 6 show as VRT.
                    Call(uc, "btnDellVariableUpdate_Click", uc, EventArgs.Empty);
                    Select(lv, lv.Items[2]);
                    Assert.True(Get<RadioButton>(uc, "rbDellVariableAttrVRT").Checked);
                    Assert.False(Get<RadioButton>(uc, "rbDellVariableAttrAccess").Checked);

                    Select(lv, lv.Items[0]);
                    ((DynamicByteProvider)Get<HexBox>(uc, "hexBoxDellVariable").ByteProvider).WriteByte(0, 0xA);
                    Get<TextBox>(uc, "txtDellVariableNameId").Text = "31";
                    Get<Button>(uc, "btnDellVariableUpdate").PerformClick();
                    // The NameId text is read as hex, which the reopened value 0x31 confirms.
                    Assert.Equal("31", lv.Items[0].SubItems[4].Text);

                    // The first row dragged after the last moves itself, cells and all.
                    ListViewItem source = lv.Items[0];
                    // An insertion mark after the last row moves the dragged first row to the end,
                    // and it stays selected.
                    lv.InsertionMark.Index = 2;
                    lv.InsertionMark.AppearsAfterItem = true;
                    Call(uc, "lvDellVariable_DragDrop", lv, new DragEventArgs(new DataObject(source), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                    Assert.Same(source, lv.SelectedItems[0]);
                    Assert.Equal(new[] { "20", "30", "31" }, Column(lv, 4));
                    // Dropped just before itself, it stays where it is.
                    lv.InsertionMark.Index = 2;
                    lv.InsertionMark.AppearsAfterItem = false;
                    Call(uc, "lvDellVariable_DragDrop", lv, new DragEventArgs(new DataObject(source), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                    Assert.Equal(new[] { "20", "30", "31" }, Column(lv, 4));

                    // Build > Reclaim > Dell Variable, confirmed, drops the deleted position.
                    WhenShown<Form>(f => f.DialogResult = DialogResult.OK);
                    Get<ToolStripMenuItem>(form, "tsmiMainReclaimDellVariable").PerformClick();
                    // The reclaim drops the deleted position 20 and keeps the two stored ones in
                    // their current order.
                    Assert.Equal(new[] { "30", "31" }, Column(lv, 4));

                    AnswerFileDialog(saved);
                    Get<ToolStripMenuItem>(form, "tsmiMainSave").PerformClick();
                    DellVariable2 reopened = Open(form, saved).FirmwareImage.BinaryRegions.OfType<DellVariable2>().Single();
                    // Saved order follows the list order after the drag, so Boot precedes Setup.
                    // The reopened Setup carries the edited byte, NameId and namespace.
                    Assert.Equal(new[] { "Boot", "Setup" }, reopened.PositionList.Select(pos => pos.Name));
                    Assert.Equal(new byte[] { 5, 6 }, reopened.PositionList[0].Data);
                    Assert.Equal(new byte[] { 0xA, 2, 3, 4 }, reopened.PositionList[1].Data);
                    Assert.Equal(0x31u, reopened.PositionList[1].NameId);
                    Assert.Equal(Namespace, reopened.PositionList[1].Namespace);
                }
            }
            finally
            {
                File.Delete(path);
                File.Delete(saved);
            }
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
            // The fixed seed keeps the bytes the same on every run.
            new Random(1).NextBytes(bytes);

            EfiFirmwareImage image = new EfiFirmwareImage(bytes);

            Assert.Empty(image.FirmwareVolumes);
            Assert.Null(image.FIT);
            Assert.Empty(image.Microcodes);
            // With nothing recognised, one region holds the whole input and Build returns it
            // unchanged.
            Assert.Equal(bytes, Assert.Single(image.BinaryRegions).ToBytes());
            Assert.Equal(bytes, image.Build());
        }

        [Fact]
        public void VolumeHeadersWithoutASaneLengthAreNotVolumes()
        {
            byte[] image = Firmware.Erased(0x4000);
            Firmware.VolumeHeader(0, 0).CopyTo(image, 0x1000);         // would never advance the scan
            Firmware.VolumeHeader(0x1000, 0).CopyTo(image, 0x2000);    // the one real volume
            Firmware.VolumeHeader(0x100000, 0).CopyTo(image, 0x3000);  // runs past the image end

            EfiFirmwareImage firmware = new EfiFirmwareImage(image);

            Assert.Equal(0x2000, Assert.Single(firmware.FirmwareVolumes).Offset);
            // Rejected headers stay inside plain regions: the bytes before the volume, the volume
            // itself, and everything from 0x3000 to the end.
            Assert.Equal(new[] { 0, 0x2000, 0x3000 }, firmware.BinaryRegions.Select(region => region.Offset));
        }

        #endregion
    }
}
