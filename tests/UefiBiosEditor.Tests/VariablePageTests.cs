/*
 * Exercises the Variable page of an image tab using the helpers imported from MainWindowTests.
 * Rows are added, edited, reordered, sorted, filtered, deleted, reclaimed and imported through the
 * page's menus, buttons and private handlers. Results are checked in the tab's current NV storage
 * and, after Save and reopening, in the written file. TempFile holds images built in memory, and
 * each test deletes the files it made in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Be.Windows.Forms;
using Uefi;
using Xunit;
using static UefiBiosEditor.Tests.MainWindowTests;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// The Variable page of an image tab: its list, its editor, its menu and the Build and Save
    /// that take its changes into the image.
    /// </summary>
    public class VariablePageTests
    {
        internal static string TempFile(byte[] bytes)
        {
            // GetTempFileName creates an empty file with a unique name, which the bytes then
            // overwrite.
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void AddedEditedAndDeletedVariablesReachTheSavedImage()
        {
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fd");
            try
            {
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, Firmware.VarsPath);
                    ShowPage(uc, "tpVariable");
                    ListView lv = Get<ListView>(uc, "lvVariable");
                    int before = lv.Items.Count;

                    // Mono sorts on every Add; the rows must still keep storage order.
                    for (int i = 0; i < 20; i++) Get<ToolStripMenuItem>(uc, "tsmiLvVariableAdd").PerformClick();
                    // Column 0 numbers rows from 1. With 10 rows before, it must read "1" to "30"
                    // in order; a text sort would put "10" before "2".
                    Assert.Equal(Enumerable.Range(1, before + 20).Select(n => n.ToString()), Column(lv, 0));

                    Select(lv, lv.Items[lv.Items.Count - 1]);
                    EfiVariable variable = (EfiVariable)lv.FocusedItem.Tag;
                    Get<TextBox>(uc, "txtVariableName").Text = "Edited";
                    ((DynamicByteProvider)Get<HexBox>(uc, "hexBoxVariable").ByteProvider).WriteByte(0, 0x5A);
                    // Bits 0 to 2 are checked and 3 to 6 cleared, giving attributes 7, shown as
                    // "00000007".
                    for (int bit = 0; bit < 7; bit++) Get<CheckBox>(uc, "cbAttrBit_" + bit).Checked = bit < 3;
                    Get<Button>(uc, "btnVariableUpdate").PerformClick();
                    Assert.Equal("Edited", lv.FocusedItem.SubItems[2].Text);
                    Assert.Equal("00000007", lv.FocusedItem.SubItems[4].Text);

                    // The Delete key drops the focused variable from list and store.
                    Select(lv, lv.Items[0]);
                    EfiVariable first = (EfiVariable)lv.Items[0].Tag;
                    // The Delete key goes through the list's own KeyDown handler, with the first
                    // row focused.
                    Call(uc, "lvVariable_KeyDown", lv, new KeyEventArgs(Keys.Delete));
                    Assert.DoesNotContain(first, uc.CurrentNvStorage.VariableList);
                    // Twenty were added and one deleted, so the list holds before + 19 rows.
                    Assert.Equal(before + 19, lv.Items.Count);

                    AnswerFileDialog(saved);
                    Get<ToolStripMenuItem>(form, "tsmiMainSave").PerformClick();
                    UefiUserControl reopened = Open(form, saved);
                    // Looked up under the new name with the edited variable's vendor GUID; a
                    // failed lookup leaves stored null.
                    EfiVariable stored = reopened.CurrentNvStorage.GetVariable("Edited", variable.VendorGuid);
                    Assert.NotNull(stored);
                    Assert.Equal(new byte[] { 0x5A }, stored.Data);
                    Assert.Equal(7u, stored.Attributes);
                    // Deleted entries stay in the store's list, so only live variables are
                    // counted.
                    Assert.Equal(before + 19, reopened.CurrentNvStorage.VariableList.Count(v => !v.Deleted));
                }
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void RowsReorderSortFilterAndReclaim()
        {
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = Open(form, Firmware.VarsMsPath);
                ShowPage(uc, "tpVariable");
                ListView lv = Get<ListView>(uc, "lvVariable");
                // At least four rows are needed so index 2 and the rows around it exist.
                Assert.True(lv.Items.Count >= 4);

                ListViewItem source = lv.Items[0];
                EfiVariable moved = (EfiVariable)source.Tag;
                lv.InsertionMark.Index = 2;
                lv.InsertionMark.AppearsAfterItem = true;
                // Dropping row 0 after row 2 removes it first: rows 1 and 2 move up to 0 and 1,
                // and the moved row lands at store index 2.
                Call(uc, "lvVariable_DragDrop", lv, new DragEventArgs(new DataObject(source), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                List<EfiVariable> store = uc.CurrentNvStorage.VariableList;
                Assert.Equal(2, store.IndexOf(moved));
                // The listed rows must keep the same relative order as their variables in the
                // store.
                Assert.Equal(lv.Items.Cast<ListViewItem>().Select(i => (EfiVariable)i.Tag), store.Where(v => lv.Items.Cast<ListViewItem>().Any(i => i.Tag == v)));
                Assert.Same(moved, lv.SelectedItems[0].Tag);
                // The row itself moves: Mono paints no cells of a clone once its source is gone.
                Assert.Same(source, lv.SelectedItems[0]);
                // Dropped just before itself, the row stays where it is.
                lv.InsertionMark.Index = 2;
                lv.InsertionMark.AppearsAfterItem = false;
                // A drop just before itself must leave the row at index 2.
                Call(uc, "lvVariable_DragDrop", lv, new DragEventArgs(new DataObject(source), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                Assert.Equal(2, store.IndexOf(moved));

                // The first click on column 2 sorts it ascending, ignoring case; the second
                // reverses it.
                Call(uc, "lvVariable_ColumnClick", lv, new ColumnClickEventArgs(2));
                Assert.Equal(Column(lv, 2).OrderBy(n => n, StringComparer.OrdinalIgnoreCase), Column(lv, 2));
                Call(uc, "lvVariable_ColumnClick", lv, new ColumnClickEventArgs(2));
                Assert.Equal(Column(lv, 2).OrderByDescending(n => n, StringComparer.OrdinalIgnoreCase), Column(lv, 2));

                // The toolbar's BS and RT buttons filter the list: with both off nothing shows.
                Get<ToolStripButton>(form, "tsbAttributeBs").PerformClick();
                Get<ToolStripButton>(form, "tsbAttributeRt").PerformClick();
                Assert.False(form.VariableBsChecked || form.VariableRtChecked);
                Assert.Empty(lv.Items);
                Get<ToolStripMenuItem>(form, "tsmiMainBs").PerformClick();
                Assert.True(Get<ToolStripButton>(form, "tsbAttributeBs").Checked);
                Assert.NotEmpty(lv.Items);

                // Build > Reclaim > Variable, confirmed, leaves only the live variables.
                int listed = lv.Items.Count;
                // Setting DialogResult on a modal form closes it, which confirms the reclaim.
                WhenShown<Form>(f => f.DialogResult = DialogResult.OK);
                Get<ToolStripMenuItem>(form, "tsmiMainReclaimVariable").PerformClick();
                // At least one row goes and at least one stays, and every remaining row shows
                // state 3F.
                Assert.InRange(lv.Items.Count, 1, listed - 1);
                Assert.All(Column(lv, 1), state => Assert.Equal("3F", state));
            }
        }

        [Fact]
        public void HandlersWithAStoreButNoFocusedRowChangeNothing()
        {
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = Open(form, Firmware.VarsMsPath);
                ShowPage(uc, "tpVariable");
                int count = uc.CurrentNvStorage.VariableList.Count;
                // Just after opening, no row is focused, so each handler meets a store without a
                // focused row.
                Assert.Null(Get<ListView>(uc, "lvVariable").FocusedItem);
                foreach (string handler in new[] { "tsmiLvVariableDelete_Click", "tsmiLvVariableExport_Click", "tsmiLvVariableExportData_Click", "btnVariableUpdate_Click" })
                {
                    // Each handler is called directly with the tab as sender; the store's count
                    // must be unchanged afterwards.
                    Call(uc, handler, uc, EventArgs.Empty);
                }
                Assert.Equal(count, uc.CurrentNvStorage.VariableList.Count);
            }
        }

        [Fact]
        public void ImportIntoAnNvarStoreParsesAnNvarVariable()
        {
            // A 4 KB volume holding one raw file named as an NVAR store, with the store above.
            byte[] store = VolumeTests.NvarStore().Take(0x100).ToArray();
            // A 24-byte file header: the NVAR GUID as name, two zero check bytes, type 0x01 and
            // attributes 0, then a three-byte size of 24 + 0x100 = 0x118, then a state byte.
            byte[] file = NvarStorage.NvarFfsGuid.ToByteArray().Concat(new byte[] { 0, 0, 0x01, 0 })
                .Concat(BitConverter.GetBytes(24 + store.Length).Take(3)).Concat(new byte[] { 0xF8 }).Concat(store).ToArray();
            string imagePath = TempFile(Firmware.Volume(0x1000, 0, file));
            // One NVAR variable named "Imported" holding the single byte 7.
            string variablePath = TempFile(VolumeTests.Nvar(0x86, "Imported", new byte[] { 7 }, new byte[0]));
            try
            {
                using (FirmwareForm form = Start())
                {
                    UefiUserControl uc = Open(form, imagePath);
                    ShowPage(uc, "tpVariable");
                    // The file named by the NVAR GUID makes the tab's current store an
                    // NvarStorage.
                    Assert.IsType<NvarStorage>(uc.CurrentNvStorage);

                    // Armed before the handler, whose open dialog receives the variable file's
                    // path.
                    AnswerFileDialog(variablePath);
                    Call(uc, "tsmiLvVariableImport_Click", uc, EventArgs.Empty);

                    // The imported variable is appended at the end of the store's list.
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
