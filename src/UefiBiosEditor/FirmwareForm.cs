/*
 * Loads UEFI firmware images into tabs, one UefiUserControl per tab, and routes menu, toolbar,
 * keyboard and mouse commands to the control in the selected tab. Files from the Open dialog or a
 * drag-and-drop are read and parsed on a BackgroundWorker thread. The completion handler then adds
 * the parsed image to FirmwareImageList and builds its tab on the UI thread. The Current*
 * properties resolve the selected tab to its control, image, NV store and CurrentDellVariable
 * store. The other handlers go through these properties. The variable filter items and toolbar
 * buttons hold the filter state, and a filter click reloads the variable view in every tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Uefi;
using Be.Windows.Forms;

namespace UefiBiosEditor
{
    public partial class FirmwareForm : Form
    {
        #region Constructor
        public FirmwareForm()
        {
            InitializeComponent();

            this.AllowDrop = true;
            this.DragEnter += new DragEventHandler(this.FirmwareForm_DragEnter);
            this.DragDrop += new DragEventHandler(this.FirmwareForm_DragDrop);

            // Publishes this form through the static Instance property, so code without a
            // reference to the window can reach its state; TsmiMainBootOption_Click reads NV
            // storage through it.
            Instance = this;

            FirmwareImageList = new List<EfiFirmwareImage>();

            // The find dialog is created once and kept for the life of the form, so the keyword
            // and options stay between searches; FindInHex reads them again each time F3 is
            // pressed.
            findForm = new FindForm();
            findForm.StartPosition = FormStartPosition.CenterParent;
            findForm.ShowInTaskbar = false;

            ifrFromTextForm = new IfrFromTextForm();
            ifrFromTextForm.ShowInTaskbar = false;

            tsmiMainOpen.Click += new EventHandler(this.tsmiMainOpen_Click);
            tsmiMainSave.Click += new EventHandler(this.tsmiMainSave_Click);
            tsmiMainExit.Click += new EventHandler(this.tsmiMainExit_Click);
            tsmiMainFind.Click += new EventHandler(this.tsmiMainFind_Click);
            tsmiMainGoToOffset.Click += new EventHandler(this.tsmiMainGoToOffset_Click);
            tsmiMainReclaimVariable.Click += new EventHandler(this.tsmiMainReclaimVariable_Click);
            tsmiMainReclaimDellVariable.Click += new EventHandler(this.TsmiMainReclaimDellVariable_Click);
            tsmiMainSettings.Click += new EventHandler(this.tsmiMainSettings_Click);
            tsmiMainIfrFromText.Click += new EventHandler(this.TsmiMainIfrFromText_Click);
            tsmiMainIfrFromBinary.Click += new EventHandler(this.TsmiMainIfrFromBinary_Click);
            tsmiMainDevicePath.Click += new EventHandler(this.TsmiMainDevicePath_Click);
            tsmiMainBootOption.Click += new EventHandler(this.TsmiMainBootOption_Click);
            tsmiMainVariableCompare.Click += new EventHandler(this.TsmiMainVariableCompare_Click);
            tsmiMainAbout.Click += new EventHandler(this.tsmiMainAbout_Click);
            // Both the menu item and the toolbar button of each attribute feed the same
            // CheckedChanged handler, which copies the new state to its twin. The Click handler
            // then reloads the variable trees with the updated filters.
            tsmiMainBs.CheckedChanged += new EventHandler(this.tsmiMainVariableFilter_CheckedChanged);
            tsmiMainRt.CheckedChanged += new EventHandler(this.tsmiMainVariableFilter_CheckedChanged);
            tsmiMainBs.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsmiMainRt.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsmiMainHeaderValidOnly.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsmiMainAdded.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsmiMainInDeletedTransition.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsmiMainDeleted.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsmiMainValid.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsmiMainInvalid.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tscbSearch.KeyDown += new KeyEventHandler(this.tscbSearch_KeyDown);
            tscbSearch.SelectedIndexChanged += new EventHandler(this.tscbSearch_SelectedIndexChanged);
            tsbAttributeBs.CheckedChanged += new EventHandler(this.tsmiMainVariableFilter_CheckedChanged);
            tsbAttributeRt.CheckedChanged += new EventHandler(this.tsmiMainVariableFilter_CheckedChanged);
            tsbAttributeBs.Click += new EventHandler(this.tsmiMainVariableFilter_Click);
            tsbAttributeRt.Click += new EventHandler(this.tsmiMainVariableFilter_Click);

            tabControl1.SelectedIndexChanged += new EventHandler(this.TabControl1_SelectedIndexChanged);
            tabControl1.MouseClick += new MouseEventHandler(this.TabControl1_MouseClick);
            tabControl1.MouseWheel += new MouseEventHandler(this.TabControl1_MouseWheel);

            // Image-dependent commands start disabled, because FirmwareImageList is empty until
            // the first background load completes.
            EnableControls(false);

            // Both items start hidden; BackgroundWorker_RunWorkerCompleted shows the reclaim item
            // once a loaded image exposes a CurrentDellVariable store.
            tsmiMainReclaimDellVariable.Visible = false;
            tsmiMainSettings.Visible = false;
        }
        #endregion

        #region Member
        private FindForm findForm;
        private IfrFromTextForm ifrFromTextForm;
        #endregion

        #region Property
        public static FirmwareForm Instance { get; set; }

        public List<EfiFirmwareImage> FirmwareImageList { get; internal set; }

        public string DefaultLanguage = "en-US";
        public string CurrentLanguage = "en-US";
        #endregion

        #region Event Handler
        /// <summary>
        /// Toggles only the commands that need a loaded image. Open, Exit, the IFR tools, Device
        /// Path and About stay usable with no tab open.
        /// </summary>
        internal void EnableControls(bool enable)
        {
            tsmiMainSave.Enabled = enable;
            tsmiMainFind.Enabled = enable;
            tsmiMainGoToOffset.Enabled = enable;
            tsmiMainReclaimVariable.Enabled = enable;
            tsmiMainReclaimDellVariable.Enabled = enable;
            tsmiMainBootOption.Enabled = enable;
            tsmiMainVariableCompare.Enabled = enable;
        }

        void FirmwareForm_DragEnter(object sender, DragEventArgs e)
        {
            // Without setting Effect the drop is refused, so only file-list drags are accepted;
            // other data formats leave Effect at None.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        void FirmwareForm_DragDrop(object sender, DragEventArgs e)
        {
            // Each dropped path starts its own background load, so several files load at once and
            // their tabs may appear in any order.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

            foreach (var file in files)
            {
                OpenFirmwareImageFromPath(file);
            }
        }

        void tsmiMainOpen_Click(object sender, EventArgs e)
        {
            // Clearing FileName keeps the dialog from showing its designer default name or the
            // last chosen file.
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                OpenFirmwareImageFromPath(openFileDialog1.FileName);
            }
        }

        void tsmiMainSave_Click(object sender, EventArgs e)
        {
            if (CurrentFirmwareImage == null) return;

            BinaryWriter bw = null;
            saveFileDialog1.FileName = "";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The logged time covers the rebuild and the write, but not the time the save
                // dialog was open.
                TimeSpan startTime = new TimeSpan(DateTime.Now.Ticks);

                // The saved file is the rebuilt image, not the bytes originally read, so reclaims
                // and edits are included. It is built before the file is opened: variables that no
                // longer fit in their store are reported, and the file is left as it was.
                byte[] image;
                try
                {
                    image = CurrentFirmwareImage.Build();
                }
                catch (InvalidOperationException ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // BinaryWriter wraps the dialog's stream, and Close in the finally block also
                // closes that stream, so a failed write does not leave the file open.
                bw = new BinaryWriter(saveFileDialog1.OpenFile());
                try
                {
                    bw.Write(image);
                    bw.Flush();
                }
                finally
                {
                    bw.Close();
                }

                TimeSpan doneTime = new TimeSpan(DateTime.Now.Ticks);
                Log("Save " + saveFileDialog1.FileName + ": "
                    + (doneTime - startTime).TotalMilliseconds.ToString() + " ms.");
            }
        }

        void tsmiMainExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        void tsmiMainFind_Click(object sender, EventArgs e)
        {
            // Reads GetCurrentHexBox from the selected tab's control; when it yields no hex view
            // the find dialog is not shown.
            if (CurrentUefiUserControl.GetCurrentHexBox == null) return;

            FormCollection fc = Application.OpenForms;
            // If the find dialog is still among the open forms it is only made visible again;
            // calling Show a second time on the same form would reassign its owner.
            foreach (Form frm in fc)
            {
                if (frm == findForm)
                {
                    findForm.Visible = true;
                    return;
                }
            }

            findForm.Show(this);
        }

        void tsmiMainGoToOffset_Click(object sender, EventArgs e)
        {
            HexBox hexBox = CurrentUefiUserControl.GetCurrentHexBox;
            if (hexBox == null) return;

            var dialog = new GoToOffsetForm();
            dialog.ShowInTaskbar = false;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The offset is applied only if it lies inside the data, e.g. with a 0x1000-byte
                // provider an offset of 0x0FFF is accepted and 0x1000 is ignored silently.
                if (hexBox.ByteProvider.Length > dialog.GetOffset())
                {
                    hexBox.SelectionStart = dialog.GetOffset();
                    hexBox.Focus();
                }
            }
            // The dialog is disposed explicitly because a form shown with ShowDialog is not
            // disposed when it closes.
            dialog.Dispose();
        }

        void tsmiMainReclaimVariable_Click(object sender, EventArgs e)
        {
            if (CurrentNvStorage == null) return;

            if (MessageBox.Show("Do you want to perform Variable reclaim?", "Reclaim",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
            {
                // The reclaim runs first, then the variable list and NV storage view are rebuilt,
                // so the tab shows the compacted store rather than stale entries.
                CurrentNvStorage.Reclaim();
                CurrentUefiUserControl.LoadVariable();
                CurrentUefiUserControl.RefreshNvStorage(CurrentNvStorage);
            }
        }

        void TsmiMainReclaimDellVariable_Click(object sender, EventArgs e)
        {
            if (CurrentDellVariable == null) return;

            if (MessageBox.Show("Do you want to perform Dell Variable reclaim?", "Reclaim",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
            {
                // Same reclaim flow for the CurrentDellVariable store; afterwards its variables
                // are reloaded and the file tree refreshed.
                CurrentDellVariable.Reclaim();
                CurrentUefiUserControl.LoadDellVariable();
                CurrentUefiUserControl.RefreshFileTree();
            }
        }

        /// <summary>
        /// Keeps each menu item and its toolbar twin in step through VariableBsChecked and
        /// VariableRtChecked, whose setters write both items. The chain ends because the second
        /// write gives the twin the value it already has, and the Checked setter raises
        /// CheckedChanged only on a real change.
        /// </summary>
        void tsmiMainVariableFilter_CheckedChanged(object sender, EventArgs e)
        {
            if (sender == tsmiMainBs)
            {
                VariableBsChecked = tsmiMainBs.Checked;
            }
            else if (sender == tsmiMainRt)
            {
                VariableRtChecked = tsmiMainRt.Checked;
            }
            else if (sender == tsbAttributeBs)
            {
                VariableBsChecked = tsbAttributeBs.Checked;
            }
            else if (sender == tsbAttributeRt)
            {
                VariableRtChecked = tsbAttributeRt.Checked;
            }
        }

        /// <summary>
        /// With CheckOnClick the item's Checked state is toggled before Click is raised, so
        /// LoadVariable already sees the new filter. Every tab is reloaded because all tabs share
        /// these filter items.
        /// </summary>
        void tsmiMainVariableFilter_Click(object sender, EventArgs e)
        {
            // Refresh Variable tree
            foreach (TabPage tab in tabControl1.TabPages)
            {
                ((UefiUserControl)tab.Controls[0]).LoadVariable();
            }
        }

        void TsmiMainIfrFromText_Click(object sender, EventArgs e)
        {
            if (ifrFromTextForm.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog text is converted to bytes and parsed as HII data with no surrounding
                // package. A tab built here is not added to FirmwareImageList, so closing it
                // leaves the list unchanged.
                byte[] parserData = CommonMethod.StringToByteArray(ifrFromTextForm.GetIfrText);
                List<BrowserStorage> browserStorageList = new List<BrowserStorage>();
                EfiHii efiHii = new EfiHii(parserData, null, browserStorageList);

                // The control is put into the tab and the tab into the TabControl before Construct
                // runs, so it is built with its final docking and parent.
                TabPage tabPage = new TabPage("VFR");
                UefiUserControl uefiUserControl = new UefiUserControl();
                uefiUserControl.Dock = DockStyle.Fill;
                tabPage.Controls.Add(uefiUserControl);

                tabControl1.TabPages.Add(tabPage);
                uefiUserControl.Construct(efiHii);
                tabControl1.SelectedTab = tabPage;
            }
        }

        void TsmiMainIfrFromBinary_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Reads the whole file into memory and parses it with the two-argument EfiHii
                // constructor. This path does not use the form-text conversion of
                // TsmiMainIfrFromText_Click.
                BinaryReader br = new BinaryReader(openFileDialog1.OpenFile());
                byte[] parserData = br.ReadBytes((int)br.BaseStream.Length);
                br.Close();
                List<BrowserStorage> browserStorageList = new List<BrowserStorage>();
                EfiHii efiHii = new EfiHii(parserData, browserStorageList);

                TabPage tabPage = new TabPage(Path.GetFileName(openFileDialog1.FileName));
                UefiUserControl uefiUserControl = new UefiUserControl();
                uefiUserControl.Dock = DockStyle.Fill;
                tabPage.Controls.Add(uefiUserControl);

                tabControl1.TabPages.Add(tabPage);
                uefiUserControl.Construct(efiHii);
                tabControl1.SelectedTab = tabPage;
            }
        }

        void TsmiMainDevicePath_Click(object sender, EventArgs e)
        {
            bool isOpened = false;

            // Check if DevicePathForm is exist.
            FormCollection fc = Application.OpenForms;
            // The open device-path window is found by its Name string, so at most one is created
            // by this handler. An existing one is only brought to the front.
            foreach (Form frm in fc)
            {
                if (frm.Name == "DevicePathForm")
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.BringToFront();

                    isOpened = true;
                }
            }

            // Open DevicePathForm
            if (isOpened == false)
            {
                DevicePathForm dpForm = new DevicePathForm();
                dpForm.ShowInTaskbar = false;
                // Shown modeless without an owner, so it stays open and independent while the main
                // form is used.
                dpForm.Show();
            }
        }

        private void TsmiMainBootOption_Click(object sender, EventArgs e)
        {
            // The boot option dialog is opened only when the selected tab has NV storage holding a
            // BootOrder variable under the global variable GUID. Otherwise an error box is shown
            // and nothing opens.
            if (Instance.CurrentNvStorage == null)
            {
                MessageBox.Show("There is no NvStorage!", "Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                return;
            }

            EfiVariable bootOrder = Instance.CurrentNvStorage.GetVariable("BootOrder", EfiVariable.EfiGlobalVariableGuid);
            if (bootOrder == null)
            {
                MessageBox.Show("There is no BootOrder!", "Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                return;
            }

            var dialog = new BootOptionForm();
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog(this);
        }

        void TsmiMainVariableCompare_Click(object sender, EventArgs e)
        {
            // The compare dialog is modal. After it closes, the current tab's variables are
            // reloaded and every tab's file tree is refreshed, so changes made in the dialog
            // appear everywhere.
            var dialog = new VariableCompareForm();
            dialog.ShowInTaskbar = false;
            dialog.ShowDialog(this);
            CurrentUefiUserControl.LoadVariable();

            foreach (TabPage tab in tabControl1.TabPages)
            {
                var uc = (UefiUserControl)tab.Controls[0];
                uc.RefreshFileTree();
            }
        }

        void tsmiMainSettings_Click(object sender, EventArgs e)
        {
        }

        void tsmiMainAbout_Click(object sender, EventArgs e)
        {
            // The release date shown is the last write time of the running assembly file,
            // formatted as month/day/year.
            var releaseDate = File.GetLastWriteTime(GetType().Assembly.Location);
            MessageBox.Show(string.Format("Release Date: \n{0}\n\nDeveloped by Bratador\n{1}",
                releaseDate.ToString("MM/dd/yyyy"),
                "http://ixdarix.example/"), "About",
                            MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        void tscbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the search in the selected tab. A non-empty keyword is removed and
            // re-added, so the history has no duplicates and the latest search sits last; e.g.
            // history [a, b] after searching a becomes [b, a].
            if (e.KeyCode == Keys.Enter)
            {
                if (CurrentUefiUserControl == null) return;
                CurrentUefiUserControl.SearchByKeyword(tscbSearch.Text);
                if (tscbSearch.Text.Length != 0)
                {
                    tscbSearch.Items.Remove(tscbSearch.Text);
                    tscbSearch.Items.Add(tscbSearch.Text);
                }
            }
        }

        /// <summary>
        /// Picking an entry from the history list repeats that search at once, without pressing
        /// Enter.
        /// </summary>
        void tscbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CurrentUefiUserControl == null) return;
            CurrentUefiUserControl.SearchByKeyword(tscbSearch.Text);
        }

        void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The title is rebuilt from the fixed name each time, so tab names never pile up; with
            // no tab selected it falls back to the bare name.
            this.Text = "UEFI BIOS Editor";
            if (tabControl1.SelectedTab != null)
            {
                this.Text += " - " + tabControl1.SelectedTab.Text;
            }
        }

        void TabControl1_MouseClick(object sender, MouseEventArgs e)
        {
            // A middle click closes the tab whose header contains the pointer, found by
            // intersecting each header rectangle with a 1x1 rectangle at the click point. The
            // tab's image leaves FirmwareImageList, and the page is disposed with its control.
            if (e.Clicks > 0 && e.Button == MouseButtons.Middle)
            {
                Rectangle r = new Rectangle(e.X, e.Y, 1, 1);
                for (int i = 0; i < this.tabControl1.TabCount; i++)
                {
                    if (this.tabControl1.GetTabRect(i).IntersectsWith(r))
                    {
                        TabPage page = this.tabControl1.TabPages[i];
                        var uefiUserControl = (UefiUserControl)page.Controls[0];
                        FirmwareImageList.Remove(uefiUserControl.FirmwareImage);
                        this.tabControl1.TabPages.RemoveAt(i);
                        page.Dispose();
                        break;
                    }
                }

                // Image commands are disabled once the last image is gone; the check also runs
                // when the click hit no header.
                if (this.FirmwareImageList.Count == 0)
                {
                    EnableControls(false);
                }
            }
        }

        void TabControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel changes tabs only when the pointer is over a tab header. A positive delta
            // moves one tab left and a negative one moves right, clamped at the ends; e.g. with 3
            // tabs and index 2, scrolling down leaves index 2.
            Rectangle r = new Rectangle(e.X, e.Y, 1, 1);
            for (int i = 0; i < this.tabControl1.TabCount; i++)
            {
                if (this.tabControl1.GetTabRect(i).IntersectsWith(r))
                {
                    if (e.Delta > 0)
                    {
                        if (tabControl1.SelectedIndex > 0) tabControl1.SelectedIndex--;
                    }
                    else if (e.Delta < 0) 
                    {
                        if (tabControl1.SelectedIndex + 1 < tabControl1.TabCount) tabControl1.SelectedIndex++;
                    }
                    break;
                }
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Carries the parsed image and its load time in milliseconds from the worker thread to the
        /// completion handler through e.Result.
        /// </summary>
        private class BackgroundWorkerResult
        {
            public EfiFirmwareImage Image { get; set; }
            public int Time { get; set; }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it reads the file and parses it without touching any
        /// control. The FileShare.Read open lets other programs keep reading the file. An exception
        /// here is not thrown to the caller; it arrives as e.Error in the completion handler.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            TimeSpan startTime = new TimeSpan(DateTime.Now.Ticks);

            string path = (string)e.Argument;
            BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
            string fileName = Path.GetFileName(path);
            byte[] imageBuffer = br.ReadBytes((int)br.BaseStream.Length);
            br.Close();
            EfiFirmwareImage image = new EfiFirmwareImage(imageBuffer);
            image.FileName = fileName;

            TimeSpan doneTime = new TimeSpan(DateTime.Now.Ticks);

            var backgroundWorkerResult = new BackgroundWorkerResult();
            backgroundWorkerResult.Image = image;
            // The time covers reading and parsing only; tab construction in the completion handler
            // is not included.
            backgroundWorkerResult.Time = (int)(doneTime - startTime).TotalMilliseconds;
            e.Result = backgroundWorkerResult;
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender,
                System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A file that could not be read or parsed gives no result, only the error.
            if (e.Error != null)
            {
                Log("Open failed: " + e.Error.Message);
                return;
            }
            // From here on the handler runs on the UI thread that started the worker, so it may
            // create tabs and controls directly.
            var data = (BackgroundWorkerResult)e.Result;
            // The image is added to the list here, on the UI thread, when parsing finishes. The
            // list therefore follows completion order, not the order the files were opened or
            // dropped.
            FirmwareImageList.Add(data.Image);

            // Add a tab and show firmware Image.
            TabPage tabPage = new TabPage(data.Image.FileName);
            UefiUserControl uefiUserControl = new UefiUserControl();
            uefiUserControl.Dock = DockStyle.Fill;
            tabPage.Controls.Add(uefiUserControl);
            tabControl1.TabPages.Add(tabPage);
            uefiUserControl.Construct(data.Image);
            tabControl1.SelectedTab = tabPage;

            //
            // The following code must be put below GUI constructed
            //
            if (uefiUserControl.CurrentDellVariable != null)
                tsmiMainReclaimDellVariable.Visible = true;

            // Enable GUI controls related to FW Image
            EnableControls(true);

            // Input log message
            Log("Open " + data.Image.FileName + ": " + data.Time.ToString() + " ms.");
            // Only the firmware volumes at the top level of the image are counted; nested volumes
            // are not included.
            Log("Found " + data.Image.FirmwareVolumes.Count.ToString() + " FVs in root.");
        }

        /// <summary>
        /// Returns as soon as the worker starts, so the true result says nothing about success. A
        /// read or parse failure shows up later as an "Open failed" log line.
        /// </summary>
        bool OpenFirmwareImageFromPath(string path)
        {
            Log("Opening " + Path.GetFileName(path) + "...");

            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(BackgroundWorker_DoWork);
            bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
            bw.RunWorkerAsync(path);

            return true;
        }

        /// <summary>
        /// F3 is caught at form level before the focused control sees it. The last find is repeated
        /// from anywhere in the window without reopening the find dialog.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F3)
            {
                FindInHex();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Searches the selected tab's hex view with the find dialog's keyword and options. An
        /// empty keyword or unparsable hex text returns without searching. Text mode uses the
        /// keyword as typed, and hex mode uses the converted bytes.
        /// </summary>
        public void FindInHex()
        {
            if (findForm.GetKeyword() == string.Empty) return;

            FindOptions options = new FindOptions();
            options.MatchCase = findForm.MatchCase;
            options.Type = findForm.FindType;

            if (options.Type == FindType.Text)
            {
                options.Text = findForm.GetKeyword();
            }
            else if (options.Type == FindType.Hex)
            {
                byte[] hex = CommonMethod.ConvertHexToBytes(findForm.GetKeyword());
                if (hex == null) return;
                options.Hex = hex;
            }

            HexBox hexBox = CurrentUefiUserControl?.GetCurrentHexBox;
            if (hexBox == null) return;
            // The first search runs from the current selection. If it fails, the search wraps to
            // offset 0 once. If that also fails the caret goes back to its old place, e.g. a caret
            // at 0x500 stays at 0x500 when the pattern is absent.
            long position = hexBox.Find(options);
            Debug.WriteLine("Find: " + position, "FindInHex()");
            if (position == -1)
            {
                long selectionStart = hexBox.SelectionStart;
                hexBox.SelectionStart = 0;
                position = hexBox.Find(options);
                Debug.WriteLine("Find: " + position, "FindInHex()");
                if (position == -1)
                {
                    hexBox.SelectionStart = selectionStart;
                }
            }
        }

        /// <summary>
        /// Relies on every tab holding a UefiUserControl as its first control, which each
        /// tab-creating method here keeps; null means no tab is selected.
        /// </summary>
        public UefiUserControl CurrentUefiUserControl
        {
            get
            {
                if (tabControl1.SelectedTab == null)
                {
                    return null;
                }

                return (UefiUserControl)tabControl1.SelectedTab.Controls[0];
            }
        }

        /// <summary>
        /// Yields null when no tab is open; the Save handler relies on this to do nothing.
        /// </summary>
        public EfiFirmwareImage CurrentFirmwareImage
        {
            get
            {
                if (CurrentUefiUserControl == null)
                {
                    return null;
                }

                return CurrentUefiUserControl.FirmwareImage;
            }
        }

        public INvStorage CurrentNvStorage
        {
            get
            {
                if (CurrentUefiUserControl == null)
                {
                    return null;
                }

                return CurrentUefiUserControl.CurrentNvStorage;
            }
        }

        public DellVariable2 CurrentDellVariable
        {
            get
            {
                if (CurrentUefiUserControl == null)
                {
                    return null;
                }

                return CurrentUefiUserControl.CurrentDellVariable;
            }
        }

        /// <summary>
        /// Selecting the new last item scrolls the list so the latest message is visible, and
        /// resetting to -1 then removes the highlight.
        /// </summary>
        public void Log(string log)
        {
            lbFwLog.Items.Add(log);
            lbFwLog.SelectedIndex = lbFwLog.Items.Count - 1;
            lbFwLog.SelectedIndex = -1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The getter reads only the menu item. The setter writes both the menu item and the
        /// toolbar button, so the two controls always report the same filter.
        /// </summary>
        public bool VariableBsChecked
        {
            get
            {
                return tsmiMainBs.Checked;
            }
            set
            {
                tsmiMainBs.Checked = value;
                tsbAttributeBs.Checked = value;
            }
        }

        public bool VariableRtChecked
        {
            get
            {
                return tsmiMainRt.Checked;
            }
            set
            {
                tsmiMainRt.Checked = value;
                tsbAttributeRt.Checked = value;
            }
        }

        /// <summary>
        /// The remaining filters exist only as menu items, so each getter reads its item directly;
        /// all start checked, so nothing is filtered out until the user unchecks an item.
        /// </summary>
        public bool VariableHeaderValidOnlyChecked
        {
            get { return tsmiMainHeaderValidOnly.Checked; }
        }

        public bool VariableAddedChecked
        {
            get { return tsmiMainAdded.Checked; }
        }

        public bool VariableInDeletedTransitionChecked
        {
            get { return tsmiMainInDeletedTransition.Checked; }
        }

        public bool VariableDeletedChecked
        {
            get { return tsmiMainDeleted.Checked; }
        }

        public bool VariableValidChecked
        {
            get { return tsmiMainValid.Checked; }
        }

        public bool VariableInvalidChecked
        {
            get { return tsmiMainInvalid.Checked; }
        }
        #endregion

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components; it is disposed only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
