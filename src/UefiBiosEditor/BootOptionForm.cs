/*
 * Lists the load options kept in the current NV storage's variables, decodes each into attributes,
 * file path list length, description, device path text and optional data, and writes edits back as
 * a rebuilt byte array. A second list shows the boot order read from the BootOrder variable; rows
 * can be dragged, added or deleted, and Save writes their numbers back into that variable. Each
 * combo box index matches the same index in mBootOptionList, which is how the handlers find the
 * variable being edited. Only the Data of the in-memory variable objects is changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace UefiBiosEditor
{
    public class BootOptionForm : Form
    {
        /// <summary>
        /// Variables of the current NV storage when the form is built; when this is null the form
        /// stays empty and no handlers are attached.
        /// </summary>
        List<Uefi.EfiVariable> mVarList;

        /// <summary>
        /// Boot option variables, in the same order as cbBootOption's items.
        /// </summary>
        List<Uefi.EfiVariable> mBootOptionList;

        /// <summary>
        /// BootOrder variable found at construction; stays null when there is none, and then Save
        /// does nothing.
        /// </summary>
        Uefi.EfiVariable       mBootOrderVariable;

        /// <summary>
        /// Boot numbers decoded from BootOrder, replaced on each Save.
        /// </summary>
        ushort[]               mBootOrder;

        private ComboBox        cbBootOption;
        private Label           label2;
        private TextBox         txtDevicePath;
        private Label           label1;
        private Label           label3;
        private TextBox         txtDescription;
        private Label           label4;
        private TextBox         txtAttributes;
        private Label           label5;
        private TextBox         txtFilePathListLength;
        private GroupBox        groupBox1;
        private ToolTip         toolTip1;
        private Label           label6;
        private Be.Windows.Forms.HexBox hexBoxOptionalData;
        private Button          btnUpdate;
        private ListView        lvBootOrder;
        private Button          btnSaveBootOrder;
        private Button          btnDeleteBootOption;
        private Button          btnAddBootOption;
        private Label           label7;
        private System.ComponentModel.IContainer components = null;

        public BootOptionForm()
        {
            InitializeComponent();
            mVarList = FirmwareForm.Instance.CurrentNvStorage.VariableList;
            mBootOptionList = new List<Uefi.EfiVariable>();
            if (mVarList == null) return;

            foreach (Uefi.EfiVariable var in mVarList)
            {
                if (var.Name != null && !var.Deleted)
                {
                    // The pattern is not anchored, so any name containing "Boot" plus four hex
                    // digits matches.
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(var.Name, @"Boot[a-fA-F0-9]{4}");
                    if (match.Success)
                    {
                        mBootOptionList.Add(var);
                        // Combo text is the name, a '|' and the description decoded from offset 6.
                        cbBootOption.Items.Add(var.Name + "|" + GetDescription(var.Data));
                    }
                }
            }

            // With no boot options the form returns before any handler is attached, so nothing can
            // be edited.
            if (cbBootOption.Items.Count == 0)
            {
                return;
            }
            Uefi.EfiVariable bootOrderVariable = FirmwareForm.Instance.CurrentNvStorage.GetVariable("BootOrder", Uefi.EfiVariable.EfiGlobalVariableGuid);
            if (bootOrderVariable != null)
            {
                // BootOrder holds 16-bit numbers, so DataSize / 2 entries; an odd trailing byte is
                // ignored.
                int count = (int)bootOrderVariable.DataSize / 2;
                byte[] varData = bootOrderVariable.Data;
                mBootOrder = new ushort[count];
                for (int i = 0; i < count; i++)
                {
                    // Little-endian: bytes 03 00 give 0x0003, which matches variable "Boot0003".
                    // Numbers with no matching option stay in mBootOrder but get no row.
                    mBootOrder[i] = (ushort)((varData[i * 2 + 1] << 8) + varData[i * 2]);
                    foreach (Uefi.EfiVariable var in mBootOptionList)
                    {
                        if (var.Name == "Boot" + mBootOrder[i].ToString("X4"))
                        {
                            ListViewItem item = lvBootOrder.Items.Add("Boot" + mBootOrder[i].ToString("X4") + "|" + GetDescription(var.Data));
                            // Tag keeps the numeric boot number that Save reads back.
                            item.Tag = mBootOrder[i];
                            item.ToolTipText = item.Text;
                            break;
                        }
                    }
                }
                mBootOrderVariable = bootOrderVariable;
            }

            lvBootOrder.ItemDrag += new ItemDragEventHandler(LvBootOrder_ItemDrag);
            lvBootOrder.DragEnter += new DragEventHandler(LvBootOrder_DragEnter);
            lvBootOrder.DragOver += new DragEventHandler(LvBootOrder_DragOver);
            lvBootOrder.DragLeave += new EventHandler(LvBootOrder_DragLeave);
            lvBootOrder.DragDrop += new DragEventHandler(LvBootOrder_DragDrop);
            lvBootOrder.SelectedIndexChanged += new EventHandler(LvBootOrder_SelectedIndexChanged);
            // The handler is attached before SelectedIndex is set so that selecting index 0 fills
            // the editor fields.
            cbBootOption.SelectedIndexChanged += new EventHandler(CbBootOption_SelectedIndexChanged);
            cbBootOption.SelectedIndex = 0;
            // The text handlers are attached only after that first fill, so loading the first
            // option is not counted as an edit.
            txtAttributes.TextChanged += new EventHandler(TxtAttributes_TextChanged);
            txtDescription.TextChanged += new EventHandler(TxtDescription_TextChanged);
            txtDevicePath.TextChanged += new EventHandler(TxtDevicePath_TextChanged);
            btnUpdate.Click += new EventHandler(BtnUpdate_Click);
            btnUpdate.Enabled = false;
        }

        /// <summary>
        /// Only the Update button is toggled; any edit in the text boxes or the hex box enables it.
        /// </summary>
        void EnableContorl(bool enabled)
        {
            btnUpdate.Enabled = enabled;
            
        }

        void TxtAttributes_TextChanged(object sender, EventArgs e)
        {
            EnableContorl(true);
        }
        void TxtDescription_TextChanged(object sender, EventArgs e)
        {
            EnableContorl(true);
        }
        void TxtDevicePath_TextChanged(object sender, EventArgs e)
        {
            EnableContorl(true);
        }
        void DynamicByteProvider_Changed(object sender, EventArgs e)
        {
            EnableContorl(true);
        }

        /// <summary>
        /// Rebuilds the load option as a 4-byte attribute field, a 2-byte file path list length, a
        /// zero-terminated UTF-16 description, the device path nodes with an end node, and the
        /// optional data.
        /// </summary>
        void BtnUpdate_Click(object sender, EventArgs e)
        {
            EnableContorl(false);
            int dataLength = 0;
            // No terminator is produced here; the two zero bytes come from the space skipped when
            // ptr is advanced after the description copy.
            byte[] descriptionBytes = Encoding.Unicode.GetBytes(txtDescription.Text);
            List<DevicePathConverter.DevicePath> dpList = DevicePathConverter.DevicePath.ConvertTextToDevicePath(txtDevicePath.Text);
            foreach (DevicePathConverter.DevicePath dp in dpList)
            {
                dataLength += dp.GetBytes().Length;
            }
            // Four extra bytes hold the end-of-entire-device-path node: type 0x7F, subtype 0xFF,
            // length 4 in little-endian order.
            byte[] filePathBytes = new byte[dataLength + 4];
            int ptr = 0;
            foreach (DevicePathConverter.DevicePath dp in dpList)
            {
                byte[] dpBytes = dp.GetBytes();
                Array.Copy(dpBytes, 0, filePathBytes, ptr, dpBytes.Length);
                ptr += dpBytes.Length;
            }
            filePathBytes[ptr] = 0x7F;
            filePathBytes[ptr+1] = 0xFF;
            filePathBytes[ptr+2] = 4;
            filePathBytes[ptr+3] = 0;

            byte[] optionData = ((Be.Windows.Forms.DynamicByteProvider)hexBoxOptionalData.ByteProvider).Bytes.ToArray();

            // Six header bytes plus the parts. For description "A" (2 bytes), one 12-byte node
            // plus the 4-byte end node (16) and no optional data, this gives 24, and the array is
            // 26 to hold the terminator.
            dataLength = 6 + descriptionBytes.Length + filePathBytes.Length + optionData.Length;
            byte[] attributeBytes;
            byte[] filePathLengthBytes;
            // BitConverter uses the machine's byte order, which is little-endian on x86 and x64.
            attributeBytes = BitConverter.GetBytes(Uefi.CommonMethod.ConvertHexToUInt32(txtAttributes.Text));
            filePathLengthBytes = BitConverter.GetBytes(filePathBytes.Length);
            byte[] newOptionData = new byte[dataLength + 2];
            ptr = 0;

            Array.Copy(attributeBytes, 0, newOptionData, ptr, attributeBytes.Length);
            ptr += 4;
            Array.Copy(filePathLengthBytes, 0, newOptionData, ptr, filePathLengthBytes.Length);
            // Only two bytes are reserved, so the low half of the length fills offsets 4 and 5.
            ptr += 2;
            Array.Copy(descriptionBytes, 0, newOptionData, ptr, descriptionBytes.Length);
            // The extra 2 skips the UTF-16 terminator, which the new array already holds as zeros.
            ptr += descriptionBytes.Length + 2;
            Array.Copy(filePathBytes, 0, newOptionData, ptr, filePathBytes.Length);
            ptr += filePathBytes.Length;
            Array.Copy(optionData, 0, newOptionData, ptr, optionData.Length);

            string currentBootOption = mBootOptionList[cbBootOption.SelectedIndex].Name;
            
            // Replaces the variable's data, then relabels the combo entry and the first boot order
            // row whose text starts with the option name.
            mBootOptionList[cbBootOption.SelectedIndex].Data = newOptionData;
            cbBootOption.Items[cbBootOption.SelectedIndex] = currentBootOption + "|" + txtDescription.Text;
            for (int i = 0; i < lvBootOrder.Items.Count; i++)
            {
                if (lvBootOrder.Items[i].Text.StartsWith(currentBootOption))
                {
                    lvBootOrder.Items[i].Text = lvBootOrder.Items[i].ToolTipText = currentBootOption + "|" + txtDescription.Text;
                    break;
                }
            }
        }

        void LvBootOrder_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The dragged ListViewItem itself is the payload that DragDrop reads back.
            DoDragDrop(e.Item, DragDropEffects.Move);
        }
        void LvBootOrder_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        void LvBootOrder_DragOver(object sender, DragEventArgs e)
        {
            // Screen coordinates are converted to list coordinates; NearestIndex gives -1 when no
            // item is near, which hides the mark.
            Point point = lvBootOrder.PointToClient(new Point(e.X, e.Y));
            int index = lvBootOrder.InsertionMark.NearestIndex(point);
            if (index > -1)
            {
                Rectangle itemBounds = lvBootOrder.GetItemRect(index);
                // A pointer below the item's bottom edge places the mark after that item.
                if (point.Y > itemBounds.Bottom)
                {
                    lvBootOrder.InsertionMark.AppearsAfterItem = true;
                }
                else
                {
                    lvBootOrder.InsertionMark.AppearsAfterItem = false;
                }
            }
            lvBootOrder.InsertionMark.Index = index;
        }

        void LvBootOrder_DragLeave(object sender, EventArgs e)
        {
            lvBootOrder.InsertionMark.Index = -1;
        }

        void LvBootOrder_DragDrop(object sender, DragEventArgs e)
        {
            int index = lvBootOrder.InsertionMark.Index;
            // A mark index of -1 means there is no drop target.
            if (index == -1) { return; }
            if (lvBootOrder.InsertionMark.AppearsAfterItem)
            {
                index++;
            }
            ListViewItem item = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
            int originalIndex = lvBootOrder.Items.IndexOf(item);
            // The clone is inserted before the original is removed. If the original sat above the
            // target, removing it shifts the clone up one place. Example: dropping row 0 after row
            // 2 inserts at 3, and after the removal the clone is at 2.
            lvBootOrder.Items.Insert(index, (ListViewItem)item.Clone());
            lvBootOrder.Items.Remove(item);
            if (index > originalIndex)
            {
                index--;
            }
            lvBootOrder.Items[index].Selected = true;
        }

        /// <summary>
        /// Selecting a row selects the matching combo entry, which reloads the fields; Update is
        /// then disabled because that reload looks like an edit.
        /// </summary>
        void LvBootOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvBootOrder.SelectedItems.Count == 0) return;
            for (int i = 0; i < mBootOptionList.Count; i++)
            {
                if (lvBootOrder.SelectedItems[0].Text.StartsWith(mBootOptionList[i].Name))
                {
                    cbBootOption.SelectedIndex = i;
                    break;
                }
            }
            btnUpdate.Enabled = false;
        }

        /// <summary>
        /// Decodes the selected variable into the fields and gives the hex box a new provider whose
        /// Changed event enables Update.
        /// </summary>
        void CbBootOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            byte[] optionData = mBootOptionList[cbBootOption.SelectedIndex].Data;
            byte[] filePathList = GetFilePathList(optionData);
            List<DevicePathConverter.DevicePath> dpList = DevicePathConverter.DevicePath.ByteArrayToDevicePath(filePathList);
            txtAttributes.Text = GetAttributes(optionData).ToString("X8");
            txtFilePathListLength.Text = GetFilePathListLength(optionData).ToString("X4");
            txtDescription.Text = GetDescription(optionData);
            txtDevicePath.Text = DevicePathConverter.DevicePath.ConvertDevicePathToText(dpList);
            Be.Windows.Forms.DynamicByteProvider provider = new Be.Windows.Forms.DynamicByteProvider(GetOptionalData(optionData));
            provider.Changed += new EventHandler(DynamicByteProvider_Changed);
            hexBoxOptionalData.ByteProvider = provider;
        }

        uint GetAttributes(byte[] loadOption)
        {
            // Bytes 0 to 3, little-endian: 01 00 00 00 gives 0x00000001.
            return ((uint)loadOption[3] << 24) + ((uint)loadOption[2] << 16) + ((uint)loadOption[1] << 8) + loadOption[0];
        }

        ushort GetFilePathListLength(byte[] loadOption)
        {
            // Bytes 4 and 5, little-endian.
            return (ushort)((loadOption[5] << 8) + loadOption[4]);
        }

        string GetDescription(byte[] loadOption)
        {
            return Uefi.CommonMethod.UnicodeGetString(loadOption, 6);
        }
        /// <summary>
        /// Steps through two-byte units from offset 6 until a zero pair (the description
        /// terminator), then copies FilePathListLength bytes after it. Example: description "A" is
        /// 41 00 at offsets 6 and 7 and 00 00 at 8 and 9, so i is 2 and the list starts at 10. With
        /// no terminator the start stays at 6.
        /// </summary>
        byte[] GetFilePathList(byte[] loadOption)
        {
            int filePathListLength = GetFilePathListLength(loadOption);
            int filePathListPrt = 6;
            byte[] filePathList = new byte[filePathListLength];
            for (int i = 0; i < loadOption.Length - filePathListPrt; i += 2)
            {
                if ((loadOption[filePathListPrt+i] == 0) && (loadOption[filePathListPrt+i+1] == 0))
                {
                    filePathListPrt += i + 2;
                    break;
                }
            }
            for (int i = 0; i < filePathListLength; i++)
            {
                filePathList[i] = loadOption[filePathListPrt + i];
            }
            return filePathList;
        }
        /// <summary>
        /// Finds the same start, then returns every byte after the file path list: the length is
        /// the total minus the start and minus FilePathListLength.
        /// </summary>
        byte[] GetOptionalData(byte[] loadOption)
        {
            int filePathListLength = GetFilePathListLength(loadOption);
            int filePathListPrt = 6;
            for (int i = 0; i < loadOption.Length - filePathListPrt; i += 2)
            {
                if ((loadOption[filePathListPrt + i] == 0) && (loadOption[filePathListPrt + i + 1] == 0))
                {
                    filePathListPrt += i + 2;
                    break;
                }
            }
            byte[] optionalData = new byte[loadOption.Length - (filePathListPrt + filePathListLength)];
            for (int i = 0; i < optionalData.Length; i++)
            {
                optionalData[i] = loadOption[filePathListPrt + filePathListLength + i];
            }
            return optionalData;
        }

        /// <summary>
        /// The boot number is parsed from the name after its first four characters and appended at
        /// the end, whether or not it is already listed.
        /// </summary>
        private void btnAddBootOption_Click(object sender, EventArgs e)
        {
            if (cbBootOption.SelectedIndex == -1) return;
            Uefi.EfiVariable var = mBootOptionList[cbBootOption.SelectedIndex];
            ushort value = Uefi.CommonMethod.ConvertHexToUInt16(var.Name.Remove(0, 4));
            ListViewItem item = lvBootOrder.Items.Add("Boot" + value.ToString("X4") + "|" + GetDescription(var.Data));
            item.Tag = value;
            item.ToolTipText = item.Text;
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected.
        /// </summary>
        private void btnDeleteBootOption_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvBootOrder.SelectedItems)
            {
                lvBootOrder.Items.Remove(item);
            }
        }

        /// <summary>
        /// Writes each row's Tag as two little-endian bytes: 0x0102 becomes 02 01. Rows are saved
        /// in display order.
        /// </summary>
        private void btnSaveBootOrder_Click(object sender, EventArgs e)
        {
            if (mBootOrderVariable == null) return;
            // Save BootOrder variable
            byte[] varData = new byte[lvBootOrder.Items.Count * 2];
            mBootOrder = new ushort[lvBootOrder.Items.Count];
            for (int i = 0; i < lvBootOrder.Items.Count; i++)
            {
                mBootOrder[i] = (ushort)lvBootOrder.Items[i].Tag;
                varData[i * 2] = (byte)(ushort)lvBootOrder.Items[i].Tag;
                varData[i * 2 + 1] = (byte)((ushort)lvBootOrder.Items[i].Tag >> 8);
            }
            
            mBootOrderVariable.Data = varData;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds toolTip1.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Only Add, Delete and Save are wired here; the constructor attaches the
        /// other handlers. The file path list length box is read-only because Update computes the
        /// length from the device path.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.cbBootOption = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDevicePath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAttributes = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtFilePathListLength = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.hexBoxOptionalData = new Be.Windows.Forms.HexBox();
            this.label6 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lvBootOrder = new System.Windows.Forms.ListView();
            this.btnSaveBootOrder = new System.Windows.Forms.Button();
            this.btnDeleteBootOption = new System.Windows.Forms.Button();
            this.btnAddBootOption = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbBootOption
            // 
            this.cbBootOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBootOption.Font = new System.Drawing.Font("Consolas", 9F);
            this.cbBootOption.FormattingEnabled = true;
            this.cbBootOption.Location = new System.Drawing.Point(219, 31);
            this.cbBootOption.Name = "cbBootOption";
            this.cbBootOption.Size = new System.Drawing.Size(583, 22);
            this.cbBootOption.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(216, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 13);
            this.label2.TabIndex = 20;
            this.label2.Text = "Boot Options";
            // 
            // txtDevicePath
            // 
            this.txtDevicePath.Location = new System.Drawing.Point(9, 149);
            this.txtDevicePath.Name = "txtDevicePath";
            this.txtDevicePath.Size = new System.Drawing.Size(568, 20);
            this.txtDevicePath.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 133);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "FilePathList";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "Description";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(9, 110);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(568, 20);
            this.txtDescription.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 13);
            this.label4.TabIndex = 21;
            this.label4.Text = "Attributes";
            // 
            // txtAttributes
            // 
            this.txtAttributes.Location = new System.Drawing.Point(9, 32);
            this.txtAttributes.MaxLength = 8;
            this.txtAttributes.Name = "txtAttributes";
            this.txtAttributes.Size = new System.Drawing.Size(568, 20);
            this.txtAttributes.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(94, 13);
            this.label5.TabIndex = 22;
            this.label5.Text = "FilePathListLength";
            // 
            // txtFilePathListLength
            // 
            this.txtFilePathListLength.Enabled = false;
            this.txtFilePathListLength.Location = new System.Drawing.Point(9, 71);
            this.txtFilePathListLength.Name = "txtFilePathListLength";
            this.txtFilePathListLength.ReadOnly = true;
            this.txtFilePathListLength.Size = new System.Drawing.Size(568, 20);
            this.txtFilePathListLength.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnUpdate);
            this.groupBox1.Controls.Add(this.hexBoxOptionalData);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtDevicePath);
            this.groupBox1.Controls.Add(this.txtFilePathListLength);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtDescription);
            this.groupBox1.Controls.Add(this.txtAttributes);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(219, 59);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(583, 392);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Load Option";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(502, 363);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 27;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            // 
            // hexBoxOptionalData
            // 
            this.hexBoxOptionalData.ColumnInfoVisible = true;
            this.hexBoxOptionalData.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hexBoxOptionalData.LineInfoVisible = true;
            this.hexBoxOptionalData.Location = new System.Drawing.Point(9, 188);
            this.hexBoxOptionalData.Name = "hexBoxOptionalData";
            this.hexBoxOptionalData.ShadowSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(60)))), ((int)(((byte)(188)))), ((int)(((byte)(255)))));
            this.hexBoxOptionalData.Size = new System.Drawing.Size(568, 169);
            this.hexBoxOptionalData.StringViewVisible = true;
            this.hexBoxOptionalData.TabIndex = 26;
            this.hexBoxOptionalData.UseFixedBytesPerLine = true;
            this.hexBoxOptionalData.VScrollBarVisible = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 172);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 13);
            this.label6.TabIndex = 25;
            this.label6.Text = "OptionalData";
            // 
            // lvBootOrder
            // 
            this.lvBootOrder.AllowDrop = true;
            this.lvBootOrder.Font = new System.Drawing.Font("Consolas", 9F);
            this.lvBootOrder.HideSelection = false;
            this.lvBootOrder.Location = new System.Drawing.Point(12, 31);
            this.lvBootOrder.MultiSelect = false;
            this.lvBootOrder.Name = "lvBootOrder";
            this.lvBootOrder.ShowItemToolTips = true;
            this.lvBootOrder.Size = new System.Drawing.Size(198, 385);
            this.lvBootOrder.TabIndex = 0;
            this.lvBootOrder.UseCompatibleStateImageBehavior = false;
            this.lvBootOrder.View = System.Windows.Forms.View.List;
            // 
            // btnSaveBootOrder
            // 
            this.btnSaveBootOrder.Location = new System.Drawing.Point(150, 422);
            this.btnSaveBootOrder.Name = "btnSaveBootOrder";
            this.btnSaveBootOrder.Size = new System.Drawing.Size(60, 23);
            this.btnSaveBootOrder.TabIndex = 28;
            this.btnSaveBootOrder.Text = "Save";
            this.btnSaveBootOrder.UseVisualStyleBackColor = true;
            this.btnSaveBootOrder.Click += new System.EventHandler(this.btnSaveBootOrder_Click);
            // 
            // btnDeleteBootOption
            // 
            this.btnDeleteBootOption.Location = new System.Drawing.Point(81, 422);
            this.btnDeleteBootOption.Name = "btnDeleteBootOption";
            this.btnDeleteBootOption.Size = new System.Drawing.Size(60, 23);
            this.btnDeleteBootOption.TabIndex = 29;
            this.btnDeleteBootOption.Text = "Delete";
            this.btnDeleteBootOption.UseVisualStyleBackColor = true;
            this.btnDeleteBootOption.Click += new System.EventHandler(this.btnDeleteBootOption_Click);
            // 
            // btnAddBootOption
            // 
            this.btnAddBootOption.Location = new System.Drawing.Point(12, 422);
            this.btnAddBootOption.Name = "btnAddBootOption";
            this.btnAddBootOption.Size = new System.Drawing.Size(60, 23);
            this.btnAddBootOption.TabIndex = 30;
            this.btnAddBootOption.Text = "Add";
            this.btnAddBootOption.UseVisualStyleBackColor = true;
            this.btnAddBootOption.Click += new System.EventHandler(this.btnAddBootOption_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 13);
            this.label7.TabIndex = 31;
            this.label7.Text = "Boot Order";
            // 
            // BootOptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(814, 460);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnAddBootOption);
            this.Controls.Add(this.btnDeleteBootOption);
            this.Controls.Add(this.btnSaveBootOrder);
            this.Controls.Add(this.lvBootOrder);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbBootOption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BootOptionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Boot Option";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
