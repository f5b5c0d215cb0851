/*
 * Drives the real FirmwareForm and its image tabs through designer fields and private handlers
 * reached by reflection, so each test acts like a user clicking menus, dropping files and pressing
 * keys. Get and Call look up instance members by name. Pump runs the message loop until a
 * condition holds. WhenShown arms a timer before a modal dialog opens, so its answer runs inside
 * that dialog's loop. Open installs a WindowContext on the test thread before the drop and pumps
 * until a tab is added. VariablePageTests reuses these static helpers through a using static
 * import, and saved copies go to the temp folder and are deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Be.Windows.Forms;
using Uefi;
using Xunit;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// The main window and the image tab as a user drives them: the real FirmwareForm opens the
    /// OVMF images dropped on it, and menu items, buttons and handlers run as on a click. Modal
    /// dialogs are answered by a timer that ticks inside their loop.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Includes non-public instance members, so designer fields such as tabControl1 and private
        /// event handlers are found alongside public ones.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        internal static T Get<T>(object owner, string name)
        {
            // A misspelled name makes GetField return null, so GetValue throws
            // NullReferenceException. A field of another type throws InvalidCastException. Either
            // way the test fails at once.
            return (T)owner.GetType().GetField(name, Members).GetValue(owner);
        }

        internal static object Call(object owner, string name, params object[] args)
        {
            // Matching by name alone throws AmbiguousMatchException for an overloaded name. An
            // exception inside the handler arrives wrapped in TargetInvocationException.
            return owner.GetType().GetMethod(name, Members).Invoke(owner, args);
        }

        internal static void Pump(Func<bool> done)
        {
            // Two minutes bound the whole wait, so a load that never finishes fails the assertion
            // instead of hanging the run.
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromMinutes(2), "timed out");
                // Each pass processes pending messages on this thread: timer ticks, BeginInvoke
                // callbacks and posted completions. The 10 ms sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs answer on the first visible T other than the main window once a modal loop shows
        /// it. After ten seconds without one, the dialogs are closed: the test fails, not hangs.
        /// </summary>
        internal static void WhenShown<T>(Action<T> answer) where T : Form
        {
            // A Forms timer ticks through whatever message loop is running, including the nested
            // one of ShowDialog. It must be armed before the click that opens the dialog, because
            // PerformClick returns only after the dialog closes.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            int ticks = 0;
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                // The main window is left out so WhenShown<Form> cannot pick it. With T as Form,
                // any other visible window counts, so a tool window left open would be taken for
                // the dialog.
                List<Form> dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Visible && !(f is FirmwareForm)).ToList();
                T form = dialogs.OfType<T>().FirstOrDefault();
                if (form != null)
                {
                    // Disposed before the answer runs, so no later tick can answer a second time
                    // while the answer itself closes the form.
                    timer.Dispose();
                    answer(form);
                }
                else if (++ticks > 200)
                {
                    // After 200 ticks of 50 ms (ten seconds), every visible dialog is closed. This
                    // ends the modal loop so the pending click returns and the test's assertions
                    // fail.
                    timer.Dispose();
                    dialogs.ForEach(f => f.Close());
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the file dialog Mono shows with path, as a user typing it and pressing Open or
        /// Save.
        /// </summary>
        internal static void AnswerFileDialog(string path)
        {
            WhenShown<Form>(f =>
            {
                // The exact type test skips controls derived from ComboBox, so only plain combo
                // boxes receive the typed path.
                foreach (ComboBox box in f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox))) box.Text = path;
                // Mnemonic ampersands are stripped before matching, so "&Open" counts as Open.
                // First throws if the dialog has neither an Open nor a Save button.
                f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
            });
        }

        internal static FirmwareForm Start()
        {
            FirmwareForm form = new FirmwareForm();
            // Show creates the handle and raises Load. The one DoEvents lets queued layout run,
            // and BeginInvoke in WindowContext needs that handle.
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Posts to the window's own thread, as Application.Run's context does for the program.
        /// Mono's WindowsFormsSynchronizationContext posts to the first thread that used it, and
        /// xunit may run this test on another one, where the loader's completion would never come.
        /// </summary>
        class WindowContext : SynchronizationContext
        {
            /// <summary>
            /// The window whose thread receives every posted callback; it is set once in the
            /// constructor.
            /// </summary>
            readonly Control mWindow;

            public WindowContext(Control window)
            {
                mWindow = window;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                // BeginInvoke queues the callback onto the thread that owns the window's handle,
                // where the next DoEvents in Pump runs it. Send is not overridden and keeps the
                // base behaviour of calling the callback at once.
                mWindow.BeginInvoke(d, state);
            }
        }

        /// <summary>
        /// Drops the file on the window, and waits for its tab.
        /// </summary>
        internal static UefiUserControl Open(FirmwareForm form, string path)
        {
            TabControl tabs = Get<TabControl>(form, "tabControl1");
            // The count is taken before the drop, so Pump waits for a tab beyond those already
            // open.
            int count = tabs.TabCount;
            // Installed before the drop, so work posted to the current context runs on the
            // window's thread during Pump.
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { path });
            // The drop handler is called directly with the form as sender and a FileDrop payload
            // holding one path.
            Call(form, "FirmwareForm_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Pump(() => tabs.TabCount > count);
            // Returns whatever the form reports as its current tab control once the tab count has
            // grown.
            return form.CurrentUefiUserControl;
        }

        internal static void ShowPage(UefiUserControl uc, string page)
        {
            // The page is picked by its designer field name, for example "tpVariable", not by its
            // title.
            Get<TabControl>(uc, "tabControl1").SelectedTab = Get<TabPage>(uc, page);
        }

        internal static void Select(ListView lv, ListViewItem item)
        {
            // Both focus and selection are set; the tests read FocusedItem afterwards. DoEvents
            // lets selection-change handlers load the editor.
            lv.FocusedItem = item;
            item.Selected = true;
            Application.DoEvents();
        }

        internal static IEnumerable<string> Pages(UefiUserControl uc)
        {
            // Tab titles in display order, used to compare the pages an image tab offers.
            return Get<TabControl>(uc, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text);
        }

        internal static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Pre-order walk: each node comes before its descendants, and children are reached
            // recursively.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        internal static List<string> Column(ListView lv, int column)
        {
            // Index 0 is the item's own text, because a ListViewItem's first subitem is the item
            // itself.
            return lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToList();
        }

        [Fact]
        public void OpeningOvmfAddsATabThatShowsItsBytesUntilAMiddleClickClosesIt()
        {
            using (FirmwareForm form = Start())
            {
                Assert.Equal("UEFI BIOS Editor", form.Text);
                bool about = false;
                // Armed before the About click. It records whether the dialog it found is titled
                // About, then closes it so the click can return.
                WhenShown<Form>(f => { about = f.Text == "About"; f.Close(); });
                Get<ToolStripMenuItem>(form, "tsmiMainAbout").PerformClick();
                Assert.True(about);

                UefiUserControl uc = Open(form, Firmware.OvmfPath);
                Assert.Equal("UEFI BIOS Editor - OVMF.fd", form.Text);
                Assert.Equal(new[] { "Firmware", "Variable", "VFR", "PCD" }, Pages(uc));
                // The pattern needs a count that starts with a non-zero digit, so a log reporting
                // 0 volumes fails.
                Assert.Contains(Get<ListBox>(form, "lbFwLog").Items.Cast<string>(), l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^Found [1-9]\d* FVs in root\.$"));

                // The image node shows the image in the grid and its bytes in the hex view,
                // and the status strip follows the caret ("_FVH" of the first volume at 0x28).
                TreeView tree = Get<TreeView>(uc, "tvFiles");
                tree.SelectedNode = tree.Nodes[0];
                // The root node of the tree is the image itself, shown as the property grid's
                // object.
                Assert.Same(uc.FirmwareImage, Get<PropertyGrid>(uc, "propertyGrid1").SelectedObject);
                HexBox hexBox = Get<HexBox>(uc, "hexBoxFirmware");
                Assert.Equal(new FileInfo(Firmware.OvmfPath).Length, hexBox.ByteProvider.Length);
                // 0x28 is 40 decimal. The byte there is '_' (0x5F), which is 01011111 in bits, so
                // both labels follow the caret.
                hexBox.SelectionStart = 0x28;
                Assert.Equal("Offset: 40 (0x28)", Get<ToolStripStatusLabel>(uc, "tsslFirmwareOffset").Text);
                Assert.Equal("Bit: 01011111", Get<ToolStripStatusLabel>(uc, "tsslFirmwareBit").Text);

                // Another node's bytes show from their first line, wherever the last were scrolled.
                hexBox.SelectionStart = hexBox.ByteProvider.Length;
                // The caret was first moved to the end so the view scrolled down; selecting the
                // first child must bring the scroll bar back to 0.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Assert.Equal(0, hexBox.Controls.OfType<VScrollBar>().Single().Value);

                // A middle click on the tab header closes it and drops the image.
                System.Drawing.Rectangle header = Get<TabControl>(form, "tabControl1").GetTabRect(0);
                // The sender is null; the click lands 5 pixels inside the first tab's header
                // rectangle.
                Call(form, "TabControl1_MouseClick", null, new MouseEventArgs(MouseButtons.Middle, 1, header.X + 5, header.Y + 5, 0));
                Assert.Empty(form.FirmwareImageList);
                // With no image left, Save is disabled.
                Assert.False(Get<ToolStripMenuItem>(form, "tsmiMainSave").Enabled);

                // A folder dropped with an image is reported in the log; the image still opens.
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { Path.GetTempPath(), Firmware.VarsPath });
                // The temp folder cannot be opened as an image, while the vars file can. The drop
                // carries both.
                Call(form, "FirmwareForm_DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // Completion order is not fixed, so the wait needs both the loaded image and an
                // "Open failed: " log line.
                Pump(() => form.FirmwareImageList.Count == 1 && Get<ListBox>(form, "lbFwLog").Items.Cast<string>().Any(l => l.StartsWith("Open failed: ")));
                // The folder adds no tab; only the vars image does.
                Assert.Equal(1, Get<TabControl>(form, "tabControl1").TabCount);
            }
        }

        [Fact]
        public void FindAndGoToOffsetMoveTheCaretOfTheCurrentHexView()
        {
            byte[] image = Firmware.Read(Firmware.OvmfPath);
            // Every offset where four ASCII bytes spell "_FVH", found straight from the file. The
            // test needs at least two hits.
            List<int> hits = Enumerable.Range(0, image.Length - 3).Where(i => Encoding.ASCII.GetString(image, i, 4) == "_FVH").ToList();
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = Open(form, Firmware.OvmfPath);
                TreeView tree = Get<TreeView>(uc, "tvFiles");
                tree.SelectedNode = tree.Nodes[0];
                HexBox hexBox = uc.GetCurrentHexBox;

                Get<ToolStripMenuItem>(form, "tsmiMainFind").PerformClick();
                FindForm find = Get<FindForm>(form, "findForm");
                Assert.True(find.Visible);
                // The keyword is lowercase; without Match case it still finds "_FVH".
                Get<TextBox>(find, "txtKeyword").Text = "_fvh";
                Get<Button>(find, "btnFindNext").PerformClick();
                Assert.Equal(hits[0], hexBox.SelectionStart);
                // F3 reports the key as handled and searches on from the caret, so the caret moves
                // from the first hit to the second.
                Assert.True((bool)Call(form, "ProcessCmdKey", new Message(), Keys.F3));
                Assert.Equal(hits[1], hexBox.SelectionStart);

                // Match case finds nothing and leaves the caret; hex wraps to the first hit.
                Get<CheckBox>(find, "cbMatchCase").Checked = true;
                // With Match case on, "_fvh" has no match, so the caret stays at the second hit.
                form.FindInHex();
                Assert.Equal(hits[1], hexBox.SelectionStart);
                Get<RadioButton>(find, "rbHex").Checked = true;
                Get<TextBox>(find, "txtKeyword").Text = "5F 46 56 48";
                // The caret sits past the last hit, so reaching the first hit shows that the hex
                // search wraps. The hex bytes are the ASCII codes of "_FVH".
                hexBox.SelectionStart = hits.Last() + 1;
                form.FindInHex();
                Assert.Equal(hits[0], hexBox.SelectionStart);

                // Closing hides the single instance, which Edit > Find shows again.
                find.Close();
                // Closing hides the find window instead of disposing it, so the same instance in
                // findForm stays usable.
                Assert.False(find.IsDisposed || find.Visible);
                Get<ToolStripMenuItem>(form, "tsmiMainFind").PerformClick();
                Assert.True(find.Visible);

                // Armed before the menu click; the offset is typed with a 0x prefix, and 0x1F0 is
                // 496.
                WhenShown<GoToOffsetForm>(f => { Get<TextBox>(f, "txtOffset").Text = "0x1F0"; Get<Button>(f, "btnOK").PerformClick(); });
                Get<ToolStripMenuItem>(form, "tsmiMainGoToOffset").PerformClick();
                Assert.Equal(0x1F0, hexBox.SelectionStart);

                // With the tab closed, F3 and Find Next find nothing.
                System.Drawing.Rectangle header = Get<TabControl>(form, "tabControl1").GetTabRect(0);
                Call(form, "TabControl1_MouseClick", null, new MouseEventArgs(MouseButtons.Middle, 1, header.X + 5, header.Y + 5, 0));
                // With no hex view left, F3 is still reported as handled. It and Find Next pass as
                // long as neither throws.
                Assert.True((bool)Call(form, "ProcessCmdKey", new Message(), Keys.F3));
                Get<Button>(find, "btnFindNext").PerformClick();
                // Mono leaves the owned find window up after the main window goes.
                find.Hide();
            }
        }

        /// <summary>
        /// Opens the image and adds an empty BootOrder on its Variable page.
        /// </summary>
        static UefiUserControl OpenWithBootOrder(FirmwareForm form, string path)
        {
            // Opens the image and then adds an empty BootOrder through the Variable page.
            UefiUserControl uc = Open(form, path);
            ShowPage(uc, "tpVariable");
            ListView lv = Get<ListView>(uc, "lvVariable");
            // Add appends a new row at the end, which is selected next so the editor loads that
            // variable.
            Get<ToolStripMenuItem>(uc, "tsmiLvVariableAdd").PerformClick();
            Select(lv, lv.Items[lv.Items.Count - 1]);
            Get<TextBox>(uc, "txtVariableName").Text = "BootOrder";
            Get<TextBox>(uc, "txtVariableGuid").Text = EfiVariable.EfiGlobalVariableGuidString;
            // Bits 0 to 2 are checked and the rest are left as the new row had them; in UEFI terms
            // these are non-volatile, boot service and runtime access.
            for (int bit = 0; bit < 3; bit++) Get<CheckBox>(uc, "cbAttrBit_" + bit).Checked = true;
            // Update writes the typed name, GUID and attributes into the variable. Its data stays
            // empty.
            Get<Button>(uc, "btnVariableUpdate").PerformClick();
            return uc;
        }

        [Fact]
        public void BootOptionUpdatesAnOptionAndAppendsToABootOrderAddedOnTheVariablePage()
        {
            using (FirmwareForm form = Start())
            {
                UefiUserControl uc = OpenWithBootOrder(form, Firmware.VarsMsPath);

                // Stays 0xFFFF if the dialog never ran, so the later lookup fails visibly.
                ushort option = 0xFFFF;
                WhenShown<BootOptionForm>(f =>
                {
                    // Reads four hex digits from index 4 of the combo text; for example, a text
                    // beginning "Boot0003" gives option 3.
                    option = Convert.ToUInt16(Get<ComboBox>(f, "cbBootOption").Text.Substring(4, 4), 16);
                    // Order matters: update the option's device path, add the option to the boot
                    // order, then save the order.
                    Get<TextBox>(f, "txtDevicePath").Text = "PciRoot(0x0)/Pci(0x1F,0x2)";
                    Get<Button>(f, "btnUpdate").PerformClick();
                    Get<Button>(f, "btnAddBootOption").PerformClick();
                    Get<Button>(f, "btnSaveBootOrder").PerformClick();
                    f.Close();
                });
                Get<ToolStripMenuItem>(form, "tsmiMainBootOption").PerformClick();
                // BootOrder holds little-endian UINT16 option numbers; with one option added, it
                // is exactly two bytes.
                Assert.Equal(BitConverter.GetBytes(option), uc.CurrentNvStorage.GetVariable("BootOrder", EfiVariable.EfiGlobalVariableGuid).Data);

                // The updated option's file path list ends with the end-of-device-path node.
                byte[] data = uc.CurrentNvStorage.GetVariable("Boot" + option.ToString("X4"), EfiVariable.EfiGlobalVariableGuid).Data;
                // In a load option, a UINT32 attributes field is followed by the UINT16 file path
                // list length at offset 4.
                int pathLength = BitConverter.ToUInt16(data, 4);
                // The description is a null-terminated UTF-16 string starting at offset 6. A
                // four-character description gives pathStart = 6 + 2 * 5 = 16.
                int pathStart = 6 + 2 * (CommonMethod.UnicodeGetString(data, 6).Length + 1);
                // The last four bytes of the path list must be the end-of-device-path node.
                Assert.Equal(new byte[] { 0x7F, 0xFF, 4, 0 }, data.Skip(pathStart + pathLength - 4).Take(4));
            }
        }

        [Fact]
        public void BootOptionWithNoBootOptionSavesAndAddsNothing()
        {
            using (FirmwareForm form = Start())
            {
                // The plain vars image gives the form no boot option to work on.
                UefiUserControl uc = OpenWithBootOrder(form, Firmware.VarsPath);
                // Kept to show that neither button changes the stored BootOrder.
                byte[] order = uc.CurrentNvStorage.GetVariable("BootOrder", EfiVariable.EfiGlobalVariableGuid).Data;

                Exception thrown = null;
                WhenShown<BootOptionForm>(f =>
                {
                    // An exception thrown inside the timer's tick would escape from the dialog's
                    // loop, so it is recorded and asserted after the dialog closes.
                    try
                    {
                        Get<Button>(f, "btnSaveBootOrder").PerformClick();
                        Get<Button>(f, "btnAddBootOption").PerformClick();
                    }
                    catch (Exception e)
                    {
                        thrown = e;
                    }
                    f.Close();
                });
                Get<ToolStripMenuItem>(form, "tsmiMainBootOption").PerformClick();
                Assert.Null(thrown);
                // BootOrder must be byte for byte what OpenWithBootOrder stored.
                Assert.Equal(order, uc.CurrentNvStorage.GetVariable("BootOrder", EfiVariable.EfiGlobalVariableGuid).Data);
            }
        }

        [Fact]
        public void VariableCompareCopiesVariablesToTheRightImageThatSaveWrites()
        {
            // A unique temp name, deleted in finally even when an assertion fails.
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fd");
            try
            {
                using (FirmwareForm form = Start())
                {
                    Open(form, Firmware.VarsMsPath);
                    // The same image is opened twice; the compare form sees the first as index 0
                    // and this one as index 1.
                    UefiUserControl uc = Open(form, Firmware.VarsMsPath);
                    // The right copy lacks PK, and its Timeout holds other data.
                    List<EfiVariable> right = uc.CurrentNvStorage.VariableList;
                    EfiVariable pk = right.Single(v => v.Name == "PK" && !v.Deleted);
                    // PK is taken out of the right store's list directly, and Timeout gets other
                    // data, giving exactly two differences.
                    right.Remove(pk);
                    right.Single(v => v.Name == "Timeout" && !v.Deleted).Data = new byte[] { 9, 9 };
                    List<string> before = null, after = null;
                    WhenShown<VariableCompareForm>(f =>
                    {
                        Get<ComboBox>(f, "cbLeft").SelectedIndex = 0;
                        Get<ComboBox>(f, "cbRight").SelectedIndex = 1;
                        Get<Button>(f, "btnCompare").PerformClick();
                        ListView lv = Get<ListView>(f, "lvDifference");
                        // Each row becomes its variable name plus the kind of difference in column
                        // 2.
                        before = lv.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[2].Text).ToList();
                        foreach (string name in new[] { "PK", "Timeout" })
                        {
                            Select(lv, lv.Items.Cast<ListViewItem>().Single(i => i.Text == name));
                            // Each copy takes its row out of the list, so after holds nothing once
                            // both are copied.
                            Get<Button>(f, "btnCopyToRight").PerformClick();
                        }
                        after = lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                        f.Close();
                    });
                    Get<ToolStripMenuItem>(form, "tsmiMainVariableCompare").PerformClick();
                    // Sorted because the form's row order is not part of the check.
                    Assert.Equal(new[] { "PK Only in left", "Timeout Data" }, before.OrderBy(r => r));
                    Assert.Empty(after);
                    Assert.Contains("PK", Column(Get<ListView>(uc, "lvVariable"), 2));
                    Assert.Contains(All(Get<TreeView>(uc, "tvFiles").Nodes), n => n.Text == "PK");

                    // Armed before Save, whose file dialog receives the temp path.
                    AnswerFileDialog(saved);
                    Get<ToolStripMenuItem>(form, "tsmiMainSave").PerformClick();
                    INvStorage original = form.FirmwareImageList[0].NvStorageList[0];
                    // The saved right image is reopened. Every live variable of the left image
                    // must be in it with equal data and attributes. A missing one makes stored
                    // null and the next line throw.
                    INvStorage reopened = Open(form, saved).CurrentNvStorage;
                    foreach (EfiVariable variable in original.VariableList.Where(v => !v.Deleted))
                    {
                        EfiVariable stored = reopened.GetVariable(variable.Name, variable.VendorGuid);
                        Assert.Equal(variable.Data, stored.Data);
                        Assert.Equal(variable.Attributes, stored.Attributes);
                    }
                }
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void DevicePathConvertsTextToBytesAndBack()
        {
            using (FirmwareForm form = Start())
            {
                Get<ToolStripMenuItem>(form, "tsmiMainDevicePath").PerformClick();
                // Single shows exactly one tool window exists; it is modeless, so the click
                // returns at once.
                DevicePathForm dp = Application.OpenForms.OfType<DevicePathForm>().Single();
                TextBox text = Get<TextBox>(dp, "txtText");
                TextBox bytes = Get<TextBox>(dp, "txtBytes");
                text.Text = "PciRoot(0x0)/Pci(0x1F,0x2)";
                Get<Button>(dp, "btnToBytes").PerformClick();
                // The expected bytes end with 7F FF 04 00, the end-of-device-path node.
                Assert.Equal("02 01 0C 00 D0 41 03 0A 00 00 00 00 01 01 06 00 02 1F 7F FF 04 00", bytes.Text);
                // The text is cleared so that the back conversion alone must refill it.
                text.Text = "";
                Get<Button>(dp, "btnToText").PerformClick();
                Assert.Equal("PciRoot(0x0)/Pci(0x1F,0x2)", text.Text);

                // A second Tools > Device Path brings the open one forward.
                Get<ToolStripMenuItem>(form, "tsmiMainDevicePath").PerformClick();
                // A second click brings the open window forward instead of creating another.
                Assert.Single(Application.OpenForms.OfType<DevicePathForm>());
                dp.Close();
            }
        }
    }
}
