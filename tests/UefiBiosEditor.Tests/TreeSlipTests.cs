using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Uefi;
using Xunit;
using static UefiBiosEditor.Tests.MainWindowTests;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// Slips in the file, VFR and storage trees and in the VFR text, shown through the main window
    /// on a tiny image and a small form package that the tests build.
    /// </summary>
    public class TreeSlipTests
    {
        static readonly Guid SetupGuid = new Guid("899407D7-99FE-43D8-9A21-79EC328CAC21");
        static readonly Guid NameValueGuid = new Guid("a1b2c3d4-0000-1111-2222-333344445555");
        static readonly Guid FrameworkGuid = FormBrowserGuid.EfiIfrFrameworkGuid;
        static readonly Guid VendorGuid = new Guid("11223344-5566-7788-99aa-bbccddeeff00");
        static readonly byte[] End = { 0x29, 0x02 };

        static byte[] Bytes(params object[] fields)
        {
            return fields.SelectMany(f => f is byte b ? new[] { b } : f is ushort u ? BitConverter.GetBytes(u)
                : f is int i ? BitConverter.GetBytes(i) : f is Guid g ? g.ToByteArray()
                : f is string s ? Encoding.ASCII.GetBytes(s + "\0") : (byte[])f).ToArray();
        }

        /// <summary>
        /// An IFR opcode: its byte, the length with the scope bit, then the fields.
        /// </summary>
        static byte[] Op(byte opCode, bool scope, params object[] fields)
        {
            byte[] body = Bytes(fields);
            return new[] { opCode, (byte)((body.Length + 2) | (scope ? 0x80 : 0)) }.Concat(body).ToArray();
        }

        /// <summary>
        /// A section: 3-byte size and type, then the fields.
        /// </summary>
        static byte[] Section(byte type, params object[] fields)
        {
            byte[] body = Bytes(fields);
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
            byte[] sections = Section(0x19, EfiSectionRaw.EfiVfrAttractGuid, 1)
                .Concat(Section(0x01, 99, (byte)0, new byte[3])).ToArray();
            byte[] file = Bytes(SetupGuid, (ushort)0, (byte)0x07, (byte)0).Concat(BitConverter.GetBytes(24 + sections.Length).Take(3))
                .Concat(new byte[] { 0xF8 }).Concat(sections).ToArray();
            byte[] volume = Bytes(new byte[16], EfiFirmwareFile.gEfiFirmwareFileSystem2Guid, 0x1000, 0, "_FVH".Select(c => (byte)c).ToArray(),
                (int)EfiFirmwareVolume.EFI_FVB2_ERASE_POLARITY, (ushort)0x48, (ushort)0, (ushort)0x48, (byte)0, (byte)2, 1, 0x1000, 0, 0,
                Guid.NewGuid(), 40, (ushort)20, (ushort)EfiFirmwareVolumeExtEntry.EFI_FV_EXT_TYPE_GUID_TYPE, Guid.NewGuid(), file);
            return volume.Concat(Enumerable.Repeat((byte)0xFF, 0x1000 - volume.Length)).ToArray();
        }

        [Fact]
        public void SetupFileWithUnpackedCompressionAndUncertifiedExtEntryOpens()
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
                    Assert.Equal(new[] { "ExtHeader", "ExtEntry", "[0]" + SetupGuid.ToString().ToUpper() }, volume.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Empty(volume.Nodes[1].Nodes);
                    Assert.Equal(new[] { SetupGuid.ToString().ToUpper() }, Get<TreeView>(uc, "tvVfrs").Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void IfrFromTextShowsStoragesAndWritesPlainVfr()
        {
            object[] question = { (ushort)2, (ushort)3, (ushort)0x10, (ushort)1, (ushort)0, (byte)0 };
            byte[] body = new[]
            {
                Op(0x0E, true, Guid.NewGuid(), (ushort)1, (ushort)0, (byte)0),
                Op(0x24, false, Guid.NewGuid(), (ushort)1, (ushort)4, "Setup"),
                Op(0x25, false, (ushort)2, NameValueGuid),
                Op(0x01, true, (ushort)1, (ushort)2),
                Op(0x05, true, question.Concat(new object[] { (byte)0, (byte)1, (byte)200, (byte)0 }).ToArray()),
                Op(0x09, false, (ushort)4, (byte)0, (byte)0, (byte)5),
                Op(0x5B, false, (ushort)0, (byte)0, (byte)5), End,
                Op(0x07, true, question.Concat(new object[] { (byte)0, (byte)0, (byte)100, (byte)16 }).ToArray()), End,
                // Framework OPTIONKEY and VAREQNAME, and a vendor opcode whose next byte is 2.
                Op(0x5F, false, FrameworkGuid, (byte)0, (ushort)0x10, new byte[8], (ushort)1),
                Op(0x5F, false, FrameworkGuid, (byte)1, (ushort)0x10, (ushort)5),
                Op(0x5F, false, VendorGuid, (byte)2, (ushort)0),
                End, End,
            }.SelectMany(b => b).ToArray();
            byte[] package = BitConverter.GetBytes(body.Length + 4).Take(3).Concat(new byte[] { 0x02 }).Concat(body).ToArray();

            using (FirmwareForm form = Start())
            {
                WhenShown<IfrFromTextForm>(f => { Get<TextBox>(f, "txtIfrText").Text = BitConverter.ToString(package).Replace("-", " "); Get<Button>(f, "btnOK").PerformClick(); });
                Get<ToolStripMenuItem>(form, "tsmiMainIfrFromText").PerformClick();
                UefiUserControl uc = form.CurrentUefiUserControl;
                Assert.Equal(new[] { "Setup" }, Get<TreeView>(uc, "tvStorage").Nodes.Cast<TreeNode>().Select(n => n.Text));

                TreeView vfrs = Get<TreeView>(uc, "tvVfrs");
                vfrs.SelectedNode = vfrs.Nodes[0].Nodes[0];
                List<string> tree = All(Get<TreeView>(uc, "tvVfrParse").Nodes).Select(n => n.Text).ToList();
                Assert.Contains("default = 5", tree);
                Assert.Equal(2, tree.Count(t => t == "guidop guid = " + FrameworkGuid.ToString().ToUpper()));
                Assert.Contains("guidop guid = " + VendorGuid.ToString().ToUpper(), tree);

                string text = Get<RichTextBox>(uc, "rtbVfrParseText").Text;
                Assert.Contains("guid = " + NameValueGuid.ToString().ToUpper() + ";", text);
                Assert.DoesNotContain("0x" + NameValueGuid.ToString().ToUpper(), text);
                Assert.Contains("maximum = 200,", text);
                Assert.Contains("minimum = 1,", text);
                Assert.Contains("step = 16,", text);
                Assert.Contains("default = 5, defaultstore = 0x0000,", text);
            }
        }
    }
}
