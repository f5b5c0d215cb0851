namespace UefiBiosEditor
{
    partial class FirmwareForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMainExit = new System.Windows.Forms.ToolStripMenuItem();
            this.editEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainFind = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainGoToOffset = new System.Windows.Forms.ToolStripMenuItem();
            this.viewVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainVariable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainBs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainRt = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMainHeaderValidOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainAdded = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainInDeletedTransition = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainDeleted = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMainValid = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainInvalid = new System.Windows.Forms.ToolStripMenuItem();
            this.buildBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainReclaim = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainReclaimVariable = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainReclaimDellVariable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainIfrFromText = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainIfrFromBinary = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMainDevicePath = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMainBootOption = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMainVariableCompare = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMainSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.helpHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tscbSearch = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tsbAttributeBs = new System.Windows.Forms.ToolStripButton();
            this.tsbAttributeRt = new System.Windows.Forms.ToolStripButton();
            this.vToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.lbFwLog = new System.Windows.Forms.ListBox();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editEToolStripMenuItem,
            this.viewVToolStripMenuItem,
            this.buildBToolStripMenuItem,
            this.toolsTToolStripMenuItem,
            this.helpHToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1424, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainOpen,
            this.tsmiMainSave,
            this.toolStripSeparator5,
            this.tsmiMainExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.fileToolStripMenuItem.Text = "File(&F)";
            // 
            // tsmiMainOpen
            // 
            this.tsmiMainOpen.Name = "tsmiMainOpen";
            this.tsmiMainOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.tsmiMainOpen.Size = new System.Drawing.Size(163, 22);
            this.tsmiMainOpen.Text = "Open(&O)";
            // 
            // tsmiMainSave
            // 
            this.tsmiMainSave.Name = "tsmiMainSave";
            this.tsmiMainSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.tsmiMainSave.Size = new System.Drawing.Size(163, 22);
            this.tsmiMainSave.Text = "Save(&S)";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(160, 6);
            // 
            // tsmiMainExit
            // 
            this.tsmiMainExit.Name = "tsmiMainExit";
            this.tsmiMainExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.tsmiMainExit.Size = new System.Drawing.Size(163, 22);
            this.tsmiMainExit.Text = "Exit(&X)";
            // 
            // editEToolStripMenuItem
            // 
            this.editEToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainFind,
            this.tsmiMainGoToOffset});
            this.editEToolStripMenuItem.Name = "editEToolStripMenuItem";
            this.editEToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.editEToolStripMenuItem.Text = "Edit(&E)";
            // 
            // tsmiMainFind
            // 
            this.tsmiMainFind.Name = "tsmiMainFind";
            this.tsmiMainFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.tsmiMainFind.Size = new System.Drawing.Size(197, 22);
            this.tsmiMainFind.Text = "Find(&F)";
            // 
            // tsmiMainGoToOffset
            // 
            this.tsmiMainGoToOffset.Name = "tsmiMainGoToOffset";
            this.tsmiMainGoToOffset.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.tsmiMainGoToOffset.Size = new System.Drawing.Size(197, 22);
            this.tsmiMainGoToOffset.Text = "Go To Offset(&G)";
            // 
            // viewVToolStripMenuItem
            // 
            this.viewVToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainVariable});
            this.viewVToolStripMenuItem.Name = "viewVToolStripMenuItem";
            this.viewVToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
            this.viewVToolStripMenuItem.Text = "View(&V)";
            // 
            // tsmiMainVariable
            // 
            this.tsmiMainVariable.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainBs,
            this.tsmiMainRt,
            this.toolStripSeparator1,
            this.tsmiMainHeaderValidOnly,
            this.tsmiMainAdded,
            this.tsmiMainInDeletedTransition,
            this.tsmiMainDeleted,
            this.toolStripSeparator3,
            this.tsmiMainValid,
            this.tsmiMainInvalid});
            this.tsmiMainVariable.Name = "tsmiMainVariable";
            this.tsmiMainVariable.Size = new System.Drawing.Size(115, 22);
            this.tsmiMainVariable.Text = "Variable";
            // 
            // tsmiMainBs
            // 
            this.tsmiMainBs.Checked = true;
            this.tsmiMainBs.CheckOnClick = true;
            this.tsmiMainBs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainBs.Name = "tsmiMainBs";
            this.tsmiMainBs.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainBs.Text = "BS";
            // 
            // tsmiMainRt
            // 
            this.tsmiMainRt.Checked = true;
            this.tsmiMainRt.CheckOnClick = true;
            this.tsmiMainRt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainRt.Name = "tsmiMainRt";
            this.tsmiMainRt.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainRt.Text = "RT";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(178, 6);
            // 
            // tsmiMainHeaderValidOnly
            // 
            this.tsmiMainHeaderValidOnly.Checked = true;
            this.tsmiMainHeaderValidOnly.CheckOnClick = true;
            this.tsmiMainHeaderValidOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainHeaderValidOnly.Name = "tsmiMainHeaderValidOnly";
            this.tsmiMainHeaderValidOnly.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainHeaderValidOnly.Text = "Header Valid Only";
            // 
            // tsmiMainAdded
            // 
            this.tsmiMainAdded.Checked = true;
            this.tsmiMainAdded.CheckOnClick = true;
            this.tsmiMainAdded.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainAdded.Name = "tsmiMainAdded";
            this.tsmiMainAdded.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainAdded.Text = "Added";
            // 
            // tsmiMainInDeletedTransition
            // 
            this.tsmiMainInDeletedTransition.Checked = true;
            this.tsmiMainInDeletedTransition.CheckOnClick = true;
            this.tsmiMainInDeletedTransition.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainInDeletedTransition.Name = "tsmiMainInDeletedTransition";
            this.tsmiMainInDeletedTransition.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainInDeletedTransition.Text = "In Deleted Transition";
            // 
            // tsmiMainDeleted
            // 
            this.tsmiMainDeleted.Checked = true;
            this.tsmiMainDeleted.CheckOnClick = true;
            this.tsmiMainDeleted.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainDeleted.Name = "tsmiMainDeleted";
            this.tsmiMainDeleted.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainDeleted.Text = "Deleted";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(178, 6);
            // 
            // tsmiMainValid
            // 
            this.tsmiMainValid.Checked = true;
            this.tsmiMainValid.CheckOnClick = true;
            this.tsmiMainValid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainValid.Name = "tsmiMainValid";
            this.tsmiMainValid.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainValid.Text = "Valid";
            // 
            // tsmiMainInvalid
            // 
            this.tsmiMainInvalid.Checked = true;
            this.tsmiMainInvalid.CheckOnClick = true;
            this.tsmiMainInvalid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiMainInvalid.Name = "tsmiMainInvalid";
            this.tsmiMainInvalid.Size = new System.Drawing.Size(181, 22);
            this.tsmiMainInvalid.Text = "Invalid";
            // 
            // buildBToolStripMenuItem
            // 
            this.buildBToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainReclaim});
            this.buildBToolStripMenuItem.Name = "buildBToolStripMenuItem";
            this.buildBToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.buildBToolStripMenuItem.Text = "Build(&B)";
            // 
            // tsmiMainReclaim
            // 
            this.tsmiMainReclaim.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainReclaimVariable,
            this.tsmiMainReclaimDellVariable});
            this.tsmiMainReclaim.Name = "tsmiMainReclaim";
            this.tsmiMainReclaim.Size = new System.Drawing.Size(116, 22);
            this.tsmiMainReclaim.Text = "Reclaim";
            // 
            // tsmiMainReclaimVariable
            // 
            this.tsmiMainReclaimVariable.Name = "tsmiMainReclaimVariable";
            this.tsmiMainReclaimVariable.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.tsmiMainReclaimVariable.Size = new System.Drawing.Size(171, 22);
            this.tsmiMainReclaimVariable.Text = "Variable(&R)";
            // 
            // tsmiMainReclaimDellVariable
            // 
            this.tsmiMainReclaimDellVariable.Name = "tsmiMainReclaimDellVariable";
            this.tsmiMainReclaimDellVariable.Size = new System.Drawing.Size(171, 22);
            this.tsmiMainReclaimDellVariable.Text = "Dell Variable";
            // 
            // toolsTToolStripMenuItem
            // 
            this.toolsTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainIfrFromText,
            this.tsmiMainIfrFromBinary,
            this.toolStripSeparator4,
            this.tsmiMainDevicePath,
            this.toolStripSeparator6,
            this.tsmiMainBootOption,
            this.toolStripSeparator2,
            this.tsmiMainVariableCompare,
            this.toolStripSeparator7,
            this.tsmiMainSettings});
            this.toolsTToolStripMenuItem.Name = "toolsTToolStripMenuItem";
            this.toolsTToolStripMenuItem.Size = new System.Drawing.Size(60, 20);
            this.toolsTToolStripMenuItem.Text = "Tools(&T)";
            // 
            // tsmiMainIfrFromText
            // 
            this.tsmiMainIfrFromText.Name = "tsmiMainIfrFromText";
            this.tsmiMainIfrFromText.Size = new System.Drawing.Size(182, 22);
            this.tsmiMainIfrFromText.Text = "IFR From Text(&T)";
            // 
            // tsmiMainIfrFromBinary
            // 
            this.tsmiMainIfrFromBinary.Name = "tsmiMainIfrFromBinary";
            this.tsmiMainIfrFromBinary.Size = new System.Drawing.Size(182, 22);
            this.tsmiMainIfrFromBinary.Text = "IFR From Binary(&B)";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(179, 6);
            // 
            // tsmiMainDevicePath
            // 
            this.tsmiMainDevicePath.Name = "tsmiMainDevicePath";
            this.tsmiMainDevicePath.Size = new System.Drawing.Size(182, 22);
            this.tsmiMainDevicePath.Text = "Device Path(&D)";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(179, 6);
            // 
            // tsmiMainBootOption
            // 
            this.tsmiMainBootOption.Name = "tsmiMainBootOption";
            this.tsmiMainBootOption.Size = new System.Drawing.Size(182, 22);
            this.tsmiMainBootOption.Text = "Boot Option(&O)";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(179, 6);
            // 
            // tsmiMainVariableCompare
            // 
            this.tsmiMainVariableCompare.Name = "tsmiMainVariableCompare";
            this.tsmiMainVariableCompare.Size = new System.Drawing.Size(182, 22);
            this.tsmiMainVariableCompare.Text = "Variable Compare(&V)";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(179, 6);
            // 
            // tsmiMainSettings
            // 
            this.tsmiMainSettings.Name = "tsmiMainSettings";
            this.tsmiMainSettings.Size = new System.Drawing.Size(182, 22);
            this.tsmiMainSettings.Text = "Settings(&S)";
            // 
            // helpHToolStripMenuItem
            // 
            this.helpHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMainAbout});
            this.helpHToolStripMenuItem.Name = "helpHToolStripMenuItem";
            this.helpHToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.helpHToolStripMenuItem.Text = "Help(&H)";
            // 
            // tsmiMainAbout
            // 
            this.tsmiMainAbout.Name = "tsmiMainAbout";
            this.tsmiMainAbout.Size = new System.Drawing.Size(123, 22);
            this.tsmiMainAbout.Text = "About(&A)";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "bin";
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Binary File|*.bin;*.rom;*.fd;*.cap;*.efi|All Files|*.*";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "bin";
            this.saveFileDialog1.Filter = "Binary File|*.bin|All Files|*.*";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tscbSearch,
            this.toolStripLabel2,
            this.tsbAttributeBs,
            this.tsbAttributeRt});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1424, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(45, 22);
            this.toolStripLabel1.Text = "Search:";
            // 
            // tscbSearch
            // 
            this.tscbSearch.Name = "tscbSearch";
            this.tscbSearch.Size = new System.Drawing.Size(150, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(62, 22);
            this.toolStripLabel2.Text = "Attributes:";
            // 
            // tsbAttributeBs
            // 
            this.tsbAttributeBs.Checked = true;
            this.tsbAttributeBs.CheckOnClick = true;
            this.tsbAttributeBs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbAttributeBs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAttributeBs.Image = ((System.Drawing.Image)(resources.GetObject("tsbAttributeBs.Image")));
            this.tsbAttributeBs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAttributeBs.Name = "tsbAttributeBs";
            this.tsbAttributeBs.Size = new System.Drawing.Size(23, 22);
            this.tsbAttributeBs.Text = "Boot Service Access";
            // 
            // tsbAttributeRt
            // 
            this.tsbAttributeRt.Checked = true;
            this.tsbAttributeRt.CheckOnClick = true;
            this.tsbAttributeRt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbAttributeRt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAttributeRt.Image = ((System.Drawing.Image)(resources.GetObject("tsbAttributeRt.Image")));
            this.tsbAttributeRt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAttributeRt.Name = "tsbAttributeRt";
            this.tsbAttributeRt.Size = new System.Drawing.Size(23, 22);
            this.tsbAttributeRt.Text = "Runtime Access";
            // 
            // vToolStripMenuItem
            // 
            this.vToolStripMenuItem.Name = "vToolStripMenuItem";
            this.vToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 49);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lbFwLog);
            this.splitContainer1.Size = new System.Drawing.Size(1424, 755);
            this.splitContainer1.SplitterDistance = 646;
            this.splitContainer1.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1424, 646);
            this.tabControl1.TabIndex = 4;
            // 
            // lbFwLog
            // 
            this.lbFwLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbFwLog.FormattingEnabled = true;
            this.lbFwLog.Location = new System.Drawing.Point(0, 0);
            this.lbFwLog.Name = "lbFwLog";
            this.lbFwLog.Size = new System.Drawing.Size(1424, 105);
            this.lbFwLog.TabIndex = 1;
            // 
            // FirmwareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1424, 804);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FirmwareForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UEFI BIOS Editor";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem editEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainHeaderValidOnly;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainAdded;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainInDeletedTransition;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainDeleted;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainBs;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainRt;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem helpHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainAbout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem buildBToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem toolsTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainSettings;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainValid;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainInvalid;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainOpen;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainExit;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tscbSearch;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainFind;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainGoToOffset;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainVariable;
        private System.Windows.Forms.ToolStripMenuItem vToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainIfrFromText;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainIfrFromBinary;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainBootOption;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainDevicePath;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainReclaim;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainReclaimVariable;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainReclaimDellVariable;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainVariableCompare;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ListBox lbFwLog;
        private System.Windows.Forms.ToolStripButton tsbAttributeBs;
        private System.Windows.Forms.ToolStripButton tsbAttributeRt;
    }
}
