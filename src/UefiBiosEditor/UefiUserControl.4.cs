/*
 * Builds the editor's WinForms trees from a parsed firmware image. ConstructVfrTree uses
 * FindVfrFfs to walk every volume and collect form-bearing files. It attaches one EfiHii to each
 * file node and lists that file's IFR and UNI parsers, then fills tvStorage from the varstore list
 * shared by all EfiHii instances. The cbUni and cbLanguage handlers choose the string package and
 * re-run ParseIfrOpcode for the selected VFR node. ConstructFileTree and RefreshFileTree fill
 * tvFiles by recursing through volumes, files and sections, adding the NVRAM stores they meet to
 * FirmwareImage.NvStorageList. The statement helpers format form fields as tree nodes or as
 * VFR-like text.
 */
using System;
using System.Text;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using global::UefiBiosEditor;
using Uefi;

namespace UefiBiosEditor
{
    public partial class UefiUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Classifies an IFR opcode by membership in a fixed set: the listed opcodes are constants,
        /// comparisons, arithmetic and logic operators, references and similar value-producing or
        /// header opcodes, and they all return true.
        /// </summary>
        private bool InvisibleOpCode(EfiIfrParser.OpCode opcode)
        {
            switch (opcode)
            {
                case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_VAL_OP:
                case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_ID_OP:
                case EfiIfrParser.OpCode.EFI_IFR_EQ_ID_VAL_LIST_OP:
                case EfiIfrParser.OpCode.EFI_IFR_AND_OP:
                case EfiIfrParser.OpCode.EFI_IFR_OR_OP:
                case EfiIfrParser.OpCode.EFI_IFR_NOT_OP:
                case EfiIfrParser.OpCode.EFI_IFR_MAP_OP:
                case EfiIfrParser.OpCode.EFI_IFR_VERSION_OP:
                case EfiIfrParser.OpCode.EFI_IFR_GET_OP:
                case EfiIfrParser.OpCode.EFI_IFR_SET_OP:
                case EfiIfrParser.OpCode.EFI_IFR_EQUAL_OP:
                case EfiIfrParser.OpCode.EFI_IFR_NOT_EQUAL_OP:
                case EfiIfrParser.OpCode.EFI_IFR_GREATER_THAN_OP:
                case EfiIfrParser.OpCode.EFI_IFR_GREATER_EQUAL_OP:
                case EfiIfrParser.OpCode.EFI_IFR_LESS_THAN_OP:
                case EfiIfrParser.OpCode.EFI_IFR_LESS_EQUAL_OP:
                case EfiIfrParser.OpCode.EFI_IFR_BITWISE_AND_OP:
                case EfiIfrParser.OpCode.EFI_IFR_BITWISE_OR_OP:
                case EfiIfrParser.OpCode.EFI_IFR_BITWISE_NOT_OP:
                case EfiIfrParser.OpCode.EFI_IFR_SHIFT_LEFT_OP:
                case EfiIfrParser.OpCode.EFI_IFR_SHIFT_RIGHT_OP:
                case EfiIfrParser.OpCode.EFI_IFR_ADD_OP:
                case EfiIfrParser.OpCode.EFI_IFR_SUBTRACT_OP:
                case EfiIfrParser.OpCode.EFI_IFR_MULTIPLY_OP:
                case EfiIfrParser.OpCode.EFI_IFR_DIVIDE_OP:
                case EfiIfrParser.OpCode.EFI_IFR_MODULO_OP:
                case EfiIfrParser.OpCode.EFI_IFR_QUESTION_REF1_OP:
                case EfiIfrParser.OpCode.EFI_IFR_UINT8_OP:
                case EfiIfrParser.OpCode.EFI_IFR_UINT16_OP:
                case EfiIfrParser.OpCode.EFI_IFR_UINT32_OP:
                case EfiIfrParser.OpCode.EFI_IFR_UINT64_OP:
                case EfiIfrParser.OpCode.EFI_IFR_TRUE_OP:
                case EfiIfrParser.OpCode.EFI_IFR_FALSE_OP:
                case EfiIfrParser.OpCode.EFI_IFR_STRING_REF1_OP:
                case EfiIfrParser.OpCode.EFI_IFR_CONDITIONAL_OP:
                case EfiIfrParser.OpCode.EFI_IFR_QUESTION_REF3_OP:
                case EfiIfrParser.OpCode.EFI_IFR_ZERO_OP:
                case EfiIfrParser.OpCode.EFI_IFR_ONE_OP:
                case EfiIfrParser.OpCode.EFI_IFR_ONES_OP:
                case EfiIfrParser.OpCode.EFI_IFR_UNDEFINED_OP:
                case EfiIfrParser.OpCode.EFI_IFR_THIS_OP:
                case EfiIfrParser.OpCode.EFI_IFR_VALUE_OP:
                case EfiIfrParser.OpCode.EFI_IFR_SECURITY_OP:
                case EfiIfrParser.OpCode.EFI_IFR_MATCH2_OP:
                    return true;
                // Any opcode not listed returns false, including every question and statement
                // opcode handled in AddStatementNode2, such as ONE_OF, NUMERIC, CHECKBOX and REF.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Extends the caller's node in place rather than creating a new one, so the prompt text
        /// lands on the same line as whatever label the caller already put there; only the help
        /// string becomes a child node.
        /// </summary>
        private void AddStatementNode(FormBrowserStatement statement, TreeNode parentNode, EfiHii hii, string lang, int uniIndex)
        {
            TreeNode tempNode = parentNode;
            TreeNode node = null;

            // TEXT statements reuse the Prompt field but label it "text", so the node reads like
            // the statement's own keyword; every other opcode is labelled "prompt".
            if (statement.OpCode != EfiIfrParser.OpCode.EFI_IFR_TEXT_OP)
            {
                // Example: Prompt 0x1A becomes " prompt = 0x001A (…)", with the string resolved
                // through the language and uni index the caller selected; X4 pads the id to four
                // hex digits.
                tempNode.Text += " prompt = 0x" + statement.Prompt.ToString("X4") + " (" + hii.GetString(statement.Prompt, lang, uniIndex) + ")";
            }
            else
            {
                tempNode.Text += " text = 0x" + statement.Prompt.ToString("X4") + " (" + hii.GetString(statement.Prompt, lang, uniIndex) + ")";
            }

            // Help is resolved with the same language and uni index as the prompt, so both strings
            // come from one string package.
            node = tempNode.Nodes.Add("help = 0x" + statement.Help.ToString("X4") + " (" + hii.GetString(statement.Help, lang, uniIndex) + ")");
        }

        /// <summary>
        /// Adds one child node per field of the statement under parentNode: question identity
        /// fields first, then the fields specific to the opcode in the switch below.
        /// </summary>
        private void AddStatementNode2(FormBrowserStatement statement, TreeNode parentNode, EfiHii hii, string lang, int uniIndex)
        {
            TreeNode tempNode = parentNode;
            TreeNode node = null;
            // IsQuestionOpCode takes a raw byte, hence the cast. REF is excluded here, so a REF
            // statement gets only the form and question fields from its own case in the switch.
            if (EfiIfrParser.IsQuestionOpCode((byte)statement.OpCode) && statement.OpCode != EfiIfrParser.OpCode.EFI_IFR_REF_OP)
            {
                FormBrowserQuestion question = (FormBrowserQuestion)statement;

                node = tempNode.Nodes.Add("questionid = 0x" + question.QuestionId.ToString("X4"));
                node = tempNode.Nodes.Add("varid = 0x" + question.VarStoreId.ToString("X4"));
                // A question with an empty VariableName is shown by the numeric value in VarName
                // as an offset; otherwise the name itself is shown.
                if (question.VariableName == "")
                {
                    node = tempNode.Nodes.Add("offset = 0x" + question.VarName.ToString("X4"));
                }
                else
                {
                    node = tempNode.Nodes.Add("name = " + question.VariableName);
                }
            }

            // Opcodes with an empty case, and any opcode not listed, add nothing beyond the
            // question fields above.
            switch (statement.OpCode)
            {
                case EfiIfrParser.OpCode.EFI_IFR_SUBTITLE_OP:
                    node = tempNode.Nodes.Add("flags = 0x" + ((FormBrowserSubtitle)statement).Flags.ToString("X2"));
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_TEXT_OP:
                    // The second text id is resolved with the two-argument GetString overload, not
                    // with the language and uni index used for the prompt.
                    node = tempNode.Nodes.Add("text = 0x" + ((FormBrowserText)statement).TextTwo.ToString("X4") + " (" + hii.GetString(((FormBrowserText)statement).TextTwo, "") + ")");
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_RESET_BUTTON_OP:
                    node = tempNode.Nodes.Add("defaultStore = 0x" + ((FormBrowserResetButton)statement).DefaultId.ToString("X4"));
                    break;
                // The REF checks are cumulative because each compares with >=: a REF3 statement
                // gets formid, question and formsetguid, while devicepath is added only from REF4
                // upward.
                case EfiIfrParser.OpCode.EFI_IFR_REF_OP:
                    FormBrowserRef refStatement = (FormBrowserRef)statement;
                    if (refStatement.RefType >= 0)
                    {
                        node = tempNode.Nodes.Add("formid = 0x" + refStatement.FormId.ToString("X4"));
                    }
                    if (refStatement.RefType >= FormBrowserRef.HiiRefType.EFI_IFR_REF2)
                    {
                        node = tempNode.Nodes.Add("question = 0x" + refStatement.Question.ToString("X4"));
                    }
                    if (refStatement.RefType >= FormBrowserRef.HiiRefType.EFI_IFR_REF3)
                    {
                        // Guid.ToString gives the lowercase hyphenated form, which is upper-cased
                        // so it matches the GUID text used elsewhere in the trees.
                        node = tempNode.Nodes.Add("formsetguid = " + refStatement.FormSetGuid.ToString().ToUpper());
                    }
                    if (refStatement.RefType >= FormBrowserRef.HiiRefType.EFI_IFR_REF4)
                    {
                        node = tempNode.Nodes.Add("devicepath = 0x" + refStatement.DevicePath.ToString("X4") + " (" + hii.GetString(refStatement.DevicePath, "") + ")");
                    }
                    break;
                // ONE_OF and NUMERIC show the same three range fields, printed in decimal rather
                // than hex.
                case EfiIfrParser.OpCode.EFI_IFR_ONE_OF_OP:
                    FormBrowserOneOf oneOfStatement = (FormBrowserOneOf)statement;
                    node = tempNode.Nodes.Add("minimum = " + oneOfStatement.Minimum.ToString());
                    node = tempNode.Nodes.Add("maximum = " + oneOfStatement.Maximum.ToString());
                    node = tempNode.Nodes.Add("step = " + oneOfStatement.Step.ToString());
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_NUMERIC_OP:
                    FormBrowserNumeric numericStatement = (FormBrowserNumeric)statement;
                    node = tempNode.Nodes.Add("minimum = " + numericStatement.Minimum.ToString());
                    node = tempNode.Nodes.Add("maximum = " + numericStatement.Maximum.ToString());
                    node = tempNode.Nodes.Add("step = " + numericStatement.Step.ToString());
                    break;
                // Flags here and in the cases below are printed with the default ToString, so they
                // appear in decimal, unlike the X2 subtitle flags.
                case EfiIfrParser.OpCode.EFI_IFR_ORDERED_LIST_OP:
                    FormBrowserOrderedList orderedListStatement = (FormBrowserOrderedList)statement;
                    node = tempNode.Nodes.Add("maxcontainers = " + orderedListStatement.MaxContainers.ToString());
                    node = tempNode.Nodes.Add("flags = " + orderedListStatement.Flags.ToString());
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_CHECKBOX_OP:
                    FormBrowserCheckBox checkBoxStatement = (FormBrowserCheckBox)statement;
                    node = tempNode.Nodes.Add("flags = " + checkBoxStatement.Flags.ToString());
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_STRING_OP:
                    FormBrowserString stringStatement = (FormBrowserString)statement;
                    node = tempNode.Nodes.Add("flags = " + stringStatement.Flags.ToString());
                    node = tempNode.Nodes.Add("minSize = " + stringStatement.MinSize.ToString());
                    node = tempNode.Nodes.Add("maxSize = " + stringStatement.MaxSize.ToString());
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_PASSWORD_OP:
                    FormBrowserPassword passwordStatement = (FormBrowserPassword)statement;
                    node = tempNode.Nodes.Add("minSize = " + passwordStatement.MinSize.ToString());
                    node = tempNode.Nodes.Add("maxSize = " + passwordStatement.MaxSize.ToString());
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_DATE_OP:
                    FormBrowserDate dateStatement = (FormBrowserDate)statement;
                    node = tempNode.Nodes.Add("flags = " + dateStatement.Flags.ToString());
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_TIME_OP:
                    FormBrowserTime timeStatement = (FormBrowserTime)statement;
                    node = tempNode.Nodes.Add("flags = " + timeStatement.Flags.ToString());
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_IMAGE_OP:
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_ONE_OF_OPTION_OP:
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_SUPPRESS_IF_OP:
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_LOCKED_OP:
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_ACTION_OP:
                    break;
                case EfiIfrParser.OpCode.EFI_IFR_FORM_SET_OP:
                    break;
            }
        }

        private void AddStatementText(FormBrowserStatement statement, StringBuilder sb, EfiHii hii, string lang, int uniIndex, string indent, string newline)
        {
            // The statement is cast to FormBrowserQuestion without a check, so callers must pass a
            // question; any other statement type throws InvalidCastException here.
            FormBrowserQuestion question = (FormBrowserQuestion)statement;

            // Each field is written only when it is greater than zero, so zero ids and flags are
            // left out of the text entirely. Example: VarStoreId 1 with indent "  " and newline
            // "\n" appends "\n  varid = 0x0001,".
            if (question.VarStoreId > 0)
            {
                sb.Append(newline + indent + "varid = 0x" + question.VarStoreId.ToString("X4") + ",");
            }

            if (question.QuestionId > 0)
            {
                sb.Append(newline + indent + "questionid = 0x" + question.QuestionId.ToString("X4") + ",");
            }

            if (question.Prompt > 0)
            {
                sb.Append(newline + indent + "prompt = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + question.Prompt.ToString("X4") + ") /*" + hii.GetString(question.Prompt, lang, uniIndex) + "*/,");
            }

            if (question.Help > 0)
            {
                sb.Append(newline + indent + "help = STRING_TOKEN(" + EfiUniParser.STRING_TOKEN_PREFIX + "0x" + question.Help.ToString("X4") + ") /*" + hii.GetString(question.Help, lang, uniIndex) + "*/,");
            }

            // Every appended line ends with a comma, including this last one.
            if (question.QuestionFlags > 0)
            {
                sb.Append(newline + indent + "flags = 0x" + question.QuestionFlags.ToString("X4") + ",");
            }
        }

        /// <summary>
        /// Shows the offset and the bit pattern of the byte at the hex box's selection start in the
        /// status strip.
        /// </summary>
        private void hexBoxVfr_SelectionStartChanged(object sender, EventArgs e)
        {
            // A selection at or past the end of the data, including an empty provider, leaves both
            // status labels unchanged.
            if (hexBoxVfr.SelectionStart < hexBoxVfr.ByteProvider.Length)
            {
                byte value = hexBoxVfr.ByteProvider.ReadByte(hexBoxVfr.SelectionStart);
                string bits = "";
                // Builds the bits by prepending, so bit 0 ends up rightmost. Example: 0x05 gives
                // "1", then "01", then "101", and five prepended zeros give "00000101".
                for (int i = 0; i < 8; i++)
                {
                    if ((value & (0x1 << i)) > 0)
                    {
                        bits = "1" + bits;
                    }
                    else
                    {
                        bits = "0" + bits;
                    }
                }

                // The offset is shown in decimal, while the tree labels use hex.
                tsslVfrOffset.Text = string.Format("Offset: {0}", hexBoxVfr.SelectionStart);
                tsslVfrBit.Text = string.Format("Bit: {0}", bits);
            }
        }

        /// <summary>
        /// The first pass collects candidate files and creates one node per file, tagged with an
        /// EfiHii when one could be built. The second pass adds VFR and UNI child nodes under each
        /// tagged file node. A final pass lists the storages gathered while the EfiHii objects were
        /// built.
        /// </summary>
        private void ConstructVfrTree(EfiFirmwareImage image)
        {
            List<EfiFirmwareFile> vfrFileList = new List<EfiFirmwareFile>();
            // The same list is passed to every EfiHii constructor and is otherwise only read
            // below, so any storages shown in tvStorage come from those constructors, accumulated
            // across all files.
            List<BrowserStorage> storageList = new List<BrowserStorage>();

            if (image == null)
            {
                return;
            }

            // BeginUpdate is called only after the null check, so the early return never leaves
            // the tree with updates suspended.
            tvVfrs.BeginUpdate();

            foreach (EfiFirmwareVolume volume in image.FirmwareVolumes)
            {
                FindVfrFfs(vfrFileList, volume);
            }

            // The previous hex view and both VFR trees are cleared before rebuilding, so nodes
            // from an earlier image do not mix with the new ones.
            hexBoxVfr.ByteProvider = null;
            tvVfrs.Nodes.Clear();
            tvVfrParse.Nodes.Clear();
            foreach (EfiFirmwareFile file in vfrFileList)
            {
                // The node starts with the file GUID and is renamed when a user-interface section
                // supplies a file name.
                TreeNode fileNode = tvVfrs.Nodes.Add(file.Name.ToString().ToUpper());
                EfiHii hii = null;
                // Sections are visited in file order, and the PE32 paths below skip themselves
                // once hii is set, so the order of sections decides which source a file's EfiHii
                // is built from.
                foreach (EfiSection section in file.Sections)
                {
                    if (section.Type == EfiSection.SectionType.EFI_SECTION_USER_INTERFACE)
                    {
                        EfiSectionUserInterface userInterfaceSection = (EfiSectionUserInterface)section;
                        fileNode.Text = userInterfaceSection.FileName;
                    }
                    else if (section.Type == EfiSection.SectionType.EFI_SECTION_RAW)
                    {
                        EfiSectionRaw rawSection = (EfiSectionRaw)section;
                        // A raw section is used only when it holds both form (VFR) and string
                        // (UNI) offsets; the whole file is then handed to EfiHii.
                        if (rawSection.VfrOffsetList.Count > 0 && rawSection.UniOffsetList.Count > 0)
                        {
                            hii = new EfiHii(file, storageList);
                            fileNode.Tag = hii;
                        }
                    }
                    else if (section.Type == EfiSection.SectionType.EFI_SECTION_COMPRESSION)
                    {
                        EfiSectionCompression compressionSection = (EfiSectionCompression)section;
                        // A compression section with no parsed sections is treated as empty
                        // instead of being dereferenced.
                        foreach (EfiSection subSection in compressionSection.Sections ?? new List<EfiSection>())
                        {
                            if (subSection.Type == EfiSection.SectionType.EFI_SECTION_GUID_DEFINED)
                            {
                                EfiSectionGuidDefined guidDefinedSection = (EfiSectionGuidDefined)subSection;
                                foreach (EfiSection subSection2 in guidDefinedSection.Sections)
                                {
                                    if (subSection2.Type == EfiSection.SectionType.EFI_SECTION_USER_INTERFACE)
                                    {
                                        EfiSectionUserInterface userInterfaceSection = (EfiSectionUserInterface)subSection2;
                                        fileNode.Text = userInterfaceSection.FileName;
                                    }
                                }
                            }
                            else if (subSection.Type == EfiSection.SectionType.EFI_SECTION_PE32)
                            {
                                // A PE32 is parsed only when no EfiHii exists yet for this file.
                                if (hii != null)
                                {
                                    continue;
                                }

                                // If a raw section holds both form and string offsets, the raw
                                // data was used above and the PE32 is not parsed for this file.
                                bool skipPe32 = false;
                                // The whole file is scanned, not just the sections seen so far, so
                                // a qualifying raw section that comes after this PE32 still wins.
                                foreach (EfiSection fileSection in file.Sections)
                                {
                                    if (fileSection.Type == EfiSection.SectionType.EFI_SECTION_RAW)
                                    {
                                        EfiSectionRaw rawSection = (EfiSectionRaw)fileSection;
                                        if (rawSection.VfrOffsetList.Count > 0 && rawSection.UniOffsetList.Count > 0)
                                        {
                                            skipPe32 = true;
                                            break;
                                        }
                                    }
                                }

                                if (skipPe32)
                                {
                                    continue;
                                }

                                // Only the PE32 section's bytes are parsed, instead of the whole
                                // file as in the raw-section case.
                                hii = new EfiHii(subSection.ToBytes(), storageList);
                                fileNode.Tag = hii;
                            }
                        }
                    }
                    else if (section.Type == EfiSection.SectionType.EFI_SECTION_GUID_DEFINED)
                    {
                        // In this branch a PE32 inside a GUID-defined section is parsed without
                        // the raw-section check used in the compression and top-level PE32
                        // branches.
                        EfiSectionGuidDefined guidDefinedSection = (EfiSectionGuidDefined)section;
                        foreach (EfiSection subSection in guidDefinedSection.Sections)
                        {
                            if (subSection.Type == EfiSection.SectionType.EFI_SECTION_PE32)
                            {
                                if (hii != null)
                                {
                                    continue;
                                }

                                hii = new EfiHii(subSection.ToBytes(), storageList);
                                fileNode.Tag = hii;
                            }
                        }
                    }
                    else if (section.Type == EfiSection.SectionType.EFI_SECTION_PE32)
                    {
                        // A top-level PE32 follows the same rule as one inside a compression
                        // section: it is skipped when hii already exists or when the file has a
                        // raw section with both offset lists.
                        if (hii != null)
                        {
                            continue;
                        }

                        bool skipPe32 = false;
                        foreach (EfiSection fileSection in file.Sections)
                        {
                            if (fileSection.Type == EfiSection.SectionType.EFI_SECTION_RAW)
                            {
                                EfiSectionRaw rawSection = (EfiSectionRaw)fileSection;
                                if (rawSection.VfrOffsetList.Count > 0 && rawSection.UniOffsetList.Count > 0)
                                {
                                    skipPe32 = true;
                                    break;
                                }
                            }
                        }

                        if (skipPe32)
                        {
                            continue;
                        }

                        hii = new EfiHii(section.ToBytes(), storageList);
                        fileNode.Tag = hii;
                    }
                }
            }

            // Runs after all file nodes exist, so only nodes whose Tag received an EfiHii get VFR
            // and UNI children; files with no parsable source stay as bare nodes.
            foreach (TreeNode tn in tvVfrs.Nodes)
            {
                EfiHii hii = (EfiHii)tn.Tag;

                if (hii == null)
                {
                    continue;
                }

                // Each child is tagged with its parser, which CbLanguage_SelectedIndexChanged
                // relies on by checking for an EfiIfrParser tag whose parent node holds the
                // EfiHii.
                foreach (EfiIfrParser ifrParser in hii.IfrList)
                {
                    // The offset is written in hex without padding; for example, an offset of 4096
                    // appears as "VFR 0x1000".
                    TreeNode fileNode = tn.Nodes.Add("VFR 0x" + ifrParser.Offset.ToString("X"));
                    fileNode.Tag = ifrParser;
                }

                foreach (EfiUniParser uniParser in hii.UniList)
                {
                    TreeNode fileNode = tn.Nodes.Add("UNI 0x" + uniParser.Offset.ToString("X"));
                    fileNode.Tag = uniParser;
                }
            }
            tvVfrs.EndUpdate();

            // tvStorage gets its own update bracket because it is a separate tree control.
            tvStorage.BeginUpdate();
            foreach (BrowserStorage storage in storageList)
            {
                // A name/value varstore produces one node per name, while every other varstore
                // type produces a single node labelled with its Name.
                if (storage.Type == BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE)
                {
                    // NameValueList and NameValueIdList are indexed together, so the id list must
                    // be at least as long as the name list.
                    for (int i = 0; i < storage.NameValueList.Count; i++)
                    {
                        TreeNode storageNode = tvStorage.Nodes.Add(storage.NameValueList[i]);
                        // An unnamed entry falls back to its id, so id 0x12 is shown as "0x0012".
                        if (storageNode.Text == String.Empty)
                        {
                            storageNode.Text = "0x" + storage.NameValueIdList[i].ToString("X4");
                        }
                        // The GUID child and its parent carry the same storage tag, so selecting
                        // either node leads to the same object.
                        TreeNode storageGuidNode = storageNode.Nodes.Add(storage.Guid.ToString().ToUpper());
                        storageNode.Tag = storage;
                        storageGuidNode.Tag = storage;
                    }
                }
                else
                {
                    TreeNode storageNode = tvStorage.Nodes.Add(storage.Name);
                    TreeNode storageGuidNode = storageNode.Nodes.Add(storage.Guid.ToString().ToUpper());
                    storageNode.Tag = storage;
                    storageGuidNode.Tag = storage;
                }
            }
            tvStorage.EndUpdate();
        }

        /// <summary>
        /// Recursively appends to list every file in the volume that qualifies as a form file, then
        /// descends into any firmware volumes nested in those files.
        /// </summary>
        private void FindVfrFfs(List<EfiFirmwareFile> list, EfiFirmwareVolume volume)
        {
            foreach (EfiFirmwareFile file in volume.FirmwareFiles)
            {
                // Checking IsVfrFile before the GUID test, which also requires !IsVfrFile, means a
                // matching file is never added twice by one pass of this loop.
                if (file.IsVfrFile)
                {
                    list.Add(file);
                }

                // A file that matches this GUID is added when IsVfrFile is false too (once only),
                // because the PE32 fallback in ConstructVfrTree relies on it.
                Guid setupGUID = new Guid("899407D7-99FE-43d8-9A21-79EC328CAC21");

                // If we can't find hii resources then we'll parse the entire PE32 instead.
                if (file.Name == setupGUID && !file.IsVfrFile)
                {
                    list.Add(file);
                }

                // Volumes already attached to the file are searched directly, in addition to those
                // found in its sections below.
                foreach (EfiFirmwareVolume subVolume in file.FirmwareVolumes)
                {
                    FindVfrFfs(list, subVolume);
                }

                // Volume images are searched for only as direct sections, inside a GUID-defined
                // section, or one GUID-defined level deeper; deeper nesting is reached only
                // through the recursive calls on the volumes found.
                foreach (EfiSection section in file.Sections)
                {
                    if (section.Type == EfiSection.SectionType.EFI_SECTION_GUID_DEFINED)
                    {
                        EfiSectionGuidDefined guidDefinedSection = (EfiSectionGuidDefined)section;
                        foreach (EfiSection subSection in guidDefinedSection.Sections)
                        {
                            if (subSection.Type == EfiSection.SectionType.EFI_SECTION_FIRMWARE_VOLUME_IMAGE)
                            {
                                EfiSectionFirmwareVolumeImage volumeSection = (EfiSectionFirmwareVolumeImage)subSection;
                                foreach (EfiFirmwareVolume subVolume in volumeSection.FirmwareVolumes)
                                {
                                    FindVfrFfs(list, subVolume);
                                }
                            }

                            if (subSection.Type == EfiSection.SectionType.EFI_SECTION_GUID_DEFINED)
                            {
                                EfiSectionGuidDefined subGuidDefinedSection = (EfiSectionGuidDefined)subSection;
                                foreach (EfiSection subSubSection in subGuidDefinedSection.Sections)
                                {
                                    if (subSubSection.Type == EfiSection.SectionType.EFI_SECTION_FIRMWARE_VOLUME_IMAGE)
                                    {
                                        EfiSectionFirmwareVolumeImage subVolumeSection = (EfiSectionFirmwareVolumeImage)subSubSection;
                                        foreach (EfiFirmwareVolume subVolume in subVolumeSection.FirmwareVolumes)
                                        {
                                            FindVfrFfs(list, subVolume);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (section.Type == EfiSection.SectionType.EFI_SECTION_FIRMWARE_VOLUME_IMAGE)
                    {
                        // An uncompressed volume-image section is recursed into directly.
                        EfiSectionFirmwareVolumeImage volumeSection = (EfiSectionFirmwareVolumeImage)section;
                        foreach (EfiFirmwareVolume subVolume in volumeSection.FirmwareVolumes)
                        {
                            FindVfrFfs(list, subVolume);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the raw bytes of whatever object the selected VFR-tree node carries, so that
        /// node's Tag must be a Binary for the cast to succeed.
        /// </summary>
        private void tsmiTvVfrExport_Click(object sender, EventArgs e)
        {
            if (tvVfrs.SelectedNode == null)
                return;
            Binary binary = (Binary)tvVfrs.SelectedNode.Tag;

            // The dialog's default file name is the node's visible label, such as a file name or a
            // "VFR 0x…" label.
            saveFileDialog1.FileName = tvVfrs.SelectedNode.Text;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // OpenFile returns the stream chosen in the dialog; closing the writer in the
                // finally block also closes that stream, even when Write throws.
                BinaryWriter writer = new BinaryWriter(saveFileDialog1.OpenFile());
                try
                {
                    writer.Write(binary.ToBytes());
                    writer.Flush();
                }
                finally
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Repopulates the language list for the uni package chosen in cbUni, so the combo's items
        /// must be in the same order as currentHii.UniList.
        /// </summary>
        private void CbUni_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When no EfiHii has been chosen yet, the one on the first file node is used; that
            // node must exist and carry an EfiHii.
            if (currentHii == null)
            {
                currentHii = (EfiHii)tvVfrs.Nodes[0].Tag;
            }

            EfiUniParser uni = currentHii.UniList[cbUni.SelectedIndex];
            cbLanguage.Items.Clear();
            foreach (EfiUniPackage package in uni.UniPackageList)
            {
                cbLanguage.Items.Add(package.Language);
            }
            // After Clear the selected index is -1, so selecting the first language changes the
            // index and raises cbLanguage's SelectedIndexChanged event, which re-parses the
            // current VFR node.
            if (cbLanguage.Items.Count > 0) cbLanguage.SelectedIndex = 0;
        }

        /// <summary>
        /// Re-renders the parsed form view when the language changes, but only while a VFR child
        /// node is selected in tvVfrs.
        /// </summary>
        private void CbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tvVfrs.SelectedNode != null)
            {
                // GetType is compared exactly, so only nodes tagged with an EfiIfrParser itself
                // (the VFR children added in ConstructVfrTree) trigger a re-parse; file and UNI
                // nodes are ignored.
                if (tvVfrs.SelectedNode.Tag != null && tvVfrs.SelectedNode.Tag.GetType() == typeof(EfiIfrParser))
                {
                    EfiIfrParser efiIfrParser = (EfiIfrParser)tvVfrs.SelectedNode.Tag;
                    TreeNode treeNode = tvVfrs.SelectedNode.Parent;
                    EfiHii efiHii = (EfiHii)treeNode.Tag;

                    // The tree and the text view are both cleared first, so the output of
                    // ParseIfrOpcode replaces the previous rendering instead of being appended to
                    // it.
                    tvVfrParse.Nodes.Clear();
                    rtbVfrParseText.Clear();

                    tvVfrParse.BeginUpdate();
                    ParseIfrOpcode(efiIfrParser);
                    tvVfrParse.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Creates the root node for the image and fills it from the image's binary regions;
        /// RefreshFileTree later rebuilds the children under this same root.
        /// </summary>
        private void ConstructFileTree(EfiFirmwareImage image)
        {
            if (image == null)
            {
                return;
            }

            tvFiles.BeginUpdate();

            TreeNode tn = tvFiles.Nodes.Add(image.FileName);
            tn.Tag = image;

            foreach (Binary binary in image.BinaryRegions)
            {
                // The exact type check sends only plain EfiFirmwareVolume regions to the volume
                // builder; every other region, including any subclass, is shown through
                // ConstructFileTreeBinary.
                if (binary.GetType() == typeof(EfiFirmwareVolume))
                {
                    ConstructFileTreeVolume((EfiFirmwareVolume)binary, tn);
                }
                else
                {
                    ConstructFileTreeBinary(binary, tn);
                }
            }
            tvFiles.EndUpdate();

            tn.Expand();
        }

        /// <summary>
        /// Rebuilds the children of the existing root after the image changes, so ConstructFileTree
        /// must have run first for tvFiles.Nodes[0] to exist.
        /// </summary>
        public void RefreshFileTree()
        {
            if (FirmwareImage == null)
            {
                return;
            }

            TreeNode tn = tvFiles.Nodes[0];

            tvFiles.BeginUpdate();
            tn.Nodes.Clear();

            // ConstructFileTreeVolume appends every store it meets to NvStorageList, so the list
            // is emptied before rebuilding; without this, each refresh would add the same stores
            // again.
            FirmwareImage.NvStorageList.Clear();
            foreach (Binary binary in FirmwareImage.BinaryRegions)
            {
                if (binary.GetType() == typeof(EfiFirmwareVolume))
                {
                    ConstructFileTreeVolume((EfiFirmwareVolume)binary, tn);
                }
                else
                {
                    ConstructFileTreeBinary(binary, tn);
                }
            }
            tvFiles.EndUpdate();

            tn.Expand();
        }

        /// <summary>
        /// Adds a node for the volume and, under it, nodes for the extended header, files, nested
        /// volumes, sections and NVRAM stores, appending each store found to
        /// FirmwareImage.NvStorageList.
        /// </summary>
        private void ConstructFileTreeVolume(EfiFirmwareVolume volume, TreeNode parentNode)
        {
            TreeNode tn = parentNode.Nodes.Add(volume.FileSystemGuid.ToString().ToUpper());
            tn.Tag = volume;

            // Extended-header nodes appear only when the header offset is non-zero; the
            // certificate nodes are added only for a GUID-type entry that actually holds a
            // WinCertUefiGuid.
            if (volume.ExtHeaderOffset != 0)
            {
                TreeNode tn2 = tn.Nodes.Add("ExtHeader");
                tn2.Tag = volume.ExtHeader;
                TreeNode tn3 = tn.Nodes.Add("ExtEntry");
                tn3.Tag = volume.ExtEntry;
                if (volume.ExtEntry.ExtEntryType == EfiFirmwareVolumeExtEntry.EFI_FV_EXT_TYPE_GUID_TYPE && ((EfiFirmwareVolumeExtEntryGuidType)volume.ExtEntry).WinCertUefiGuid != null)
                {
                    EfiFirmwareVolumeExtEntryGuidType ext = (EfiFirmwareVolumeExtEntryGuidType)volume.ExtEntry;
                    TreeNode tn4 = tn3.Nodes.Add("WinCertUefiGuid");
                    tn4.Tag = ext.WinCertUefiGuid;
                    if (ext.WinCertUefiGuid.CertBlock != null)
                    {
                        TreeNode tn5 = tn4.Nodes.Add("CertBlock");
                        tn5.Tag = ext.WinCertUefiGuid.CertBlock;
                    }
                }
            }

            // The counter numbers only non-pad files, so padding does not use up an index.
            int fileCounter = 0;
            foreach (EfiFirmwareFile file in volume.FirmwareFiles)
            {
                // The field width is the digit count of the total file count, which keeps the
                // labels aligned. Example: with 120 files the width is 3, so file 7 is labelled "[
                // 7]".
                string fileIndexValue = String.Format("[{0," + volume.FirmwareFiles.Count.ToString().Length + "}]", fileCounter);
                TreeNode tn2 = tn.Nodes.Add(fileIndexValue + file.Name.ToString().ToUpper());
                tn2.Tag = file;

                // A pad file's label is replaced by "PAD" and the counter is not advanced.
                // Example: files A, pad, B are labelled [0]A, PAD, [1]B.
                if (file.Type == EfiFirmwareFile.FileType.EFI_FV_FILETYPE_FFS_PAD)
                {
                    tn2.Text = "PAD";
                }
                else {
                    fileCounter++;
                }

                // Nested volumes are built by recursion under the file node before the file's
                // sections are added.
                foreach (EfiFirmwareVolume innerVolume in file.FirmwareVolumes)
                {
                    ConstructFileTreeVolume(innerVolume, tn2);
                }

                // The section builder receives the same index label as the file, including for pad
                // files, where it holds the index of the next non-pad file.
                foreach (EfiSection section in file.Sections)
                {
                    ConstructFileTreeSection(section, tn2, fileIndexValue);
                }

                if (file.NvarStorage != null)
                {
                    // The store is registered before its nodes are built, so it appears in
                    // NvStorageList even if its variable list is empty.
                    FirmwareImage.NvStorageList.Add(file.NvarStorage);

                    TreeNode tn3 = tn2.Nodes.Add("NvramStorage");
                    tn3.Tag = file.NvarStorage;

                    foreach (NvramVariable variable in file.NvarStorage.VariableList)
                    {
                        TreeNode tn4;
                        // Variables with the data-only flag set are wrapped as "DATA_ONLY[name]"
                        // to tell them apart from ones with full headers.
                        if ((variable.Flags & NvramVariable.NVRAM_FLAG_DATA_ONLY) > 0)
                        {
                            tn4 = tn3.Nodes.Add("DATA_ONLY[" + variable.Name + "]");
                        }
                        else
                        {
                            tn4 = tn3.Nodes.Add(variable.Name);
                        }

                        tn4.Tag = variable;
                    }
                }
            }

            if (volume.NvStorage != null)
            {
                // The store is added to NvStorageList before the header check, so a store without
                // either header is still listed even though no tree nodes are built for it.
                FirmwareImage.NvStorageList.Add(volume.NvStorage);

                if (volume.NvStorage.VariableStoreHeader == null && volume.NvStorage.VariableStoreHeaderVss == null)
                {
                    // This return leaves the whole method, so in that case NvStorage2 of this
                    // volume is neither listed nor shown.
                    return;
                }

                TreeNode tn3 = tn.Nodes.Add("NvStorage");
                tn3.Tag = volume.NvStorage;

                TreeNode tn4 = tn3.Nodes.Add("VariableStore");
                // The plain variable-store header takes precedence; the VSS header is used for the
                // tag only when the plain one is absent.
                if (volume.NvStorage.VariableStoreHeader != null)
                {
                    tn4.Tag = volume.NvStorage.VariableStoreHeader;
                }
                else
                {
                    tn4.Tag = volume.NvStorage.VariableStoreHeaderVss;
                }

                foreach (EfiVariable variable in volume.NvStorage.VariableList)
                {
                    TreeNode tn5 = tn4.Nodes.Add(variable.Name);
                    tn5.Tag = variable;
                }

                // Fault-tolerant nodes are built only for the first store: a working-block node
                // with one WriteHeader child per header and one WriteRecord child per record,
                // followed by a spare node.
                if (volume.NvStorage.FaultTolerant != null)
                {
                    tn4 = tn3.Nodes.Add("FaultTolerantWork");
                    tn4.Tag = volume.NvStorage.FaultTolerant.WorkingBlockHeader;

                    foreach (EfiFaultTolerantWriteHeader writeHeader in volume.NvStorage.FaultTolerant.WriteHeaders)
                    {
                        TreeNode tn5 = tn4.Nodes.Add("WriteHeader");
                        tn5.Tag = writeHeader;

                        foreach (EfiFaultTolerantWriteRecord record in writeHeader.Records)
                        {
                            TreeNode tn6 = tn5.Nodes.Add("WriteRecord");
                            tn6.Tag = record;
                        }
                    }

                    tn4 = tn3.Nodes.Add("FaultTolerantSpare");
                    tn4.Tag = volume.NvStorage.FaultTolerant.Spare;
                }
            }

            // The second store is shown with the same variable-store layout as the first but
            // without the missing-header check or the fault-tolerant nodes; when both headers are
            // null its VariableStore node has a null tag.
            if (volume.NvStorage2 != null)
            {
                FirmwareImage.NvStorageList.Add(volume.NvStorage2);

                TreeNode tn3 = tn.Nodes.Add("NvStorage");
                tn3.Tag = volume.NvStorage2;

                TreeNode tn4 = tn3.Nodes.Add("VariableStore");
                if (volume.NvStorage2.VariableStoreHeader != null)
                {
                    tn4.Tag = volume.NvStorage2.VariableStoreHeader;
                }
                else
                {
                    tn4.Tag = volume.NvStorage2.VariableStoreHeaderVss;
                }

                foreach (EfiVariable variable in volume.NvStorage2.VariableList)
                {
                    TreeNode tn5 = tn4.Nodes.Add(variable.Name);
                    tn5.Tag = variable;
                }
            }
        }
    }
}
