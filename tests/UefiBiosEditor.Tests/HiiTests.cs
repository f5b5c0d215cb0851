/*
 * Builds HII form and string packages byte by byte and checks how EfiHii and EfiIfrParser read
 * them, both directly and through the VFR page of a tab opened from the OVMF image, from pasted
 * IFR text or from a binary file. Op, Question, Package and StringPackage lay out UEFI IFR opcodes
 * and HII packages; tests nest opcodes by setting the scope bit and closing each scope with End.
 * Results are read from formset and form lists, storage buffers filled with defaults, parse-tree
 * text and the generated VFR text.
 */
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
    /// Forms and strings as the VFR page, "IFR From Text" and "IFR From Binary" read and show them.
    /// </summary>
    public class HiiTests
    {
        #region IFR builders
        static readonly Guid FormSetGuid = new Guid("11223344-5566-7788-99aa-bbccddeeff00");
        static readonly Guid StoreGuid = new Guid("a1b2c3d4-0000-1111-2222-333344445555");
        /// <summary>
        /// END opcode 0x29, length 2, no scope bit; in these packages each opcode built with scope
        /// true is closed by one of these.
        /// </summary>
        static readonly byte[] End = { 0x29, 0x02 };

        /// <summary>
        /// An opcode: its byte, the length with the scope bit, then the fields in order.
        /// </summary>
        static byte[] Op(byte opCode, bool scope, params object[] fields)
        {
            byte[] body = Firmware.Bytes(fields);
            // The length byte counts the 2-byte header, and 0x80 marks an opened scope: FormSet's
            // body is 21 bytes (GUID 16, title 2, help 2, flags 1), so its length byte is 23 |
            // 0x80 = 0x97.
            return new[] { opCode, (byte)((body.Length + 2) | (scope ? 0x80 : 0)) }.Concat(body).ToArray();
        }

        /// <summary>
        /// Prompt, help, question id, varstore id, var offset and question flags.
        /// </summary>
        static object[] Question(ushort id, ushort varStoreId, ushort varOffset)
        {
            return new object[] { (ushort)2, (ushort)3, id, varStoreId, varOffset, (byte)0 };
        }

        static byte[] FormSet(ushort title) { return Op(0x0E, true, FormSetGuid, title, (ushort)0, (byte)0); }
        static byte[] Form(ushort id, ushort title) { return Op(0x01, true, id, title); }
        static byte[] VarStore(ushort id, ushort size, string name) { return Op(0x24, false, StoreGuid, id, size, name); }

        static byte[] Package(byte type, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(p => p).ToArray();
            // The header packs a 24-bit length that includes its own 4 bytes, with the type in the
            // top byte: a 30-byte form body gives 34 | 0x02 << 24 = 0x02000022.
            return BitConverter.GetBytes((uint)(body.Length + 4) | ((uint)type << 24)).Concat(body).ToArray();
        }

        static byte[] FormPackage(params byte[][] ops) { return Package(0x02, ops); }

        static byte[] Ucs2(string s) { return Encoding.Unicode.GetBytes(s + "\0"); }

        /// <summary>
        /// A one-byte numeric question whose standard default is the value of the given expression.
        /// </summary>
        static byte[] NumericWithDefault(ushort id, ushort varStoreId, ushort varOffset, params byte[][] expression)
        {
            // The numeric has flags 0, minimum 0, maximum 200 and step 1; DEFAULT (default id 0,
            // type 0) opens a VALUE scope holding the expression, and the three Ends close VALUE,
            // DEFAULT and the numeric in that order.
            return Op(0x07, true, Question(id, varStoreId, varOffset).Concat(new object[] { (byte)0, (byte)0, (byte)200, (byte)1 }).ToArray())
                .Concat(Op(0x5B, true, (ushort)0, (byte)0)).Concat(Op(0x5A, true)).Concat(expression.SelectMany(o => o))
                .Concat(End).Concat(End).Concat(End).ToArray();
        }

        /// <summary>
        /// A strings package: ids count from 1 in the order given; a string is a UCS-2 block, bytes
        /// are a block as they stand.
        /// </summary>
        static byte[] StringPackage(string lang, params object[] strings)
        {
            // The 46 counts the 4-byte header Package adds, the header size and string-info offset
            // (both this value) and 34 zero bytes for the language window and name; the
            // null-terminated language follows, so "en-US" gives 46 + 6 = 52, where the blocks
            // begin.
            uint hdrSize = (uint)(46 + lang.Length + 1);
            var parts = new List<byte[]> { BitConverter.GetBytes(hdrSize), BitConverter.GetBytes(hdrSize), new byte[34], Encoding.ASCII.GetBytes(lang + "\0") };
            foreach (object s in strings)
            {
                // A string becomes block type 0x14 with its UCS-2 text and terminator; a byte
                // array must already be a whole block.
                parts.Add(s as byte[] ?? new byte[] { 0x14 }.Concat(Ucs2((string)s)).ToArray());
            }
            // Block type 0 ends the string blocks.
            parts.Add(new byte[] { 0x00 });
            return Package(0x04, parts.ToArray());
        }

        /// <summary>
        /// Formset titled by string 1 with a buffer store and one form holding a checkbox.
        /// </summary>
        static byte[] SampleForms()
        {
            // The checkbox sits at offset 0 of the 4-byte store with flags 0x01; the two Ends
            // close the form and the formset.
            return FormPackage(FormSet(1), VarStore(1, 4, "Setup"), Form(1, 2),
                Op(0x06, false, Question(0x10, 1, 0).Concat(new object[] { (byte)0x01 }).ToArray()), End, End);
        }

        static EfiIfrParser ParseOne(byte[] package)
        {
            EfiHii hii = new EfiHii(package, new List<BrowserStorage>());
            // Each package used here must give exactly one parsed formset.
            Assert.Single(hii.IfrList);
            return hii.IfrList[0];
        }
        #endregion

        [Fact]
        public void OvmfVfrPageListsTheDriversWithFormsAndStrings()
        {
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = Open(form, Firmware.OvmfPath);
                var hiiByName = new Dictionary<string, EfiHii>();
                foreach (TreeNode node in Get<TreeView>(uc, "tvVfrs").Nodes)
                {
                    if (node.Tag is EfiHii) hiiByName[node.Text] = (EfiHii)node.Tag;
                }

                // The message lists the drivers found when fewer than five had forms.
                Assert.True(hiiByName.Count >= 5, string.Join(",", hiiByName.Keys));
                foreach (var entry in hiiByName)
                {
                    Assert.True(entry.Value.IfrList.Count > 0 && entry.Value.UniList.Count > 0, entry.Key);
                    foreach (EfiIfrParser ifr in entry.Value.IfrList)
                    {
                        // Every formset title must resolve to non-empty en-US text.
                        Assert.NotEqual("", entry.Value.GetString(ifr.FormSet.FormSetTitle, "en-US"));
                        Assert.All(ifr.FormSet.FormList, f => Assert.NotEmpty(f.StatementList));
                    }
                }

                EfiHii platform = hiiByName["PlatformDxe"];
                FormBrowserFormSet formSet = platform.IfrList[0].FormSet;
                Assert.Equal("OVMF Platform Configuration", platform.GetString(formSet.FormSetTitle, "en-US"));
                FormBrowserForm form1 = Assert.Single(formSet.FormList);
                Assert.Equal("OVMF Settings", platform.GetString(form1.FormTitle, "en-US", 0));
                Assert.Equal(new[] { "Preferred Resolution at Next Boot", "", "Commit Changes and Exit", "Discard Changes and Exit" },
                    form1.StatementList.Select(s => platform.GetString(s.Prompt, "en-US")));
                Assert.Equal("MainFormState", Assert.Single(formSet.StorageList).BrowserStorage.Name);
                Assert.Contains("MainFormState", Get<TreeView>(uc, "tvStorage").Nodes.Cast<TreeNode>().Select(n => n.Text));

                // The driver's PE32, searched as a whole, gives the same forms.
                EfiHii scanned = new EfiHii(platform.ToBytes(), new List<BrowserStorage>());
                // Re-parsing the driver's bytes as one block must find the same formset again byte
                // for byte, so the scan finds forms inside larger data.
                Assert.Equal(platform.IfrList[0].ToBytes(), Assert.Single(scanned.IfrList).ToBytes());
            }
        }

        [Fact]
        public void IfrFromTextAddsAVfrTabWithItsStoragesAndPlainVfrText()
        {
            Guid nameValue = Guid.NewGuid();
            object[] question = Question(0x10, 1, 0);
            // The name/value store (0x25) has id 2 and a fresh GUID; the one-of (0x05) has minimum
            // 1, maximum 200, step 0, an option of value 5 and a non-scoped DEFAULT of 5; the
            // numeric (0x07) has minimum 0, maximum 100, step 16.
            byte[] package = FormPackage(FormSet(1), VarStore(1, 4, "Setup"),
                Op(0x25, false, (ushort)2, nameValue),
                Form(1, 2),
                Op(0x05, true, question.Concat(new object[] { (byte)0, (byte)1, (byte)200, (byte)0 }).ToArray()),
                Op(0x09, false, (ushort)4, (byte)0, (byte)0, (byte)5),
                Op(0x5B, false, (ushort)0, (byte)0, (byte)5), End,
                Op(0x07, true, question.Concat(new object[] { (byte)0, (byte)0, (byte)100, (byte)16 }).ToArray()), End,
                // Framework OPTIONKEY and VAREQNAME, and a vendor opcode whose next byte is 2.
                Op(0x5F, false, FormBrowserGuid.EfiIfrFrameworkGuid, (byte)0, (ushort)0x10, new byte[8], (ushort)1),
                Op(0x5F, false, FormBrowserGuid.EfiIfrFrameworkGuid, (byte)1, (ushort)0x10, (ushort)5),
                Op(0x5F, false, FormSetGuid, (byte)2, (ushort)0),
                End, End);
            // As a VFR compiler writes the array: a 4-byte array length, then the package.
            byte[] array = BitConverter.GetBytes(package.Length + 4).Concat(package).ToArray();

            using (FirmwareForm form = Start())
            {
                WhenShown<IfrFromTextForm>(f =>
                {
                    // The dialog takes the bytes as comma-separated hex with a 0x prefix each.
                    Get<TextBox>(f, "txtIfrText").Text = string.Join(", ", array.Select(b => "0x" + b.ToString("X2")));
                    Get<Button>(f, "btnOK").PerformClick();
                });
                // The handler for the dialog is set before the click that opens it.
                Get<ToolStripMenuItem>(form, "tsmiMainIfrFromText").PerformClick();
                Assert.Equal("UEFI BIOS Editor - VFR", form.Text);
                UefiUserControl uc = form.CurrentUefiUserControl;
                Assert.Equal(new[] { "VFR" }, Pages(uc));
                // Only the buffer store reaches the storage tree, not the name/value store.
                Assert.Equal(new[] { "Setup" }, Get<TreeView>(uc, "tvStorage").Nodes.Cast<TreeNode>().Select(n => n.Text));

                TreeView vfrs = Get<TreeView>(uc, "tvVfrs");
                vfrs.SelectedNode = vfrs.Nodes[0].Nodes[0];
                List<string> tree = All(Get<TreeView>(uc, "tvVfrParse").Nodes).Select(n => n.Text).ToList();
                // No strings came with the forms.
                Assert.Equal("formset title = 0x0001 ()", tree[0]);
                // The one-of's DEFAULT prints as its own node.
                Assert.Contains("default = 5", tree);
                // Both framework GUID opcodes print by GUID, and the vendor opcode carrying the
                // formset GUID prints once.
                Assert.Equal(2, tree.Count(t => t == "guidop guid = " + FormBrowserGuid.EfiIfrFrameworkGuid.ToString().ToUpper()));
                Assert.Contains("guidop guid = " + FormSetGuid.ToString().ToUpper(), tree);

                string text = Get<RichTextBox>(uc, "rtbVfrParseText").Text;
                // The name/value store's GUID prints as plain text ending in a semicolon, not as a
                // 0x-prefixed number.
                Assert.Contains("guid = " + nameValue.ToString().ToUpper() + ";", text);
                Assert.DoesNotContain("0x" + nameValue.ToString().ToUpper(), text);
                // Maximum and minimum come from the one-of, step from the numeric, each followed
                // by a comma.
                Assert.Contains("maximum = 200,", text);
                Assert.Contains("minimum = 1,", text);
                Assert.Contains("step = 16,", text);
                Assert.Contains("default = 5, defaultstore = 0x0000,", text);
            }
        }

        [Fact]
        public void IfrFromBinaryAddsATabNamedAfterTheFileWithTheFormsAndLanguagesInIt()
        {
            // After Main: a font string (3), two UCS-2 (4, 5) and two SCSU strings (6, 7), one SCSU
            // string (8) and a duplicate (9), then Last (10).
            byte[] strings = StringPackage("en-US", "Sample", "Main", new byte[] { 0x15, 0 }.Concat(Ucs2("Bold")).ToArray(),
                new byte[] { 0x16, 2, 0 }.Concat(Ucs2("a")).Concat(Ucs2("b")).ToArray(), new byte[] { 0x12, 2, 0, 0x63, 0, 0x64, 0 },
                new byte[] { 0x10, 0x65, 0 }, new byte[] { 0x20, 1, 0 }, "Last").Concat(StringPackage("fr-FR", "Exemple", "Principal")).ToArray();
            // Filler of 301 bytes (i * 7, wrapping past 255) goes before, between and after the
            // packages, so they can only be found by scanning.
            byte[] junk = Enumerable.Range(0, 301).Select(i => (byte)(i * 7)).ToArray();
            string path = VariablePageTests.TempFile(junk.Concat(strings).Concat(junk).Concat(SampleForms()).Concat(junk).ToArray());
            try
            {
                using (FirmwareForm form = Start())
                {
                    AnswerFileDialog(path);
                    Get<ToolStripMenuItem>(form, "tsmiMainIfrFromBinary").PerformClick();
                    Assert.Equal("UEFI BIOS Editor - " + Path.GetFileName(path), form.Text);
                    UefiUserControl uc = form.CurrentUefiUserControl;
                    ComboBox languages = Get<ComboBox>(uc, "cbLanguage");
                    // Both string packages are found, listed in file order.
                    Assert.Equal(new[] { "en-US", "fr-FR" }, languages.Items.Cast<string>());

                    TreeView vfrs = Get<TreeView>(uc, "tvVfrs");
                    // Of the VFR node's children, exactly one is tagged with the parsed forms;
                    // selecting it fills the parse tree.
                    vfrs.SelectedNode = vfrs.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Tag is EfiIfrParser);
                    TreeView parse = Get<TreeView>(uc, "tvVfrParse");
                    Assert.Equal("formset title = 0x0001 (Sample)", parse.Nodes[0].Text);
                    languages.SelectedIndex = 1;
                    // Switching the combo box to fr-FR rereads title id 1 from the French package
                    // without reopening.
                    Assert.Equal("formset title = 0x0001 (Exemple)", parse.Nodes[0].Text);
                    // String 10 is reached only if each block advances the id rightly: Sample 1,
                    // Main 2, the font string 3, the two UCS-2 strings 4 and 5, the two SCSU
                    // strings 6 and 7, the single SCSU 8 and the duplicate 9.
                    Assert.Equal("Last", ((EfiHii)vfrs.Nodes[0].Tag).GetString(10, "en-US"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FormsUnderFormsetDisableIfAndFormMapTitle()
        {
            Guid otherMethod = new Guid("00000000-1111-2222-3333-444455556666");
            // A DISABLE_IF (0x1E) scope holds TRUE (0x46) and form 2; then a FORM_MAP (0x5D) for
            // form 3 with one method, title 9, whose GUID is not the standard-form one.
            EfiIfrParser ifr = ParseOne(FormPackage(FormSet(1),
                Op(0x1E, true), Op(0x46, false), Form(2, 7), End, End,
                Op(0x5D, true, (ushort)3, (ushort)9, otherMethod), End,
                End));

            // Form 2 is listed although it sits inside DISABLE_IF, and the map adds form 3 after
            // it.
            Assert.Equal(new ushort[] { 2, 3 }, ifr.FormSet.FormList.Select(f => f.FormId));
            // A map with no standard-form method takes its first method's title.
            Assert.Equal(9, ifr.FormSet.FormList[1].FormTitle);
            // The formset's closing END stays as the last opcode.
            Assert.Equal(EfiIfrParser.OpCode.EFI_IFR_END_OP, ifr.IfrList.Last().OpCode);
        }

        [Fact]
        public void ExpressionsPrintAsWritten()
        {
            // A multi-opcode expression sets the scope bit on its first opcode and ends with END.
            EfiIfrParser ifr = ParseOne(FormPackage(FormSet(1), Form(1, 2),
                Op(0x0A, true), Op(0x42, true, (byte)5), Op(0x37, false), Op(0x52, false), Op(0x2F, false), End, End,
                Op(0x0A, true), Op(0x51, false, (ushort)0x1234), End,
                End, End));

            List<FormExpression> expressions = ifr.FormSet.FormList[0].ExpressionList;
            // SUPPRESS_IF holds UINT8 5, BITWISE_NOT, ZERO and EQUAL in postfix order; they print
            // infix, with the not in parentheses.
            Assert.Equal("(~ 5) == 0", EfiIfrParser.ExpressionToString(expressions[0]));
            // The second expression's QUESTION_REF3 (0x51) has a 2-byte body, read as device-path
            // string id 0x1234.
            Assert.Contains("devicepath = STRING_TOKEN(STR_0x1234)", EfiIfrParser.ExpressionToString(expressions[1]));
        }

        [Fact]
        public void DefaultsOfCheckboxOrderedListAndValueExpressions()
        {
            var storageList = new List<BrowserStorage>();
            // A second store of the same name under another GUID.
            EfiHii hii = new EfiHii(FormPackage(FormSet(1), VarStore(1, 8, "Setup"), Op(0x24, false, FormSetGuid, (ushort)2, (ushort)1, "Setup"), Form(1, 2),
                Op(0x06, false, Question(0x10, 1, 1).Concat(new object[] { (byte)0x01 }).ToArray()),
                Op(0x23, true, Question(0x11, 1, 4).Concat(new object[] { (byte)3, (byte)0 }).ToArray()),
                Op(0x09, false, (ushort)4, (byte)0, (byte)0, (byte)1),
                Op(0x09, false, (ushort)5, (byte)0, (byte)0, (byte)2),
                Op(0x09, false, (ushort)6, (byte)0, (byte)0, (byte)3),
                Op(0x09, false, (ushort)0, (byte)0x10, (byte)0x0B, new byte[] { 3, 1, 2 }), End,
                // true ? 7 : 9, not false, the value of question 0x12, and 6 into the second store.
                NumericWithDefault(0x12, 1, 0, Op(0x46, true), Op(0x42, false, (byte)7), Op(0x42, false, (byte)9), Op(0x50, false), End),
                NumericWithDefault(0x13, 1, 2, Op(0x47, true), Op(0x17, false), End),
                NumericWithDefault(0x14, 1, 3, Op(0x40, false, (ushort)0x12)),
                NumericWithDefault(0x15, 2, 0, Op(0x42, false, (byte)6)),
                End, End), storageList);

            EfiIfrParser ifr = Assert.Single(hii.IfrList);
            // The two Setup stores differ in GUID, and both are kept.
            Assert.Equal(2, storageList.Count);
            // Offset 0 gets 7 from true ? 7 : 9, offset 1 the checkbox's 1 from flags 0x01, offset
            // 2 gets 1 from NOT FALSE, and offset 3 copies question 0x12's 7 through
            // QUESTION_REF1.
            Assert.Equal(new byte[] { 7, 1, 1, 7 }, storageList[0].Buffer.Take(4));
            // Question 0x15 names store id 2, so its 6 lands in the second buffer.
            Assert.Equal(6, storageList[1].Buffer[0]);

            var orderedList = (FormBrowserOrderedList)ifr.FormSet.FormList[0].StatementList[1];
            Assert.Equal(HiiValue.IfrType.EFI_IFR_TYPE_BUFFER, orderedList.HiiValue.Type);
            // The option with flags 0x10 and type 0x0B gives the whole buffer 3, 1, 2 as the
            // list's value.
            Assert.Equal(new byte[] { 3, 1, 2 }, orderedList.HiiValue.Buffer);
            // The default option stays an option in the opcode list.
            Assert.Equal(0x10, ifr.IfrList.OfType<QuestionOption>().Last().Flags);
            // No parsed opcode is left with opcode 0.
            Assert.DoesNotContain(ifr.IfrList, i => i.OpCode == 0);
        }

        [Fact]
        public void BitFieldQuestionsReadUInt32Bounds()
        {
            Guid bitVarstore = FormBrowserGuid.EdkiiIfrBitVarstoreGuid;
            object[] bounds = { 3u, 17u, 2u };
            // Each question is inside a GUID scope with the EDK II bit-varstore GUID, and its var
            // offset counts bits; flags 0x45 and 0x42 follow the question header.
            EfiIfrParser ifr = ParseOne(FormPackage(FormSet(1), Form(1, 2),
                Op(0x5F, true, bitVarstore), Op(0x07, false, Question(0x10, 0, 3).Concat(new object[] { (byte)0x45 }).Concat(bounds).ToArray()), End,
                Op(0x5F, true, bitVarstore), Op(0x05, false, Question(0x11, 0, 9).Concat(new object[] { (byte)0x42 }).Concat(bounds).ToArray()), End,
                End, End));

            var numeric = ifr.FormSet.FormList[0].StatementList.OfType<FormBrowserNumeric>().Single();
            var oneOf = ifr.FormSet.FormList[0].StatementList.OfType<FormBrowserOneOf>().Single();
            // The three 32-bit bounds are read whole for both questions.
            Assert.Equal(new ulong[] { 3, 17, 2 }, new[] { numeric.Minimum, numeric.Maximum, numeric.Step });
            Assert.Equal(new ulong[] { 3, 17, 2 }, new[] { oneOf.Minimum, oneOf.Maximum, oneOf.Step });
            // Flags 0x45 give a 5-bit field.
            Assert.Equal(5, numeric.BitStorageWidth);
            // Bit offset 9 falls in byte 1, as 9 / 8 = 1.
            Assert.Equal(1, oneOf.VarOffset);
        }

        [Fact]
        public void HiiValueToNumberReadsEightBytes()
        {
            HiiValue value = new HiiValue();
            value.U64 = 0x8877665544332211;
            // The top byte 0x88 must survive, so ToNumber reads all eight bytes.
            Assert.Equal(0x8877665544332211, value.ToNumber());
        }
    }
}
