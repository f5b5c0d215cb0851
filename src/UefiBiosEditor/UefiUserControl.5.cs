/*
 * Builds and drives the control's firmware views: the file tree of sections, nested volumes and
 * Dell variable stores; the microcode tree with its hex view and export; the PCD database tree;
 * and the NV and Dell variable lists. It also runs a keyword search that highlights matches on
 * whichever tab is active. Tree nodes and list items carry their parsed object in Tag, and the
 * selection handlers read that Tag back to fill property grids and hex boxes. The search result
 * lists persist between searches so the previous highlight can be reset first. CurrentNvStorage
 * and CurrentDellVariable must be set before their Load methods run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Be.Windows.Forms;
using Uefi;

namespace UefiBiosEditor
{
    public partial class UefiUserControl : UserControl
    {
        /// <summary>
        /// Adds one node for a section under parentNode, tagged with the section, then expands it
        /// by section type: container sections recurse with the same prefix, and volume-bearing
        /// sections hand each nested volume to the volume builder. A section that ends up with no
        /// child nodes gets a RAW_DATA leaf so its bytes stay reachable from the tree.
        /// </summary>
        private void ConstructFileTreeSection(Uefi.EfiSection section, TreeNode parentNode, string prefix)
        {
            TreeNode sectionTreeNode = parentNode.Nodes.Add(section.Type.ToString());
            sectionTreeNode.Tag = section;

            switch (section.Type)
            {
                case EfiSection.SectionType.EFI_SECTION_COMPRESSION:
                    {
                        // A compression section whose Sections is null adds nothing here, so it
                        // falls through to the RAW_DATA leaf below.
                        EfiSectionCompression compressionSection = (EfiSectionCompression)section;
                        if (compressionSection.Sections != null)
                        {
                            foreach (EfiSection subSection in compressionSection.Sections)
                            {
                                ConstructFileTreeSection(subSection, sectionTreeNode, prefix);
                            }
                        }
                        break;
                    }

                case EfiSection.SectionType.EFI_SECTION_GUID_DEFINED:
                    {
                        EfiSectionGuidDefined guidDefinedSection = (EfiSectionGuidDefined)section;
                        // The certificate wrapper and its CertBlock get their own nodes before the
                        // inner sections, so they appear first under the GUID-defined node.
                        if (guidDefinedSection.WinCertUefiGuid != null)
                        {
                            TreeNode winCertUefiGuidNode = sectionTreeNode.Nodes.Add("WinCertUefiGuid");
                            winCertUefiGuidNode.Tag = guidDefinedSection.WinCertUefiGuid;
                            if (guidDefinedSection.WinCertUefiGuid.CertBlock != null)
                            {
                                TreeNode certBlockNode = winCertUefiGuidNode.Nodes.Add("CertBlock");
                                certBlockNode.Tag = guidDefinedSection.WinCertUefiGuid.CertBlock;
                            }
                        }

                        foreach (EfiSection subSection in guidDefinedSection.Sections)
                        {
                            ConstructFileTreeSection(subSection, sectionTreeNode, prefix);
                        }
                        break;
                    }

                case EfiSection.SectionType.EFI_SECTION_USER_INTERFACE:
                    {
                        EfiSectionUserInterface uiSection = (EfiSectionUserInterface)section;
                        // A user-interface section renames its owning file rather than adding
                        // children. It walks up from the parent until it reaches the node tagged
                        // with an EfiFirmwareFile, and that node's text becomes prefix plus the UI
                        // file name.
                        TreeNode parentFfsNode = parentNode;
                        while (parentFfsNode.Tag.GetType() != typeof(EfiFirmwareFile))
                        {
                            parentFfsNode = parentFfsNode.Parent;
                        }
                        parentFfsNode.Text = prefix + uiSection.FileName;
                        break;
                    }

                case EfiSection.SectionType.EFI_SECTION_FIRMWARE_VOLUME_IMAGE:
                    {
                        EfiSectionFirmwareVolumeImage fvSection = (EfiSectionFirmwareVolumeImage)section;
                        foreach (Uefi.EfiFirmwareVolume fv in fvSection.FirmwareVolumes)
                        {
                            ConstructFileTreeVolume(fv, sectionTreeNode);
                        }
                        break;
                    }

                case EfiSection.SectionType.EFI_SECTION_RAW:
                    {
                        EfiSectionRaw rawSection = (EfiSectionRaw)section;
                        foreach (EfiFirmwareVolume fv in rawSection.FirmwareVolumes)
                        {
                            ConstructFileTreeVolume(fv, sectionTreeNode);
                        }
                        break;
                    }
            }

            // This check runs after the switch, so user-interface sections, leaf section types and
            // any container that produced no children all get a RAW_DATA node tagged with the
            // section's data.
            if (sectionTreeNode.Nodes.Count == 0)
            {
                TreeNode rawDataNode = sectionTreeNode.Nodes.Add("RAW_DATA");
                rawDataNode.Tag = section.SectionData;
            }
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so only an object whose type is DellVariable2
        /// itself gets a subtree; any other Binary adds nothing.
        /// </summary>
        private void ConstructFileTreeBinary(Binary binary, TreeNode parentNode)
        {
            if (binary.GetType() == typeof(DellVariable2))
            {
                ConstructFileTreeDellVariable2((DellVariable2)binary, parentNode);
            }
        }

        /// <summary>
        /// Adds a DellVariable node for the store and one child per stored position, each tagged
        /// with its StorePosition.
        /// </summary>
        private void ConstructFileTreeDellVariable2(DellVariable2 dellVariable2, TreeNode parentNode)
        {
            TreeNode dellVariableNode = parentNode.Nodes.Add("DellVariable");
            dellVariableNode.Tag = dellVariable2;

            foreach (DellVariable2.StorePosition pos in dellVariable2.PositionList)
            {
                // The label is the NameId in hex, left-padded with spaces to width 4, e.g. 0x1A
                // becomes "  1A". When the position has a non-empty Name, that name replaces the
                // label.
                TreeNode posNode = dellVariableNode.Nodes.Add(pos.NameId.ToString("X").PadLeft(4));
                if (pos.Name.Length > 0)
                {
                    posNode.Text = pos.Name;
                }
                posNode.Tag = pos;
            }
        }

        /// <summary>
        /// Adds one node per microcode in the loaded image, tagged with the Microcode. The label
        /// concatenates flags (2 hex digits), processor signature (hex), update revision (8 hex
        /// digits) and image offset (8 hex digits plus "h"). For example, flags 0x12, signature
        /// 0x906EA, revision 0xB4 and offset 0x1000 give "12906ea_000000b4_00001000h".
        /// </summary>
        public void ConstructMicrocode()
        {
            // BeginUpdate/EndUpdate suppress redrawing while the nodes are added one by one.
            tvMicrocode.BeginUpdate();
            foreach (Microcode microcode in FirmwareImage.Microcodes)
            {
                TreeNode mcNode = tvMicrocode.Nodes.Add(microcode.MicrocodeHeader.ProcessorFlags.ToString("x2") + microcode.MicrocodeHeader.ProcessorSignature.Uint32.ToString("x") + "_" + microcode.MicrocodeHeader.UpdateRevision.ToString("x8") + "_" + microcode.Offset.ToString("X8") + "h");
                mcNode.Tag = microcode;
            }
            tvMicrocode.EndUpdate();
        }

        private void tvMicrocode_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The selected node's Tag feeds both the property grid and the hex view; a null Tag
            // clears the hex box and leaves the text box unchanged.
            object tag = e.Node.Tag;
            propertyGrid1.SelectedObject = tag;
            Binary binary = (Binary)tag;
            if (binary == null)
            {
                hexBoxMicrocode.ByteProvider = null;
                return;
            }

            // The hex box edits a fresh copy built from ToBytes, so edits in the hex view are not
            // written back into the Microcode object by this code.
            DynamicByteProvider dbp = new DynamicByteProvider(binary.ToBytes());

            // Provider events are wired to the status-bar handlers so the length and offset/bit
            // labels refresh when the bytes change, not only when the selection moves.
            dbp.LengthChanged += new EventHandler(hexBoxMicrocode_SelectionLengthChanged);
            dbp.Changed += new EventHandler(hexBoxMicrocode_SelectionStartChanged);

            hexBoxMicrocode.ByteProvider = dbp;
            rtbMicrocode.Text = ((Microcode)tag).ToString();
        }

        private void hexBoxMicrocode_SelectionLengthChanged(object sender, EventArgs e)
        {
            // Shows the selection length in decimal and hex, e.g. 32 shows as "Length: 32 (0x20)".
            tsslMicrocodeLength.Text = String.Format("Length: {0} (0x{1})", hexBoxMicrocode.SelectionLength, hexBoxMicrocode.SelectionLength.ToString("X"));
        }

        private void hexBoxMicrocode_SelectionStartChanged(object sender, EventArgs e)
        {
            // The bounds check avoids reading past the end, for example when the caret sits just
            // after the last byte. In that case the labels keep their old text.
            if (hexBoxMicrocode.SelectionStart < hexBoxMicrocode.ByteProvider.Length)
            {
                byte b = (byte)hexBoxMicrocode.ByteProvider.ReadByte(hexBoxMicrocode.SelectionStart);
                string bit = "";
                // Builds the byte's 8-bit binary string most significant bit first by prepending
                // each bit from bit 0 upward. For example, 0x05 ends as "00000101".
                for (int i = 0; i < 8; i++)
                {
                    if ((b & (1 << i)) > 0)
                    {
                        bit = "1" + bit;
                    }
                    else
                    {
                        bit = "0" + bit;
                    }
                }

                tsslMicrocodeOffset.Text = String.Format("Offset: {0} (0x{1})", hexBoxMicrocode.SelectionStart, hexBoxMicrocode.SelectionStart.ToString("X"));
                tsslMicrocodeBit.Text = String.Format("Bit: {0}", bit);
            }
        }

        private void tsmiTvMicrocodeExport_Click(object sender, EventArgs e)
        {
            // Export needs a selected node; its Tag is cast to Microcode and its label supplies
            // the suggested file name.
            if (tvMicrocode.SelectedNode == null) return;
            Microcode microcode = (Microcode)tvMicrocode.SelectedNode.Tag;

            saveFileDialog1.FileName = "Microcode_" + tvMicrocode.SelectedNode.Text;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Closing the writer also closes the stream from the dialog, so the file is
                // complete after Close.
                BinaryWriter writer = new BinaryWriter(saveFileDialog1.OpenFile());
                writer.Write(microcode.ToBytes());
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Collects PEI and DXE PCD databases separately: it finds every firmware file with the
        /// matching database GUID and tries to parse each of its sections' data at the section's
        /// offset. Parses that return null are skipped. It then adds a "PEI PCD" and a "DXE PCD"
        /// root, each listing its databases.
        /// </summary>
        private void ConstructPcdDatabase(EfiFirmwareImage image)
        {
            List<PcdDatabase> pcdDatabasePeiList = new List<PcdDatabase>();
            List<PcdDatabase> pcdDatabaseDxeList = new List<PcdDatabase>();

            List<EfiFirmwareFile> pcdDatabasePeiFiles = image.FindFirmwareFiles(PcdDatabase.gPcdPeiDataBaseGuid);
            foreach (EfiFirmwareFile pcdDatabasePeiFile in pcdDatabasePeiFiles)
            {
                foreach (EfiSection section in pcdDatabasePeiFile.Sections)
                {
                    PcdDatabase pcdDatabase = PcdDatabase.Parse(section.SectionData.Source, section.SectionData.Offset);
                    if (pcdDatabase != null)
                    {
                        pcdDatabasePeiList.Add(pcdDatabase);
                    }
                }
            }

            List<EfiFirmwareFile> pcdDatabaseDxeFiles = image.FindFirmwareFiles(PcdDatabase.gPcdDxeDataBaseGuid);
            foreach (EfiFirmwareFile pcdDatabasePeiFile in pcdDatabaseDxeFiles)
            {
                foreach (EfiSection section in pcdDatabasePeiFile.Sections)
                {
                    PcdDatabase pcdDatabase = PcdDatabase.Parse(section.SectionData.Source, section.SectionData.Offset);
                    if (pcdDatabase != null)
                    {
                        pcdDatabaseDxeList.Add(pcdDatabase);
                    }
                }
            }

            tvPcd.BeginUpdate();
            TreeNode pcdPeiNode = tvPcd.Nodes.Add("PEI PCD");
            // Root and label nodes keep a null Tag; tvPcd_AfterSelect treats null as "use the
            // nearest tagged ancestor".
            pcdPeiNode.Tag = null;
            foreach (PcdDatabase pcd in pcdDatabasePeiList)
            {
                AddPcdToList(pcdPeiNode, pcd);
            }
            TreeNode pcdDxeNode = tvPcd.Nodes.Add("DXE PCD");
            pcdDxeNode.Tag = null;
            foreach (PcdDatabase pcd in pcdDatabaseDxeList)
            {
                AddPcdToList(pcdDxeNode, pcd);
            }
            tvPcd.EndUpdate();
        }

        /// <summary>
        /// Adds one "PCD" node tagged with the database and, under it, a node per table. Each row
        /// is a text-only node (null Tag) except the "PCD Info" children, which carry their info
        /// object for the property grid.
        /// </summary>
        private void AddPcdToList(TreeNode node, PcdDatabase pcd)
        {
            TreeNode pcdNode = node.Nodes.Add("PCD");
            pcdNode.Tag = pcd;

            TreeNode tblNode = pcdNode.Nodes.Add("LocalTokenNumberTable");
            tblNode.Tag = null;
            // The pad width is the digit count of the highest index. With 120 entries it is the
            // length of "119", i.e. 3. An empty table gives "-1" and width 2, but the loop then
            // adds nothing.
            int lenLtnt = (pcd.LocalTokenNumberTable.Count - 1).ToString().Length;
            for (int i = 0; i < pcd.LocalTokenNumberTable.Count; i++)
            {
                // This table is numbered from 1, unlike the 0-based tables below. With width 3, i
                // = 9 shows " 10(00A): " followed by the entry in 8 hex digits.
                TreeNode itmNode = tblNode.Nodes.Add((i + 1).ToString().PadLeft(lenLtnt) + String.Format("({0})", (i + 1).ToString("X" + lenLtnt.ToString())) + ": " + pcd.LocalTokenNumberTable[i].ToString("X8"));
                itmNode.Tag = null;
                // The entry is masked with this constant before display as the offset; type and
                // datum type are decoded from the full entry by PcdDatabase.
                TreeNode subItmNode = itmNode.Nodes.Add("Offset: " + (pcd.LocalTokenNumberTable[i] & 0x20EFFFFF).ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("Type: " + PcdDatabase.GetPcdTypeString(pcd.LocalTokenNumberTable[i]));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("Datum Type: " + PcdDatabase.GetPcdDatumTypeString(pcd.LocalTokenNumberTable[i]));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("PCD Info");
                // PcdInfoList is indexed in step with LocalTokenNumberTable, so it needs at least
                // as many entries as the token table.
                subItmNode.Tag = pcd.PcdInfoList[i];
            }

            tblNode = pcdNode.Nodes.Add("ExMapTable");
            tblNode.Tag = null;
            int lenExMapTbl = (pcd.ExMapTable.Count - 1).ToString().Length;
            for (int i = 0; i < pcd.ExMapTable.Count; i++)
            {
                TreeNode itmNode = tblNode.Nodes.Add(i.ToString().PadLeft(lenExMapTbl) + ": ExTokenNumber_" + pcd.ExMapTable[i].ExTokenNumber.ToString("X8"));
                itmNode.Tag = null;
                TreeNode subItmNode = itmNode.Nodes.Add("TokenNumber: " + pcd.ExMapTable[i].TokenNumber.ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("ExGuidIndex: " + pcd.ExMapTable[i].ExGuidIndex.ToString("X8"));
                subItmNode.Tag = null;
            }

            tblNode = pcdNode.Nodes.Add("GuidTable");
            tblNode.Tag = null;
            int lenGt = (pcd.GuidTable.Count - 1).ToString().Length;
            for (int i = 0; i < pcd.GuidTable.Count; i++)
            {
                TreeNode itmNode = tblNode.Nodes.Add(i.ToString().PadLeft(lenGt) + ": " + pcd.GuidTable[i].ToString().ToUpper());
                itmNode.Tag = null;
            }

            tblNode = pcdNode.Nodes.Add("StringHead");
            tblNode.Tag = null;
            int lenStrHd = (pcd.StringHead.Count - 1).ToString().Length;
            for (int i = 0; i < pcd.StringHead.Count; i++)
            {
                // Each string-head row shows the raw entry and, in parentheses, its sum with
                // StringTableOffset in hex. For example, a table offset of 0x200 and an entry of
                // 0x10 give "(210)".
                TreeNode itmNode = tblNode.Nodes.Add(i.ToString().PadLeft(lenStrHd) + ": " + pcd.StringHead[i].ToString("X8") + String.Format("({0})", (pcd.PcdDatabaseInit.StringTableOffset + pcd.StringHead[i]).ToString("X")));
                itmNode.Tag = null;
            }

            tblNode = pcdNode.Nodes.Add("VpdHead");
            tblNode.Tag = null;
            int lenVpdHd = (pcd.VpdHead.Count - 1).ToString().Length;
            for (int i = 0; i < pcd.VpdHead.Count; i++)
            {
                TreeNode itmNode = tblNode.Nodes.Add(i.ToString().PadLeft(lenVpdHd));
                itmNode.Tag = null;
                TreeNode subItmNode = itmNode.Nodes.Add("Offset: " + pcd.VpdHead[i].Offset.ToString("X8"));
                subItmNode.Tag = null;
            }

            tblNode = pcdNode.Nodes.Add("VariableHead");
            tblNode.Tag = null;
            int lenVarHd = (pcd.VariableHead.Count - 1).ToString().Length;
            for (int i = 0; i < pcd.VariableHead.Count; i++)
            {
                // The row label resolves the variable's name through the database's string table
                // by StringIndex; the raw fields follow as child rows.
                TreeNode itmNode = tblNode.Nodes.Add(i.ToString().PadLeft(lenVarHd) + ": " + pcd.GetVariableName(pcd.VariableHead[i].StringIndex));
                itmNode.Tag = null;
                TreeNode subItmNode = itmNode.Nodes.Add("StringIndex: " + pcd.VariableHead[i].StringIndex.ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("DefaultValueOffset: " + pcd.VariableHead[i].DefaultValueOffset.ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("GuidTableIndex: " + pcd.VariableHead[i].GuidTableIndex.ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("Offset: " + pcd.VariableHead[i].Offset.ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("Attributes: " + pcd.VariableHead[i].Attributes.ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("Property: " + pcd.VariableHead[i].Property.ToString("X8"));
                subItmNode.Tag = null;
                subItmNode = itmNode.Nodes.Add("Reserved: " + pcd.VariableHead[i].Reserved.ToString("X8"));
                subItmNode.Tag = null;
            }

            tblNode = pcdNode.Nodes.Add("SizeTable");
            tblNode.Tag = null;
            int lenStz = (pcd.SizeTable.Count - 1).ToString().Length;
            for (int i = 0; i < pcd.SizeTable.Count; i++)
            {
                TreeNode itmNode = tblNode.Nodes.Add(i.ToString().PadLeft(lenStz) + ": " + pcd.SizeTable[i].ToString("X8"));
                itmNode.Tag = null;
            }
        }

        /// <summary>
        /// Label and row nodes have a null Tag, so the handler climbs to the nearest ancestor with
        /// a Tag. Clicking any row under a PCD therefore shows that PCD, while "PCD Info" nodes
        /// show their own object. Root nodes have no tagged ancestor and change nothing.
        /// </summary>
        private void tvPcd_AfterSelect(object sender, TreeViewEventArgs e)
        {
            object tag = e.Node.Tag;
            if (tag == null)
            {
                for (TreeNode parentNode = e.Node.Parent; parentNode != null; parentNode = parentNode.Parent)
                {
                    if (parentNode.Tag != null)
                    {
                        tag = parentNode.Tag;
                        break;
                    }
                }
            }

            if (tag == null) return;

            // A database shows its PcdDatabaseInit header in the grid rather than the whole
            // object.
            if (tag.GetType() == typeof(PcdDatabase))
            {
                propertyGrid2.SelectedObject = ((PcdDatabase)tag).PcdDatabaseInit;
            }
            else
            {
                propertyGrid2.SelectedObject = tag;
            }
            // The hex box is replaced only for a database; selecting a PCD Info node leaves the
            // previous database's bytes displayed.
            if (tag.GetType() == typeof(PcdDatabase))
            {
                Binary binary = (Binary)tag;
                DynamicByteProvider dbp = new DynamicByteProvider(binary.ToBytes());
                hexBoxPcd.ByteProvider = dbp;
            }
        }

        private void hexBoxPcd_SelectionLengthChanged(object sender, EventArgs e)
        {
            tsslPcdLength.Text = String.Format("Length: {0} (0x{1})", hexBoxPcd.SelectionLength, hexBoxPcd.SelectionLength.ToString("X"));
        }

        private void hexBoxPcd_SelectionStartChanged(object sender, EventArgs e)
        {
            // Same bounds check and MSB-first bit string as the microcode status handler, applied
            // to the PCD hex box.
            if (hexBoxPcd.SelectionStart < hexBoxPcd.ByteProvider.Length)
            {
                byte b = (byte)hexBoxPcd.ByteProvider.ReadByte(hexBoxPcd.SelectionStart);
                string bit = "";
                for (int i = 0; i < 8; i++)
                {
                    if ((b & (1 << i)) > 0)
                    {
                        bit = "1" + bit;
                    }
                    else
                    {
                        bit = "0" + bit;
                    }
                }

                tsslPcdOffset.Text = String.Format("Offset: {0} (0x{1})", hexBoxPcd.SelectionStart, hexBoxPcd.SelectionStart.ToString("X"));
                tsslPcdBit.Text = String.Format("Bit: {0}", bit);
            }
        }

        /// <summary>
        /// Depth-first search of rootNode's descendants (not rootNode itself) for the first node
        /// whose Tag equals tag. Each node is tested before its subtree, and null is returned when
        /// nothing matches.
        /// </summary>
        public TreeNode FindNodeByTag(TreeNode rootNode, object tag)
        {
            foreach (TreeNode node in rootNode.Nodes)
            {
                if (node.Tag.Equals(tag)) return node;

                TreeNode n = FindNodeByTag(node, tag);
                if (n != null) return n;
            }

            return null;
        }

        /// <summary>
        /// Same depth-first order as FindNodeByTag but compares node text exactly and
        /// case-sensitively.
        /// </summary>
        public TreeNode FindNodeByText(TreeNode rootNode, string text)
        {
            foreach (TreeNode node in rootNode.Nodes)
            {
                if (node.Text.Equals(text)) return node;

                TreeNode n = FindNodeByText(node, text);
                if (n != null) return n;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the variable nodes under whichever tree node is tagged with this storage,
        /// searching every root of the file tree. It handles two exact storage types and ignores
        /// others.
        /// </summary>
        public void RefreshNvStorage(Uefi.INvStorage nvStorage)
        {
            foreach (TreeNode rootNode in tvFiles.Nodes)
            {
                TreeNode nvStorageNode = FindNodeByTag(rootNode, nvStorage);
                if (nvStorageNode != null)
                {
                    if (nvStorage.GetType() == typeof(SystemNvDataFv))
                    {
                        // For this storage type the variables live under the storage node's first
                        // child, so only that child is emptied and refilled.
                        TreeNode vsNode = nvStorageNode.Nodes[0];
                        vsNode.Nodes.Clear();

                        foreach (EfiVariable var in nvStorage.VariableList)
                        {
                            TreeNode varNode = vsNode.Nodes.Add(var.Name);
                            varNode.Tag = var;
                        }
                    }
                    else if (nvStorage.GetType() == typeof(NvarStorage))
                    {
                        // Here variables hang directly under the storage node, so all its children
                        // are replaced.
                        nvStorageNode.Nodes.Clear();

                        foreach (NvramVariable var in nvStorage.VariableList)
                        {
                            TreeNode varNode;
                            // Flag bit 0x08 marks a data-only variable, which is labelled
                            // "DATA_ONLY[name]", matching LoadVariable.
                            if ((var.Flags & 8) > 0)
                            {
                                varNode = nvStorageNode.Nodes.Add("DATA_ONLY[" + var.Name + "]");
                            }
                            else
                            {
                                varNode = nvStorageNode.Nodes.Add(var.Name);
                            }
                            varNode.Tag = var;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the variable list from CurrentNvStorage, applying the form's filter checkboxes,
        /// and logs how many rows resulted. It returns false only when no storage is selected.
        /// </summary>
        public Boolean LoadVariable()
        {
            if (CurrentNvStorage == null)
            {
                return false;
            }

            // Only one of the two group boxes is shown; the flags box is moved onto the state
            // box's location so both occupy the same spot.
            if (CurrentNvStorage.Type == NvStorageType.SystemNvData)
            {
                gbEdkVariableState.Visible = true;
                gbNvramVariableFlags.Visible = false;
            }
            else
            {
                gbEdkVariableState.Visible = false;
                gbNvramVariableFlags.Visible = true;
                gbNvramVariableFlags.Location = gbEdkVariableState.Location;
            }

            lvVariable.BeginUpdate();
            lvVariable.Items.Clear();
            foreach (Uefi.EfiVariable variable in CurrentNvStorage.VariableList)
            {
                // A variable is listed only if its attributes match a checked filter: bit 0x2 with
                // the BS box or bit 0x4 with the RT box. For example, attributes 0x07 pass if
                // either box is checked, while 0x01 never passes.
                if (!(FirmwareForm.Instance.VariableBsChecked && (variable.Attributes & 2) > 0) &&
                    !(FirmwareForm.Instance.VariableRtChecked && (variable.Attributes & 4) != 0))
                {
                    continue;
                }

                // Variables of neither handled type keep state 0xFF and an empty name in their
                // row.
                Byte state = 0xFF;
                String name = String.Empty;
                if (variable.GetType() == typeof(EdkVariable))
                {
                    EdkVariable v = (EdkVariable)variable;
                    state = v.State;
                    name = variable.Name;

                    // EDK variables must pass two filters in turn: their state must match a
                    // checked state box, and their validity must match a checked valid/invalid
                    // box.
                    if (!(FirmwareForm.Instance.VariableHeaderValidOnlyChecked && v.IsHeadValidOnly ||
                          FirmwareForm.Instance.VariableAddedChecked && v.IsAdded ||
                          FirmwareForm.Instance.VariableInDeletedTransitionChecked && v.IsInDeletedTransition ||
                          FirmwareForm.Instance.VariableDeletedChecked && v.IsDeleted))
                    {
                        continue;
                    }

                    if (!(FirmwareForm.Instance.VariableValidChecked && v.IsValid ||
                          FirmwareForm.Instance.VariableInvalidChecked && !v.IsValid))
                    {
                        continue;
                    }

                    // The second column's header is renamed per variable type, so after the loop
                    // it reflects the last variable listed.
                    lvVariable.Columns[1].Text = "State";
                }
                else if (variable.GetType() == typeof(NvramVariable))
                {
                    NvramVariable v = (NvramVariable)variable;
                    state = v.Flags;
                    if ((v.Flags & 8) > 0) // Data-only variable
                    {
                        name = "DATA_ONLY[" + v.Name + "]";
                    }
                    else
                    {
                        name = v.Name;
                    }

                    lvVariable.Columns[1].Text = "Flags";
                }

                // The number column is the 1-based position in the full unfiltered list, so
                // filtering leaves gaps in the numbering.
                ListViewItem item = new ListViewItem((CurrentNvStorage.VariableList.IndexOf(variable) + 1).ToString());
                item.SubItems.Add(state.ToString("X2"));
                item.SubItems.Add(name);
                item.SubItems.Add(variable.VendorGuid.ToString().ToUpper());
                item.SubItems.Add(variable.Attributes.ToString("X8"));
                item.SubItems.Add(variable.DataSize.ToString("X"));
                item.Tag = variable;
                lvVariable.Items.Add(item);
            }

            lvVariable.EndUpdate();

            if (lvVariable.Items.Count > 0)
            {
                FirmwareForm.Instance.Log(lvVariable.Items.Count.ToString() + " variable" + (lvVariable.Items.Count > 1 ? "s" : "") + " loaded.");
            }
            else
            {
                FirmwareForm.Instance.Log("No variable found");
            }
            return true;
        }

        /// <summary>
        /// Lists every store position of CurrentDellVariable without filtering, tagging each row
        /// with its position, and logs the count. It returns false only when no Dell variable store
        /// is selected.
        /// </summary>
        public Boolean LoadDellVariable()
        {
            if (CurrentDellVariable == null)
            {
                return false;
            }

            lvDellVariable.BeginUpdate();
            lvDellVariable.Items.Clear();
            foreach (Uefi.DellVariable2.StorePosition position in CurrentDellVariable.PositionList)
            {
                // Columns in order: number, state, flags, types, name id, namespace id, namespace,
                // attributes, data size. SearchDellVariableByKeyword relies on these indices.
                ListViewItem item = new ListViewItem((CurrentDellVariable.PositionList.IndexOf(position) + 1).ToString());
                item.SubItems.Add(position.State.ToString("X2"));
                item.SubItems.Add(position.Flags.ToString("X2"));
                item.SubItems.Add(position.Types.ToString("X2"));
                item.SubItems.Add(position.NameId.ToString("X"));
                item.SubItems.Add(position.NamespaceId.ToString("X"));
                // The namespace GUID is shown only when NamespaceOffset is positive; otherwise the
                // cell is empty.
                item.SubItems.Add(position.NamespaceOffset > 0 ? position.Namespace.ToString().ToUpper() : String.Empty);
                item.SubItems.Add(position.Attributes.ToString("X8"));
                item.SubItems.Add(position.DataSize.ToString("X"));
                item.Tag = position;
                lvDellVariable.Items.Add(item);
            }

            lvDellVariable.EndUpdate();

            if (lvDellVariable.Items.Count > 0)
            {
                FirmwareForm.Instance.Log(lvDellVariable.Items.Count.ToString() + " Dell variable" + (lvDellVariable.Items.Count > 1 ? "s" : "") + " loaded.");
            }
            else
            {
                FirmwareForm.Instance.Log("No variable found");
            }
            return true;
        }

        /// <summary>
        /// Returns the hex box of the selected tab only when it has bytes loaded. It returns null
        /// on other tabs, including microcode and PCD, or when nothing is loaded.
        /// </summary>
        public Be.Windows.Forms.HexBox GetCurrentHexBox
        {
            get
            {
                if (tabControl1.SelectedTab == tpFirmware && hexBoxFirmware.ByteProvider != null)
                {
                    return hexBoxFirmware;
                }
                else if (tabControl1.SelectedTab == tpVariable && hexBoxVariable.ByteProvider != null)
                {
                    return hexBoxVariable;
                }
                else if (tabControl1.SelectedTab == tpDellVariable && hexBoxDellVariable.ByteProvider != null)
                {
                    return hexBoxDellVariable;
                }
                else if (tabControl1.SelectedTab == tpVfr && hexBoxVfr.ByteProvider != null)
                {
                    return hexBoxVfr;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Highlights matches for the active tab. Each branch first restores the default colour of
        /// the previous matches and clears their list, so an empty keyword just removes the
        /// highlight. The VFR text view instead steps through occurrences.
        /// </summary>
        public void SearchByKeyword(String keyword)
        {
            if (tabControl1.SelectedTab == tpFirmware)
            {
                foreach (TreeNode node in searchFirmwareList)
                {
                    node.ForeColor = SystemColors.WindowText;
                }

                searchFirmwareList.Clear();

                if (keyword.Length == 0)
                {
                    return;
                }

                SearchFirmwareByKeyword(tvFiles.Nodes, keyword);

                foreach (TreeNode node in searchFirmwareList)
                {
                    // Matches are coloured red and every ancestor is expanded so they become
                    // visible; the first match is then selected.
                    tvFiles.HideSelection = true;
                    TreeNode parent = node;
                    node.ForeColor = Color.Red;

                    while (parent.Parent != null)
                    {
                        parent.Parent.Expand();
                        parent = parent.Parent;
                    }
                }

                if (searchFirmwareList.Count > 0)
                {
                    tvFiles.SelectedNode = searchFirmwareList[0];
                }
            }
            else if (tabControl1.SelectedTab == tpVariable)
            {
                foreach (ListViewItem item in searchVariableList)
                {
                    item.ForeColor = SystemColors.WindowText;
                }

                searchVariableList.Clear();

                if (keyword.Length == 0)
                {
                    return;
                }

                SearchVariableByKeyword(keyword);

                foreach (ListViewItem item in searchVariableList)
                {
                    item.ForeColor = Color.Red;
                }
            }
            else if (tabControl1.SelectedTab == tpDellVariable)
            {
                foreach (ListViewItem item in searchDellVariableList)
                {
                    item.ForeColor = SystemColors.WindowText;
                }

                searchDellVariableList.Clear();

                if (keyword.Length == 0)
                {
                    return;
                }

                SearchDellVariableByKeyword(keyword);

                foreach (ListViewItem item in searchDellVariableList)
                {
                    item.ForeColor = Color.Red;
                }
            }
            else if (tabControl1.SelectedTab == tpVfr)
            {
                if (tabControl2.SelectedTab == tpVfrTree)
                {
                    foreach (TreeNode node in searchVfrList)
                    {
                        node.ForeColor = SystemColors.WindowText;
                    }

                    searchVfrList.Clear();

                    if (keyword.Length == 0)
                    {
                        return;
                    }

                    SearchVfrByKeyword(tvVfrParse.Nodes, keyword);

                    foreach (TreeNode node in searchVfrList)
                    {
                        tvVfrParse.HideSelection = true;
                        TreeNode parent = node;
                        node.ForeColor = Color.Red;

                        while (parent.Parent != null)
                        {
                            parent.Parent.Expand();
                            parent = parent.Parent;
                        }
                    }

                    if (searchVfrList.Count > 0)
                    {
                        tvVfrParse.SelectedNode = searchVfrList[0];
                    }
                }
                else
                {
                    // The stored start is advanced before searching, so repeating the same keyword
                    // finds the next occurrence rather than the current one.
                    searchVfrStart++;

                    searchVfrStart = rtbVfrParseText.Find(keyword, searchVfrStart, RichTextBoxFinds.None);
                    // When nothing is found after the start, the search wraps to the top. If the
                    // keyword is absent altogether, searchVfrStart stays -1, so the next call
                    // starts at 0.
                    if (searchVfrStart == -1)
                    {
                        searchVfrStart = rtbVfrParseText.Find(keyword, 0, RichTextBoxFinds.None);

                        if (searchVfrStart == -1)
                        {
                            return;
                        }
                    }

                    rtbVfrParseText.Select(searchVfrStart, keyword.Length);
                    rtbVfrParseText.Focus();
                }
            }

        }

        /// <summary>
        /// Recursive, case-insensitive search over the whole tree. A node matches on its text or,
        /// for firmware file nodes, on its Name's string form. Children are always searched too, so
        /// a node and its descendants can both match.
        /// </summary>
        private void SearchFirmwareByKeyword(TreeNodeCollection nodes, string keyword)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text.ToUpper().Contains(keyword.ToUpper()))
                {
                    searchFirmwareList.Add(node);
                }
                else if (node.Tag.GetType() == typeof(EfiFirmwareFile))
                {
                    EfiFirmwareFile ffs = (EfiFirmwareFile)node.Tag;
                    if (ffs.Name.ToString().ToUpper().Contains(keyword.ToUpper()))
                    {
                        searchFirmwareList.Add(node);
                    }
                }

                SearchFirmwareByKeyword(node.Nodes, keyword);
            }
        }

        /// <summary>
        /// Matches on the name column (2) or the vendor GUID column (3), case-insensitively, over
        /// the rows currently listed, so filtered-out variables are never found.
        /// </summary>
        private void SearchVariableByKeyword(String keyword)
        {
            foreach (ListViewItem item in lvVariable.Items)
            {
                if (item.SubItems[2].Text.ToUpper().Contains(keyword.ToUpper()) ||
                    item.SubItems[3].Text.ToUpper().Contains(keyword.ToUpper()))
                {
                    searchVariableList.Add(item);
                }
            }
        }

        /// <summary>
        /// Matches on the name id (4), namespace id (5) or namespace GUID (6) column,
        /// case-insensitively.
        /// </summary>
        private void SearchDellVariableByKeyword(String keyword)
        {
            foreach (ListViewItem item in lvDellVariable.Items)
            {
                if (item.SubItems[4].Text.ToUpper().Contains(keyword.ToUpper()) ||
                    item.SubItems[5].Text.ToUpper().Contains(keyword.ToUpper()) ||
                    item.SubItems[6].Text.ToUpper().Contains(keyword.ToUpper()))
                {
                    searchDellVariableList.Add(item);
                }
            }
        }
    }
}
