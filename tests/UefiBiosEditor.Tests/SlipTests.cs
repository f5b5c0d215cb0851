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
    /// Slips in the variable and certificate layer and in the variable pages, each shown on input
    /// the test builds or on OVMF's variable store.
    /// </summary>
    public class SlipTests
    {
        static readonly Guid Inline = new Guid("11111111-2222-3333-4444-555555555555");
        static readonly Guid Stored = new Guid("66666666-7777-8888-9999-AAAAAAAAAAAA");

        /// <summary>
        /// One NVAR variable: signature, size, next (none), flags, then GUID or GUID index, ASCII
        /// name, data and, with flag 0x10, an extended header whose last two bytes give its size.
        /// </summary>
        static byte[] Nvar(byte flags, string name, byte[] data, byte[] ext)
        {
            MemoryStream body = new MemoryStream();
            if ((flags & 0x04) != 0) body.Write(Inline.ToByteArray(), 0, 16); else body.WriteByte(0);
            byte[] nameBytes = Encoding.ASCII.GetBytes(name + "\0");
            body.Write(nameBytes, 0, nameBytes.Length);
            body.Write(data, 0, data.Length);
            body.Write(ext, 0, ext.Length);
            int size = 10 + (int)body.Length;
            List<byte> nvar = new List<byte>(Encoding.ASCII.GetBytes("NVAR"));
            nvar.AddRange(BitConverter.GetBytes((ushort)size));
            nvar.AddRange(new byte[] { 0xFF, 0xFF, 0xFF, flags });
            nvar.AddRange(body.ToArray());
            return nvar.ToArray();
        }

        static byte[] NvarStore()
        {
            byte[] store = Enumerable.Repeat((byte)0xFF, 0x200).ToArray();
            byte[] vars = Nvar(0x86, "Inline", new byte[] { 1, 2 }, new byte[0])
                .Concat(Nvar(0x96, "Ext", new byte[] { 3 }, new byte[] { 0x00, 3, 0 }))
                .Concat(Nvar(0x82, "Indexed", new byte[] { 4 }, new byte[0])).ToArray();
            Array.Copy(vars, store, vars.Length);
            Array.Copy(Stored.ToByteArray(), 0, store, store.Length - 16, 16);
            return store;
        }

        [Fact]
        public void NvarVariablesKeepInlineGuidsAndThreeByteExtHeadersThroughBuild()
        {
            byte[] image = NvarStore();
            NvarStorage storage = new NvarStorage(image, 0, image.Length);
            Assert.Equal(new[] { "Inline", "Ext", "Indexed" }, storage.VariableList.Select(v => v.Name));
            Assert.Equal(new[] { Inline, Inline, Stored }, storage.VariableList.Select(v => v.VendorGuid));

            storage.Build();

            NvarStorage again = new NvarStorage(image, 0, image.Length);
            Assert.Equal(new[] { "Inline", "Ext", "Indexed" }, again.VariableList.Select(v => v.Name));
            Assert.Equal(new[] { Inline, Inline, Stored }, again.VariableList.Select(v => v.VendorGuid));
        }

        [Fact]
        public void SignedSectionCertificateCoversItsWholeLength()
        {
            // A GUID-defined section signed with a WIN_CERTIFICATE_UEFI_GUID of an RSA2048/SHA256
            // block (24 + 528 bytes), followed by a raw section.
            const int certLength = 24 + 528;
            List<byte> data = new List<byte>();
            data.AddRange(BitConverter.GetBytes((uint)certLength));
            data.AddRange(BitConverter.GetBytes((ushort)0x200));
            data.AddRange(BitConverter.GetBytes((ushort)0x0EF1));
            data.AddRange(WinCertificateUefiGuid.gEfiCertTypeRsa2048Sha256Guid.ToByteArray());
            data.AddRange(Enumerable.Range(0, 528).Select(i => (byte)i));
            data.AddRange(new byte[] { 8, 0, 0, EfiSection.EFI_SECTION_RAW, 1, 2, 3, 4 });
            List<byte> section = new List<byte>();
            int size = 24 + data.Count;
            section.AddRange(new byte[] { (byte)size, (byte)(size >> 8), (byte)(size >> 16), EfiSection.EFI_SECTION_GUID_DEFINED });
            section.AddRange(EfiSectionGuidDefined.EfiFirmwareContentsSignedGuid.ToByteArray());
            section.AddRange(BitConverter.GetBytes((ushort)24));
            section.AddRange(BitConverter.GetBytes((ushort)0x01));
            section.AddRange(data);

            EfiSectionGuidDefined signed = (EfiSectionGuidDefined)EfiSection.ParseSection(section.ToArray(), 0, section.Count).Single();

            Assert.Equal(certLength, signed.WinCertUefiGuid.ToBytes().Length);
            Assert.Equal(EfiSection.EFI_SECTION_RAW, (byte)signed.Sections.Single().ToBytes()[3]);
        }
        static string TempFile(byte[] bytes)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            return path;
        }


        [Fact]
        public void VariableHandlersWithAStoreButNoFocusedRowDoNothing()
        {
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = Open(form, Firmware.VarsMsPath);
                ShowPage(uc, "tpVariable");
                int count = uc.CurrentNvStorage.VariableList.Count;
                Assert.Null(Get<ListView>(uc, "lvVariable").FocusedItem);
                foreach (string handler in new[] { "tsmiLvVariableDelete_Click", "tsmiLvVariableExport_Click", "tsmiLvVariableExportData_Click", "btnVariableUpdate_Click" })
                {
                    Call(uc, handler, uc, EventArgs.Empty);
                }
                Assert.Equal(count, uc.CurrentNvStorage.VariableList.Count);
            }
        }

        [Fact]
        public void DellPageShowsAttributesAndIgnoresUpdateWithNoFocusedRow()
        {
            string path = TempFile(FirmwareImageTests.ImageWithDellStore());
            try
            {
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, path);
                    ShowPage(uc, "tpDellVariable");
                    ListView lv = Get<ListView>(uc, "lvDellVariable");
                    Call(uc, "btnDellVariableUpdate_Click", uc, EventArgs.Empty);

                    Select(lv, lv.Items[2]);
                    Assert.True(Get<RadioButton>(uc, "rbDellVariableAttrVRT").Checked);
                    Assert.False(Get<RadioButton>(uc, "rbDellVariableAttrAccess").Checked);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportIntoAnNvarStoreAddsTheVariable()
        {
            // A 4 KB volume holding one raw file named as an NVAR store, with the store above.
            byte[] store = NvarStore().Take(0x100).ToArray();
            byte[] file = NvarStorage.NvarFfsGuid.ToByteArray().Concat(new byte[] { 0, 0, 0x01, 0 })
                .Concat(BitConverter.GetBytes(24 + store.Length).Take(3)).Concat(new byte[] { 0xF8 }).Concat(store).ToArray();
            byte[] image = Enumerable.Repeat((byte)0xFF, 0x1000).ToArray();
            new byte[16].Concat(EfiFirmwareFile.gEfiFirmwareFileSystem2Guid.ToByteArray()).Concat(BitConverter.GetBytes(0x1000L))
                .Concat(Encoding.ASCII.GetBytes("_FVH")).Concat(BitConverter.GetBytes(EfiFirmwareVolume.EFI_FVB2_ERASE_POLARITY))
                .Concat(new byte[] { 0x48, 0, 0, 0, 0, 0, 0, 2, 1, 0, 0, 0, 0, 0x10, 0, 0 }).Concat(new byte[8]).Concat(file).ToArray().CopyTo(image, 0);
            string imagePath = TempFile(image);
            string variablePath = TempFile(Nvar(0x86, "Imported", new byte[] { 7 }, new byte[0]));
            try
            {
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, imagePath);
                    ShowPage(uc, "tpVariable");
                    Assert.IsType<NvarStorage>(uc.CurrentNvStorage);

                    AnswerFileDialog(variablePath);
                    Call(uc, "tsmiLvVariableImport_Click", uc, EventArgs.Empty);

                    Assert.Equal("Imported", uc.CurrentNvStorage.VariableList.Last().Name);
                }
            }
            finally
            {
                File.Delete(imagePath);
                File.Delete(variablePath);
            }
        }
    }
}
