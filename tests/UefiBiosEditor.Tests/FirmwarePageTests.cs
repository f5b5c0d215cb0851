/*
 * Builds a one-volume image in memory or opens the OVMF image, loads it into an image tab with the
 * main-window test helpers, and drives the Firmware page by reaching its controls by name. Each
 * test starts a window, opens a file, then checks tree nodes, list items or written bytes. Files
 * the tests write go to temporary paths and are deleted in finally, so a failing assertion leaves
 * nothing behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Uefi;
using Xunit;
using static UefiBiosEditor.Tests.MainWindowTests;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// The Firmware page of an image tab: its file tree, the tree's Export and Replace, and the
    /// toolbar search that marks the tree.
    /// </summary>
    public class FirmwarePageTests
    {
        static readonly Guid SetupGuid = new Guid("899407D7-99FE-43D8-9A21-79EC328CAC21");

        /// <summary>
        /// A section: 3-byte size and type, then the fields.
        /// </summary>
        static byte[] Section(byte type, params object[] fields)
        {
            byte[] body = Firmware.Bytes(fields);
            // The size counts the 4-byte header too, so a 20-byte body gives 24, kept as the low
            // three bytes of its little-endian form before the type byte.
            return BitConverter.GetBytes(body.Length + 4).Take(3).Concat(new[] { type }).Concat(body).ToArray();
        }

        /// <summary>
        /// One 4 KB volume whose extension header holds a GUID entry of a format other than signed
        /// contents, so it carries no certificate. Its one file is the setup file, and it is a
        /// form file too (its raw section holds a form offset); its compression section says
        /// 99 bytes but holds 3, so it is not unpacked.
        /// </summary>
        static byte[] Image()
        {
            // The raw section holds the attract GUID and the form offset 1; the compression
            // section declares 99 uncompressed bytes, then a type byte and only 3 bytes of data.
            byte[] sections = Section(0x19, EfiSectionRaw.EfiVfrAttractGuid, 1)
                .Concat(Section(0x01, 99, (byte)0, new byte[3])).ToArray();
            // File header: name GUID, 2-byte checksum, type 0x07, attributes, a 3-byte size that
            // adds the 24-byte header to the sections, and state 0xF8.
            byte[] file = Firmware.Bytes(SetupGuid, (ushort)0, (byte)0x07, (byte)0).Concat(BitConverter.GetBytes(24 + sections.Length).Take(3))
                .Concat(new byte[] { 0xF8 }).Concat(sections).ToArray();
            // Extension header: 16-byte volume name and a size of 40; the entry is a 2-byte size
            // of 20, a 2-byte type and a 16-byte GUID, so 20 + 20 = 40 bytes in all, as the size
            // field says.
            return Firmware.Volume(0x1000, 0x48, Firmware.Bytes(Guid.NewGuid(), 40, (ushort)20,
                (ushort)EfiFirmwareVolumeExtEntry.EFI_FV_EXT_TYPE_GUID_TYPE, Guid.NewGuid(), file));
        }

        [Fact]
        public void TreesTakeAnExtEntryWithoutCertificateAndACompressionSectionLeftPacked()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, Image());
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, path);
                    Assert.Equal(new[] { "Firmware", "Variable", "VFR", "PCD" }, Pages(uc));
                    TreeNode volume = Get<TreeView>(uc, "tvFiles").Nodes[0].Nodes[0];
                    // The file node's text is its index in brackets and its upper-case GUID.
                    Assert.Equal(new[] { "ExtHeader", "ExtEntry", "[0]" + SetupGuid.ToString().ToUpper() }, volume.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    // An entry of a format other than signed contents gets no certificate child.
                    Assert.Empty(volume.Nodes[1].Nodes);
                    // The setup file still reaches the VFR tree through its raw section's form
                    // offset, though its compression section stays packed.
                    Assert.Equal(new[] { SetupGuid.ToString().ToUpper() }, Get<TreeView>(uc, "tvVfrs").Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ExportWritesTheNodeAndReplaceOfTheStoreVolumeShowsItsVariables()
        {
            string exported = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fv");
            try
            {
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, Firmware.OvmfPath);
                    TreeView tree = Get<TreeView>(uc, "tvFiles");
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    EfiFirmwareVolume volume = (EfiFirmwareVolume)tree.SelectedNode.Tag;
                    AnswerFileDialog(exported);
                    Get<ToolStripMenuItem>(uc, "tsmiTvFilesExport").PerformClick();
                    // Export must write exactly the volume: FvLength bytes from its Offset in the
                    // image file.
                    Assert.Equal(Firmware.Read(Firmware.OvmfPath).Skip(volume.Offset).Take(volume.FvLength), File.ReadAllBytes(exported));

                    // Replace is offered for the store volume only.
                    Call(uc, "cmsTvFiles_Opening", null, new System.ComponentModel.CancelEventArgs());
                    Assert.True(Get<ToolStripMenuItem>(uc, "tsmiTvFilesReplace").Available);
                    tree.SelectedNode = tree.Nodes[0].Nodes[1];
                    Call(uc, "cmsTvFiles_Opening", null, new System.ComponentModel.CancelEventArgs());
                    Assert.False(Get<ToolStripMenuItem>(uc, "tsmiTvFilesReplace").Available);

                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    // The variable list starts empty, so the PK entries below can only come from
                    // the replacement.
                    Assert.Empty(Get<ListView>(uc, "lvVariable").Items);
                    AnswerFileDialog(Firmware.VarsMsPath);
                    Get<ToolStripMenuItem>(uc, "tsmiTvFilesReplace").PerformClick();
                    // Both the variable list and the file tree must show PK after Replace.
                    Assert.Contains("PK", Column(Get<ListView>(uc, "lvVariable"), 2));
                    Assert.Contains(All(tree.Nodes), n => n.Text == "PK");
                }
            }
            finally
            {
                File.Delete(exported);
            }
        }

        [Fact]
        public void SearchMarksTheMatchingNodesAndSelectsTheFirst()
        {
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = Open(form, Firmware.OvmfPath);
                ToolStripComboBox search = Get<ToolStripComboBox>(form, "tscbSearch");
                TreeView tree = Get<TreeView>(uc, "tvFiles");
                // A lower-case keyword must match upper-case node text, so the search ignores
                // case.
                search.Text = "pcddxe";
                Call(form, "tscbSearch_KeyDown", search, new KeyEventArgs(Keys.Enter));

                var marked = All(tree.Nodes).Where(n => n.ForeColor == System.Drawing.Color.Red).ToList();
                Assert.NotEmpty(marked);
                Assert.All(marked, n => Assert.Contains("PCDDXE", n.Text.ToUpper()));
                // The selection moves to the first red node.
                Assert.Same(marked[0], tree.SelectedNode);
                // The keyword is added to the drop-down items.
                Assert.Contains("pcddxe", search.Items.Cast<string>());

                // An empty keyword only clears the marks.
                search.Text = "";
                Call(form, "tscbSearch_KeyDown", search, new KeyEventArgs(Keys.Enter));
                Assert.DoesNotContain(All(tree.Nodes), n => n.ForeColor == System.Drawing.Color.Red);
            }
        }
    }
}
