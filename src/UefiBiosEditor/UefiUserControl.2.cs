/*
 * Drives the editing screens of a firmware image editor: the NV storage variable list, the Dell
 * variable store list and the VFR/HII browser. Each list view row keeps its model object in
 * ListViewItem.Tag, and the list edits change both the rows and the backing list
 * (CurrentNvStorage.VariableList or CurrentDellVariable.PositionList), so a row's number column is
 * its object's 1-based index in that list. Selecting a row puts the object's bytes into a hex box
 * through a new DynamicByteProvider and copies its bit fields into check boxes or radio buttons.
 * The matching Update button then reads those controls back into the same object, so it only works
 * after a selection. The drag-over helpers are shared by both list views, while each list view has
 * its own drop handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Be.Windows.Forms;
using Uefi;
using System.Globalization;

namespace UefiBiosEditor
{
    public partial class UefiUserControl : UserControl
    {
        #region Variable
        /// <summary>
        /// Fills the editor from the focused row: the hex box, the attribute check boxes, the EDK
        /// state or NVRAM flag boxes chosen by the variable's exact runtime type, and the name and
        /// GUID boxes. It returns early when no storage is loaded or nothing is focused, and only
        /// then enables the Update button.
        /// </summary>
        private void lvVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null || lvVariable.FocusedItem == null)
            {
                return;
            }

            // Cancel event when item is index marked as -1
            if (lvVariable.FocusedItem.Index == -1)
                return;

            // Get Variable
            EfiVariable variable = (EfiVariable)lvVariable.FocusedItem.Tag;

            // Update HexBox
            DynamicByteProvider dbp = new DynamicByteProvider(variable.Data);
            // The Changed event goes to the selection-status handler, so the offset and bit labels
            // refresh while bytes are edited. btnVariableUpdate_Click later reads the edited bytes
            // back from this same provider.
            dbp.Changed += new EventHandler(hexBoxVariable_SelectionStartChanged);
            hexBoxVariable.ByteProvider = dbp;

            // Update common Attribute CheckBoxes
            for (int i = 0; i < 7; i++)
            {
                // Controls.Find searches child controls recursively by name, and a bit with no
                // matching check box is skipped. For example, Attributes 0x07 checks cbAttrBit_0,
                // cbAttrBit_1 and cbAttrBit_2 and clears the rest.
                Control[] result = Controls.Find("cbAttrBit_" + i.ToString(), true);
                if (result.Length != 0)
                {
                    CheckBox cb = (CheckBox)result[0];
                    cb.Checked = (variable.Attributes & (uint)(1 << i)) != 0;
                }
            }

            // Update ED2 CheckBoxes
            if (variable.GetType() == typeof(EdkVariable))
            {
                EdkVariable ed = (EdkVariable)variable;
                // A state box is checked when State has no bits set outside its mask, meaning that
                // step has cleared its bits. State 0x3F checks HeaderValid and Added (0x3F & ~0x3F
                // = 0), but not the two transition boxes (0x3F & 0x01 and 0x3F & 0x02 are
                // non-zero). State 0x3C checks all four boxes. These masks match the AND masks
                // that btnVariableUpdate_Click applies.
                cbStateHeaderValid.Checked = (ed.State & ~0x7F) == 0;
                cbStateAdded.Checked = (ed.State & ~0x3F) == 0;
                cbStateInDeletedTransition.Checked = (ed.State & ~0xFE) == 0;
                cbStateDeleted.Checked = (ed.State & ~0xFD) == 0;
            }
            // Update NVRAM CheckBoxes
            else if (variable.GetType() == typeof(NvramVariable))
            {
                NvramVariable nv = (NvramVariable)variable;
                // Each box shows one flag bit (0x80, 0x02, 0x04, 0x08, 0x10). Flag bits 0x01, 0x20
                // and 0x40 have no box here; btnVariableUpdate_Click builds them from attribute
                // boxes 2, 3 and 4.
                cbFlagsValid.Checked = (nv.Flags & (byte)0x80) > 0;
                cbFlagsAsciiName.Checked = (nv.Flags & (byte)0x02) > 0;
                cbFlagsGuid.Checked = (nv.Flags & (byte)0x04) > 0;
                cbFlagsDataOnly.Checked = (nv.Flags & (byte)0x08) > 0;
                cbFlagsExtHeader.Checked = (nv.Flags & (byte)0x10) > 0;
            }
            // Update Variable TextBoxes
            txtVariableName.Text = variable.Name;
            // The GUID is shown upper-cased in the default hyphenated format, which Guid.TryParse
            // in btnVariableUpdate_Click accepts back.
            txtVariableGuid.Text = variable.VendorGuid.ToString().ToUpper();

            // Update controls
            btnVariableUpdate.Enabled = true;
        }

        // Helper method for Drag'n'Drop of Variable
        private void ListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ((ListView)sender).DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Accepts whatever effect the drag source offers; ListView_ItemDrag starts the drag with
        /// Move.
        /// </summary>
        private void ListView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Moves the insertion mark to the item nearest the pointer, after converting the screen
        /// coordinates in DragEventArgs to client coordinates. The mark is drawn after that item
        /// when the pointer is below the item's bottom edge. NearestIndex gives -1 when no item is
        /// near, which hides the mark, and the drop handlers treat -1 as "no target".
        /// </summary>
        private void ListView_DragOver(object sender, DragEventArgs e)
        {
            ListView lv = (ListView)sender;
            Point point = lv.PointToClient(new Point(e.X, e.Y));

            int index = lv.InsertionMark.NearestIndex(point);

            if (index > -1)
            {
                Rectangle itemBounds = lv.GetItemRect(index);

                if (point.Y > itemBounds.Bottom)
                {
                    lv.InsertionMark.AppearsAfterItem = true;
                }
                else
                {
                    lv.InsertionMark.AppearsAfterItem = false;
                }
            }
            lv.InsertionMark.Index = index;
        }

        /// <summary>
        /// Hides the mark, so a drop that happens after the pointer left the control finds index -1
        /// and does nothing.
        /// </summary>
        private void ListView_DragLeave(object sender, EventArgs e)
        {
            ((ListView)sender).InsertionMark.Index = -1;
        }

        /// <summary>
        /// Moves the dragged row to the insertion mark in both the list view and VariableList.
        /// Example with rows A,B,C,D: dragging A to just after C gives mark 2 and AppearsAfterItem,
        /// so the target is 3 and nextVariable is D. The view removes A and inserts it at 3-1=2,
        /// giving B,C,A,D. VariableList removes A and inserts it before D, also B,C,A,D. The target
        /// drops to 2, which selects A.
        /// </summary>
        private void lvVariable_DragDrop(object sender, DragEventArgs e)
        {
            int targetindex = lvVariable.InsertionMark.Index;

            // If the insertion mark is not visible, exit the method.    
            if (targetindex == -1)
            {
                return;
            }

            // If the insertion mark is to the right of the item with the nearest index,
            // increment the target index.
            if (lvVariable.InsertionMark.AppearsAfterItem)
            {
                targetindex++;
            }

            // Get drag&drop source
            ListViewItem source = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
            // Taken before any removal, so the comparison and the down-move adjustment below use
            // the original positions.
            int sourceindex = lvVariable.Items.IndexOf(source);

            // Dropped just before itself, the item stays where it is.
            if (targetindex == sourceindex)
            {
                return;
            }

            // Create Objects
            EfiVariable sourceVariable = (EfiVariable)source.Tag;
            // The object that will follow the moved one, captured before the rows shift. The
            // backing list insert is anchored to this object, not to a view position, so it lands
            // in the right place even if the view is sorted differently from VariableList. It
            // stays null when dropping past the last row.
            EfiVariable nextVariable = null;

            // Get next variable item
            if (targetindex < lvVariable.Items.Count)
            {
                nextVariable = (EfiVariable)lvVariable.Items[targetindex].Tag;
            }

            // Move
            lvVariable.Items.Remove(source);
            // When moving down, removing the source first shifts the target left by one.
            lvVariable.Items.Insert(targetindex > sourceindex ? targetindex - 1 : targetindex, source);

            // Update Variable to move
            CurrentNvStorage.VariableList.Remove(sourceVariable);

            // Because we removed item before, we need to update index once
            if (targetindex > sourceindex)
            {
                // targetindex now equals the moved row's view position and is used to select it at
                // the end.
                targetindex--;
            }

            // Update order of variables in collection
            if (nextVariable != null)
            {
                CurrentNvStorage.VariableList.Insert(CurrentNvStorage.VariableList.IndexOf(nextVariable), sourceVariable);
            }
            else
            {
                CurrentNvStorage.VariableList.Add(sourceVariable);
            }

            // Update all indexes
            for (int i = 0; i < lvVariable.Items.Count; i++)
            {
                ListViewItem lvi = lvVariable.Items[i];
                // Each row gets its object's new 1-based position in VariableList, so the number
                // column follows the reordered collection.
                lvi.Text = (CurrentNvStorage.VariableList.IndexOf((EfiVariable)lvi.Tag) + 1).ToString();
            }

            // Mono sorts again on Insert, by the old numbers, so the rows take their new places
            // only when sorted after the renumbering.
            lvVariable.Sort();

            // Select moved varialbe
            lvVariable.Items[targetindex].Selected = true;
        }

        /// <summary>
        /// Delete removes the focused variable from VariableList first, so IndexOf on the remaining
        /// rows already returns the shifted positions. Only rows after the focused one are
        /// renumbered: deleting row 2 of 5 makes rows 3, 4 and 5 read 2, 3 and 4. The row itself is
        /// removed last, and the Update button is disabled because no variable is loaded any more.
        /// </summary>
        private void lvVariable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && lvVariable.FocusedItem != null)
            {
                // Remove Variable from collection
                CurrentNvStorage.VariableList.Remove((EfiVariable)lvVariable.FocusedItem.Tag);

                // Update list
                for (int i = lvVariable.FocusedItem.Index + 1; i < lvVariable.Items.Count; i++)
                {
                    ListViewItem lvi = lvVariable.Items[i];
                    lvi.Text = (CurrentNvStorage.VariableList.IndexOf((EfiVariable)lvi.Tag) + 1).ToString();
                }

                // Update controls
                btnVariableUpdate.Enabled = false;
                lvVariable.Items[lvVariable.FocusedItem.Index].Remove();
            }
        }

        /// <summary>
        /// Clicking the sorted column flips its direction, with None counted as Ascending, so the
        /// first repeat click gives Descending. Clicking any other column starts an ascending sort
        /// on it.
        /// </summary>
        private void lvVariable_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvVariableColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvVariableColumnSorter.Order == SortOrder.Ascending || lvVariableColumnSorter.Order == SortOrder.None)
                {
                    lvVariableColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvVariableColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvVariableColumnSorter.SortColumn = e.Column;
                lvVariableColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            lvVariable.Sort();
        }

        /// <summary>
        /// Appends a placeholder variable named "New" with a fresh random GUID and one data byte.
        /// Its number is its 1-based index after Add, which is the collection's new count.
        /// </summary>
        private void tsmiLvVariableAdd_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null && lvVariable.FocusedItem == null)
            {
                return;
            }

            // Create ListViewItem and Uefi.EfiVariable
            ListViewItem lvi = null;

            // SystemNvData storage gets an EdkVariable of that volume's VariableType, which needs
            // the cast to SystemNvDataFv. Any other storage type gets an NvramVariable.
            if (CurrentNvStorage.Type == NvStorageType.SystemNvData)
            {
                // Create EfiVariable
                EdkVariable ev = new EdkVariable(((SystemNvDataFv)CurrentNvStorage).VariableType, "New", Guid.NewGuid(), new byte[1]);

                // Insert new EfiVariable in List
                CurrentNvStorage.VariableList.Add(ev);

                // Create ListViewItem
                lvi = new ListViewItem((CurrentNvStorage.VariableList.IndexOf(ev) + 1).ToString());
                // The columns are number, state (or flags) as two hex digits, name, GUID,
                // attributes as eight hex digits and data size in hex. btnVariableUpdate_Click
                // rewrites subitems 1 to 5 in this same order.
                lvi.SubItems.Add(ev.State.ToString("X2"));
                lvi.SubItems.Add(ev.Name);
                lvi.SubItems.Add(ev.VendorGuid.ToString().ToUpper());
                lvi.SubItems.Add(ev.Attributes.ToString("X8"));
                lvi.SubItems.Add(ev.DataSize.ToString("X"));
                lvi.Tag = ev;
            }
            else // NVRAM 
            {
                // The NVRAM branch fills the same columns, with Flags in the column where EDK rows
                // show State.
                NvramVariable nv = new NvramVariable("New", Guid.NewGuid(), new byte[1]);
                CurrentNvStorage.VariableList.Add(nv);

                lvi = new ListViewItem((CurrentNvStorage.VariableList.IndexOf(nv) + 1).ToString());
                lvi.SubItems.Add(nv.Flags.ToString("X2"));
                lvi.SubItems.Add(nv.Name);
                lvi.SubItems.Add(nv.VendorGuid.ToString().ToUpper());
                lvi.SubItems.Add(nv.Attributes.ToString("X8"));
                lvi.SubItems.Add(nv.DataSize.ToString("X"));
                lvi.Tag = nv;
            }

            // Add item to list view
            lvVariable.Items.Add(lvi);

            // Refresh ListView
            RefreshNvStorage(CurrentNvStorage);
        }

        /// <summary>
        /// Does the same removal and renumbering as the Delete key in lvVariable_KeyDown, then
        /// calls RefreshNvStorage on the current storage.
        /// </summary>
        private void tsmiLvVariableDelete_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null || lvVariable.FocusedItem == null)
            {
                return;
            }

            // Remove Variable from collection
            CurrentNvStorage.VariableList.Remove((EfiVariable)lvVariable.FocusedItem.Tag);

            // Update list
            for (int i = lvVariable.FocusedItem.Index + 1; i < lvVariable.Items.Count; i++)
            {
                ListViewItem lvi = lvVariable.Items[i];
                lvi.Text = (CurrentNvStorage.VariableList.IndexOf((EfiVariable)lvi.Tag) + 1).ToString();
            }

            // Update controls
            btnVariableUpdate.Enabled = false;
            lvVariable.Items[lvVariable.FocusedItem.Index].Remove();

            // Refresh ListView
            RefreshNvStorage(CurrentNvStorage);
        }

        /// <summary>
        /// Reads a whole file, parses it at offset 0 as one variable of the storage's kind and
        /// appends it. A null parse result leaves the storage untouched.
        /// </summary>
        private void tsmiLvVariableImport_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null)
            {
                return;
            }

            // Show OpenFile Dialog
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Get Variable Bytes
                BinaryReader br = new BinaryReader(openFileDialog1.OpenFile());
                // ReadBytes with the stream length loads the entire file at once. The length is
                // cast to int.
                byte[] data = br.ReadBytes((int)br.BaseStream.Length);
                br.Close();

                // Create EfiVariable
                EfiVariable variable = CurrentNvStorage.Type == NvStorageType.SystemNvData
                    ? (EfiVariable)EdkVariable.ParseVariable(((SystemNvDataFv)CurrentNvStorage).VariableType, data, 0)
                    : NvramVariable.ParseVariable(data, 0, data.Length, 0);

                // Insert new EfiVariable in List
                if (variable != null)
                {
                    CurrentNvStorage.VariableList.Add(variable);
                    // LoadVariable and RefreshNvStorage run only after the Add, so they see the
                    // new variable.
                    LoadVariable();

                    // Refresh ListView
                    RefreshNvStorage(CurrentNvStorage);
                }
            }
        }

        /// <summary>
        /// Writes the focused variable's serialized form from ToBytes(). Import and Replace parse
        /// that kind of buffer back from offset 0.
        /// </summary>
        private void tsmiLvVariableExport_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null || lvVariable.FocusedItem == null)
            {
                return;
            }

            // Get Variable
            EfiVariable variable = (EfiVariable)lvVariable.FocusedItem.Tag;

            // The variable name, as stored, is the suggested file name; ExportData trims trailing
            // NULs from it first.
            saveFileDialog1.FileName = variable.Name;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                BinaryWriter bw = new BinaryWriter(saveFileDialog1.OpenFile());
                bw.Write(variable.ToBytes());
                bw.Flush();
                bw.Close();
            }
        }

        /// <summary>
        /// Parses a file into a new variable of the storage's kind and puts it in the focused
        /// variable's place. A null parse result changes nothing.
        /// </summary>
        private void tsmiLvVariableReplace_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null || lvVariable.FocusedItem == null)
            {
                return;
            }

            // Show OpenFile Dialog
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Get Variable Bytes
                BinaryReader br = new BinaryReader(openFileDialog1.OpenFile());
                byte[] data = br.ReadBytes((int)br.BaseStream.Length);
                br.Close();

                EfiVariable ev = null;

                // The parser is chosen by storage type, the same way as in Import.
                if (CurrentNvStorage.Type == NvStorageType.SystemNvData)
                {
                    // Create EfiVariable
                    ev = EdkVariable.ParseVariable(((SystemNvDataFv)CurrentNvStorage).VariableType, data, 0);
                }
                else
                {
                    // Create EfiVariable
                    ev = NvramVariable.ParseVariable(data, 0, data.Length, 0);
                }

                // Replace old EfiVariable with new EfiVariable in List
                if (ev != null)
                {
                    // Update Lists
                    EfiVariable oldEv = (EfiVariable)lvVariable.FocusedItem.Tag;
                    // The new variable goes into the old one's slot, found by identity, so the
                    // collection order and the row number stay the same. The row's Tag is
                    // repointed at the new object so later edits reach it.
                    CurrentNvStorage.VariableList[CurrentNvStorage.VariableList.IndexOf(oldEv)] = ev;
                    lvVariable.FocusedItem.Tag = ev;
                    LoadVariable();

                    // Refresh ListView
                    RefreshNvStorage(CurrentNvStorage);
                }
            }
        }

        /// <summary>
        /// Exports only the Data payload, not the header fields.
        /// </summary>
        private void tsmiLvVariableExportData_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null || lvVariable.FocusedItem == null)
            {
                return;
            }

            // Get Variable
            EfiVariable variable = (EfiVariable)lvVariable.FocusedItem.Tag;

            // Trailing NUL characters are trimmed from the name before "_Data" is appended to form
            // the suggested file name.
            saveFileDialog1.FileName = variable.Name.TrimEnd('\0') + "_Data";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                BinaryWriter bw = new BinaryWriter(saveFileDialog1.OpenFile());
                bw.Write(variable.Data);
                bw.Flush();
                bw.Close();
            }
        }

        /// <summary>
        /// Replaces the focused variable's Data with a file's full contents and reloads the hex box
        /// from it. Only the object and the hex box change; the row's columns are rewritten when
        /// btnVariableUpdate_Click runs.
        /// </summary>
        private void tsmiLvVariableReplaceData_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null || lvVariable.FocusedItem == null)
            {
                return;
            }

            // Show OpenFile Dialog
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Get Variable Data Bytes
                BinaryReader br = new BinaryReader(openFileDialog1.OpenFile());
                byte[] data = br.ReadBytes((int)br.BaseStream.Length);
                br.Close();

                // Get Variable
                EfiVariable ev = (EfiVariable)lvVariable.FocusedItem.Tag;

                // Replace old EfiVariable Data with new EfiVariable Data in List
                ev.Data = data;

                // Update HexBox
                DynamicByteProvider dbp = new DynamicByteProvider(ev.Data);
                // A new provider is hooked up just as on selection, so the status labels keep
                // following edits.
                dbp.Changed += new EventHandler(hexBoxVariable_SelectionStartChanged);
                hexBoxVariable.ByteProvider = dbp;
            }
        }

        /// <summary>
        /// Writes the editor back into the focused variable in this order: hex bytes, name, GUID,
        /// attributes, then EDK state or NVRAM flags. It then rewrites the row's columns and calls
        /// RefreshNvStorage.
        /// </summary>
        private void btnVariableUpdate_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null || lvVariable.FocusedItem == null)
            {
                return;
            }

            // Get Variable
            EfiVariable variable = (EfiVariable)lvVariable.FocusedItem.Tag;

            // Update Data Bytes
            DynamicByteProvider dbp = (DynamicByteProvider)hexBoxVariable.ByteProvider;
            // Takes a snapshot of the hex box contents as a plain array.
            variable.Data = dbp.Bytes.ToArray();

            // Update Name
            variable.Name = txtVariableName.Text;

            // Update GUID
            Guid guid;
            // If the GUID text does not parse, the old GUID is kept and the box is reset to show
            // it.
            if (Guid.TryParse(txtVariableGuid.Text, out guid))
            {
                variable.VendorGuid = guid;
            }
            else
            {
                txtVariableGuid.Text = variable.VendorGuid.ToString().ToUpper();
            }

            // Update Attribute
            uint attr = 0;
            // Attributes are rebuilt from zero using boxes 0 to 6, so bits above 6 of the old
            // value are cleared. Boxes 0, 1 and 2 checked give 0x07.
            for (int i = 0; i < 7; i++)
            {
                Control[] result = Controls.Find("cbAttrBit_" + i.ToString(), true);
                if (result.Length != 0)
                {
                    CheckBox cb = (CheckBox)result[0];
                    if (cb.Checked)
                    {
                        attr += (uint)(1 << i);
                    }
                }
            }
            variable.Attributes = attr;

            // Update ED2 State
            byte state = 0xFF;
            // The EDK state starts at 0xFF and each checked box clears bits. The ANDs add up:
            // HeaderValid and Added give 0xFF&0x7F&0x3F = 0x3F, and all four give 0x3C. These are
            // the values the selection handler reads back.
            if (variable.GetType() == typeof(EdkVariable))
            {
                if (cbStateHeaderValid.Checked)
                {
                    state &= 0x7F;
                }
                if (cbStateAdded.Checked)
                {
                    state &= 0x3F;
                }
                if (cbStateInDeletedTransition.Checked)
                {
                    state &= 0xFE;
                }
                if (cbStateDeleted.Checked)
                {
                    state &= 0xFD;
                }
                ((EdkVariable)variable).State = state;
            }
            // Update NVRAM Flags
            else if (variable.GetType() == typeof(NvramVariable))
            {
                // NVRAM flags are built from zero by ORing in bits. Besides the flag boxes,
                // attribute boxes 2, 3 and 4 set flag bits 0x01, 0x20 and 0x40. Valid, AsciiName
                // and attribute box 2 give 0x83.
                state = 0x0;
                // The name is captured before Flags is assigned so it can be applied again
                // afterwards.
                var name = variable.Name;
                if (cbFlagsValid.Checked)
                {
                    state |= 0x80;
                }
                if (cbFlagsAsciiName.Checked)
                {
                    state |= 0x02;
                }
                if (cbFlagsGuid.Checked)
                {
                    state |= 0x04;
                }
                if (cbFlagsDataOnly.Checked)
                {
                    state |= 0x08;
                }
                if (cbFlagsExtHeader.Checked)
                {
                    state |= 0x10;
                }
                if (cbAttrBit_2.Checked)
                {
                    state |= 0x01;
                }
                if (cbAttrBit_3.Checked)
                {
                    state |= 0x20;
                }
                if (cbAttrBit_4.Checked)
                {
                    state |= 0x40;
                }
                ((NvramVariable)variable).Flags = state;
                // The name is written back after the Flags assignment, so the text box name is the
                // last one applied.
                variable.Name = name;
            }

            // Update ListView
            ListViewItem lvi = lvVariable.FocusedItem;
            // Shows the computed state or flags. For a variable that is neither EdkVariable nor
            // NvramVariable, state keeps its starting value and the column shows FF.
            lvi.SubItems[1].Text = state.ToString("X2");
            lvi.SubItems[2].Text = variable.Name;
            lvi.SubItems[3].Text = variable.VendorGuid.ToString().ToUpper();
            lvi.SubItems[4].Text = variable.Attributes.ToString("X8");
            lvi.SubItems[5].Text = variable.DataSize.ToString("X");

            // Refresh ListView
            RefreshNvStorage(CurrentNvStorage);
        }

        /// <summary>
        /// Shows the cursor offset in decimal and the byte under it in binary, most significant bit
        /// first. When the cursor sits at Length, after the last byte, there is no byte to read and
        /// the labels are left as they are. The handler is also used as the provider's Changed
        /// handler and ignores its sender.
        /// </summary>
        private void hexBoxVariable_SelectionStartChanged(object sender, EventArgs e)
        {
            // Update Status Label
            if (hexBoxVariable.SelectionStart < hexBoxVariable.ByteProvider.Length)
            {
                byte data = hexBoxVariable.ByteProvider.ReadByte(hexBoxVariable.SelectionStart);

                string bit = "";
                // Each bit from 0 upward is prepended, so bit 7 ends up leftmost: 0x05 becomes
                // "00000101".
                for (int i = 0; i < 8; i++)
                {
                    if ((data & (1 << i)) > 0)
                    {
                        bit = "1" + bit;
                    }
                    else
                    {
                        bit = "0" + bit;
                    }
                }

                tsslVariableOffset.Text = string.Format("Offset: {0}", hexBoxVariable.SelectionStart);
                tsslVariableBit.Text = string.Format("Bit: {0}", bit);
            }
        }
        #endregion

        #region DellVariable
        /// <summary>
        /// Loads the focused Dell store position into its hex box, the attribute and state radio
        /// buttons, the flag boxes and the ID and GUID text boxes, then enables the Update button.
        /// It returns early when no Dell store is loaded or nothing is focused.
        /// </summary>
        private void LvDellVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CurrentDellVariable == null || lvDellVariable.FocusedItem == null)
            {
                return;
            }

            // Cancel event when item is index marked as -1
            if (lvDellVariable.FocusedItem.Index == -1)
                return;

            // Get Position
            DellVariable2.StorePosition pos = (DellVariable2.StorePosition)lvDellVariable.FocusedItem.Tag;

            // Update HexBox
            DynamicByteProvider dbp = new DynamicByteProvider(pos.Data);
            // The status labels here are driven by the Dell hex box's own handler.
            dbp.Changed += new EventHandler(hexBoxDellVariable_SelectionStartChanged);
            hexBoxDellVariable.ByteProvider = dbp;

            // Update Attribute and State RadioButtons
            if(pos.Attributes == 0x10)
                rbDellVariableAttrAccess.Checked = true;
            else if(pos.Attributes == 2)
                rbDellVariableAttrVBS.Checked = true;
            else if (pos.Attributes == 6)
                rbDellVariableAttrVRT.Checked = true;
            else if (pos.Attributes == 7)
                rbDellVariableAttrNV.Checked = true;

            // State values 1, 5, 21 and 85 (0x01, 0x05, 0x15, 0x55) are the same ones
            // btnDellVariableUpdate_Click writes. Any other value, like any attribute value other
            // than 0x10, 2, 6 or 7, leaves the radio buttons as they were.
            switch (pos.State)
            {
                case 1:
                    rbDellVariableStateStoring.Checked = true;
                    break;
                case 5:
                    rbDellVariableStateStored.Checked = true;
                    break;
                case 21:
                    rbDellVariableStateDeleting.Checked = true;
                    break;
                case 85:
                    rbDellVariableStateDeleted.Checked = true;
                    break;
            }

            // Update Flag CheckBoxes
            for (int i = 0; i < 7; i++)
            {
                // Flag boxes 0 to 6 follow bits 0 to 6 of Flags, and a missing box is skipped.
                Control[] result = Controls.Find("cbDellVariableFlags_" + i.ToString(), true);
                if (result.Length != 0)
                {
                    CheckBox cb = (CheckBox)result[0];
                    cb.Checked = (pos.Flags & (byte)(1 << i)) != 0;
                }
            }

            // Update TextBoxes
            txtDellVariableGuid.Text = pos.NamespaceOffset > 0 ? pos.Namespace.ToString().ToUpper() : string.Empty;
            // The IDs are shown as hex without a prefix, matching the AllowHexSpecifier parse in
            // btnDellVariableUpdate_Click. The GUID box above is empty when NamespaceOffset is 0.
            txtDellVariableNameId.Text = pos.NameId.ToString("X");
            txtDellVariableNamespaceId.Text = pos.NamespaceId.ToString("X");

            // Update controls
            btnDellVariableUpdate.Enabled = true;
        }

        /// <summary>
        /// Moves the dragged row inside lvDellVariable and PositionList with the same
        /// anchor-on-next-object steps as lvVariable_DragDrop: the target is adjusted for
        /// AppearsAfterItem and for a down move, the row is inserted before nextVariable or
        /// appended, and all rows are renumbered.
        /// </summary>
        private void lvDellVariable_DragDrop(object sender, DragEventArgs e)
        {
            int targetindex = lvDellVariable.InsertionMark.Index;

            // If the insertion mark is not visible, exit the method.    
            if (targetindex == -1)
            {
                return;
            }

            // If the insertion mark is to the right of the item with the nearest index,
            // increment the target index.
            if (lvDellVariable.InsertionMark.AppearsAfterItem)
            {
                targetindex++;
            }

            // Get drag&drop source
            ListViewItem source = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
            int sourceindex = lvDellVariable.Items.IndexOf(source);

            // Dropped just before itself, the item stays where it is.
            if (targetindex == sourceindex)
            {
                return;
            }

            // Create Objects
            DellVariable2.StorePosition sourceVariable = (DellVariable2.StorePosition)source.Tag;
            DellVariable2.StorePosition nextVariable = null;

            // Get next variable item
            if (targetindex < lvDellVariable.Items.Count)
            {
                // Captured before the move so the PositionList insert is anchored to an object,
                // not to a shifting index.
                nextVariable = (DellVariable2.StorePosition)lvDellVariable.Items[targetindex].Tag;
            }

            // Move
            lvDellVariable.Items.Remove(source);
            lvDellVariable.Items.Insert(targetindex > sourceindex ? targetindex - 1 : targetindex, source);

            // Update Variable to move
            CurrentDellVariable.PositionList.Remove(sourceVariable);

            // Because we removed item before, we need to update index once
            if (targetindex > sourceindex)
            {
                targetindex--;
            }

            // Update order of variables in collection
            if (nextVariable != null)
            {
                CurrentDellVariable.PositionList.Insert(CurrentDellVariable.PositionList.IndexOf(nextVariable), sourceVariable);
            }
            else
            {
                CurrentDellVariable.PositionList.Add(sourceVariable);
            }

            // Update all indexes
            for (int i = 0; i < lvDellVariable.Items.Count; i++)
            {
                ListViewItem lvi = lvDellVariable.Items[i];
                lvi.Text = (CurrentDellVariable.PositionList.IndexOf((DellVariable2.StorePosition)lvi.Tag) + 1).ToString();
            }

            // Mono sorts again on Insert, by the old numbers, so the rows take their new places
            // only when sorted after the renumbering.
            lvDellVariable.Sort();

            // Select moved varialbe
            lvDellVariable.Items[targetindex].Selected = true;
        }

        /// <summary>
        /// Delete removes the position from PositionList first, then renumbers only the rows after
        /// the focused one, then removes the row and disables Update.
        /// </summary>
        private void lvDellVariable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && lvDellVariable.FocusedItem != null)
            {
                // Remove Variable from collection
                CurrentDellVariable.PositionList.Remove((DellVariable2.StorePosition)lvDellVariable.FocusedItem.Tag);

                // Update list
                for (int i = lvDellVariable.FocusedItem.Index + 1; i < lvDellVariable.Items.Count; i++)
                {
                    ListViewItem lvi = lvDellVariable.Items[i];
                    lvi.Text = (CurrentDellVariable.PositionList.IndexOf((DellVariable2.StorePosition)lvi.Tag) + 1).ToString();
                }

                // Update controls
                btnDellVariableUpdate.Enabled = false;
                lvDellVariable.Items[lvDellVariable.FocusedItem.Index].Remove();
            }
        }

        /// <summary>
        /// Uses the same toggle rule as lvVariable_ColumnClick, applied to the Dell list's own
        /// sorter.
        /// </summary>
        private void lvDellVariable_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvDellVariableColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvDellVariableColumnSorter.Order == SortOrder.Ascending || lvDellVariableColumnSorter.Order == SortOrder.None)
                {
                    lvDellVariableColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvDellVariableColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvDellVariableColumnSorter.SortColumn = e.Column;
                lvDellVariableColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            lvDellVariable.Sort();
        }

        /// <summary>
        /// Writes the hex bytes, namespace GUID, name and namespace IDs, state and flags back into
        /// the focused position, then refreshes the row's columns 1 to 8.
        /// </summary>
        private void btnDellVariableUpdate_Click(object sender, EventArgs e)
        {
            if (CurrentDellVariable == null || lvDellVariable.FocusedItem == null)
            {
                return;
            }

            // Get Position
            DellVariable2.StorePosition pos = (DellVariable2.StorePosition)lvDellVariable.FocusedItem.Tag;

            // Update Data Bytes
            DynamicByteProvider dbp = (DynamicByteProvider)hexBoxDellVariable.ByteProvider;
            pos.Data = dbp.Bytes.ToArray();

            // Update namespace
            Guid guid;
            // Unlike the variable editor, text that does not parse keeps the old GUID and leaves
            // the typed text in the box.
            if (Guid.TryParse(txtDellVariableGuid.Text, out guid))
            {
                pos.Namespace = guid;
            }

            // Update namave & namespace id
            uint id;
            // The IDs parse as hex, so "1A" gives 26. Text that does not parse leaves the ID
            // unchanged. id is reused for both parses.
            if (uint.TryParse(txtDellVariableNameId.Text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out id))
            {
                pos.NameId = id;
            }
            if (uint.TryParse(txtDellVariableNamespaceId.Text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out id))
            {
                pos.NamespaceId = id;
            }

            //Update state
            byte state = 0;
            // The checked radio button picks the state. If none is checked, the state becomes 0.
            if (rbDellVariableStateStoring.Checked)
                state = 0x01;
            else if (rbDellVariableStateStored.Checked)
                state = 0x05;
            else if (rbDellVariableStateDeleting.Checked)
                state = 0x15;
            else if (rbDellVariableStateDeleted.Checked)
                state = 0x55;

            // Update flags
            byte flags = 0;
            // Flags are rebuilt from boxes 0 to 6, so bit 7 always ends up clear. Boxes 0 and 2
            // give 0x05.
            for (int i = 0; i < 7; i++)
            {
                Control[] result = Controls.Find("cbDellVariableFlags_" + i.ToString(), true);
                if (result.Length != 0)
                {
                    CheckBox cb = (CheckBox)result[0];
                    if (cb.Checked)
                    {
                        flags += (byte)(1<<i);
                    }
                }
            }
            pos.State = state;
            pos.Flags = flags;

            // Update ListView
            ListViewItem lvi = lvDellVariable.FocusedItem;
            // Types, NamespaceOffset and Attributes are not edited here and are only shown again.
            // The last column is the data length in hex.
            lvi.SubItems[1].Text = pos.State.ToString("X2");
            lvi.SubItems[2].Text = pos.Flags.ToString("X2");
            lvi.SubItems[3].Text = pos.Types.ToString("X2");
            lvi.SubItems[4].Text = pos.NameId.ToString("X");
            lvi.SubItems[5].Text = pos.NamespaceId.ToString("X");
            lvi.SubItems[6].Text = pos.NamespaceOffset > 0 ? pos.Namespace.ToString().ToUpper() : string.Empty;
            lvi.SubItems[7].Text = pos.Attributes.ToString("X8");
            lvi.SubItems[8].Text = pos.Data.Length.ToString("X");
        }

        /// <summary>
        /// Works like hexBoxVariable_SelectionStartChanged but reads the Dell hex box and writes
        /// the Dell status labels.
        /// </summary>
        private void hexBoxDellVariable_SelectionStartChanged(object sender, EventArgs e)
        {
            // Update Status Label
            if (hexBoxDellVariable.SelectionStart < hexBoxDellVariable.ByteProvider.Length)
            {
                byte data = hexBoxDellVariable.ByteProvider.ReadByte(hexBoxDellVariable.SelectionStart);

                string bit = "";
                for (int i = 0; i < 8; i++)
                {
                    if ((data & (1 << i)) > 0)
                    {
                        bit = "1" + bit;
                    }
                    else
                    {
                        bit = "0" + bit;
                    }
                }

                tsslDellVariableOffset.Text = string.Format("Offset: {0}", hexBoxDellVariable.SelectionStart);
                tsslDellVariableBit.Text = string.Format("Bit: {0}", bit);
            }
        }
        #endregion

        #region VFR
        /// <summary>
        /// Shows the selected VFR tree node's bytes and parses it. Nodes with no Tag are ignored.
        /// UNI and IFR parser nodes take their HII object from the parent node's Tag, and HII nodes
        /// use their own.
        /// </summary>
        private void tvVfrs_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Get Binary
            var tag = e.Node.Tag;
            if (tag == null)
                return;

            // Update HexBox
            DynamicByteProvider dbp = new DynamicByteProvider(((Binary)tag).ToBytes());
            dbp.Changed += new EventHandler(hexBoxVfr_SelectionStartChanged);
            hexBoxVfr.ByteProvider = dbp;

            // Update TreeView
            tvVfrParse.BeginUpdate();
            // The parse tree is rebuilt inside BeginUpdate/EndUpdate, so it redraws once at the
            // end.
            tvVfrParse.Nodes.Clear();
            rtbVfrParseText.Clear();

            // hii stays null for any other tag type, which leaves the UNI combo box as it is.
            EfiHii hii = null;

            if (e.Node.Tag.GetType() == typeof(EfiUniParser))
            {
                hii = (EfiHii)e.Node.Parent.Tag;
            }
            else if (e.Node.Tag.GetType() == typeof(EfiIfrParser))
            {
                hii = (EfiHii)e.Node.Parent.Tag;
            }
            else if (e.Node.Tag.GetType() == typeof(EfiHii))
            {
                hii = (EfiHii)e.Node.Tag;
            }

            // Update UNI List
            if (hii != null && hii != currentHii)
            {
                // currentHii caches the last HII object, so the UNI combo is refilled only when
                // the selection moves to another HII. The combo lists each UNI's offset in hex and
                // selects the first entry.
                currentHii = hii;
                cbUni.Items.Clear();
                foreach (EfiUniParser efiUni in currentHii.UniList)
                {
                    cbUni.Items.Add("UNI 0x" + efiUni.Offset.ToString("X"));
                }
                if (cbUni.Items.Count > 0) cbUni.SelectedIndex = 0;
            }

            if (e.Node.Tag.GetType() == typeof(EfiUniParser))
            {
                EfiUniParser uni = (EfiUniParser)e.Node.Tag;
                foreach (EfiUniPackage package in uni.UniPackageList)
                {
                    // One parse-tree node per language package, holding its string blocks.
                    TreeNode nodePack = tvVfrParse.Nodes.Add(package.Language);

                    foreach (EfiUniBlock block in package.UniBlockList)
                    {
                        TreeNode nodeBlock;

                        // Only UCS-2 string blocks become child nodes, labeled with a four-digit
                        // hex string ID and the text. Other block types are skipped here but are
                        // still in the full dump from uni.ToString().
                        switch (block.BlockType)
                        {
                            case EfiUniParser.HiiBlockType.EFI_HII_SIBT_STRING_UCS2:
                                nodeBlock = nodePack.Nodes.Add(((EfiUniStringBlock)block).StringId.ToString("X4") + ": " + ((EfiUniStringBlock)block).StringText);
                                break;
                        }
                    }
                }
                rtbVfrParseText.Text = uni.ToString();
            }
            else if (e.Node.Tag.GetType() == typeof(EfiIfrParser))
            {
                EfiIfrParser ifr = (EfiIfrParser)e.Node.Tag;
                // IFR parsing and its tree output are done in ParseIfrOpcode.
                ParseIfrOpcode(ifr);
            }
            tvVfrParse.EndUpdate();
        }

        private void tvStorage_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Get Tag
            object o = e.Node.Tag;

            // The tag is cast to BrowserStorage, and only its Buffer goes into the VFR hex box.
            // The parse tree and text are left as they were.
            BrowserStorage nodetag = (BrowserStorage)o;

            DynamicByteProvider dbp = new DynamicByteProvider(nodetag.Buffer);
            // Reuses the VFR hex box's status handler for edits to the storage buffer.
            dbp.Changed += new EventHandler(hexBoxVfr_SelectionStartChanged);
            hexBoxVfr.ByteProvider = dbp;
        }
    }
    #endregion
}
