/*
 * Embeds a parsed firmware image in a tabbed editor with tabs for the file tree, two kinds of
 * variable store, VFR/HII forms, PCD data, the FIT and microcodes. The constructor wires the event
 * handlers and hides every tab. Construct(EfiFirmwareImage) must run first: it stores the image,
 * builds the trees, picks the initial variable stores, and re-adds only the tabs that have data.
 * Selecting a node in tvFiles shows its bytes in a hex box and can switch CurrentNvStorage or
 * CurrentDellVariable, reloading the matching variable list. The hex-box handlers show the caret
 * offset, selection length and the bits of the byte under the caret.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;

namespace UefiBiosEditor
{
  public partial class UefiUserControl : UserControl
  {
    /// <summary>
    /// Set by Construct; every handler that reads it assumes Construct has already run, because
    /// nothing else assigns it.
    /// </summary>
    public Uefi.EfiFirmwareImage FirmwareImage { get; internal set; }
    /// <summary>
    /// The variable store whose variables the variable tab lists; Construct, tvFiles_AfterSelect
    /// and tsmiTvFilesReplace_Click set it before calling LoadVariable.
    /// </summary>
    public Uefi.INvStorage CurrentNvStorage { get; internal set; }
    /// <summary>
    /// Stays null when the image has no DellVariable2 binary region, and then Construct leaves its
    /// tab hidden.
    /// </summary>
    public Uefi.DellVariable2 CurrentDellVariable { get; internal set; }
    public string DefaultLanguage = "en-US";

    private List<TreeNode> searchFirmwareList = new List<TreeNode>();
    private List<ListViewItem> searchVariableList = new List<ListViewItem>();
    private List<ListViewItem> searchDellVariableList = new List<ListViewItem>();
    private List<TreeNode> searchVfrList = new List<TreeNode>();
    private int searchVfrStart = -1;

    /// <summary>
    /// Created in the constructor and installed as lvVariable.ListViewItemSorter, so the list's
    /// sort order comes from this object.
    /// </summary>
    VariableListViewColumnSorter lvVariableColumnSorter;
    /// <summary>
    /// Installed in the constructor as lvDellVariable.ListViewItemSorter.
    /// </summary>
    DellVariableListViewColumnSorter lvDellVariableColumnSorter;
    Uefi.EfiHii currentHii;

    private System.ComponentModel.IContainer components = null;

    private CheckBox cbStateHeaderValid;
    private TextBox txtVariableName;
    private Label label2;
    private Label label1;
    private GroupBox gbEdkVariableState;
    private CheckBox cbStateDeleted;
    private CheckBox cbStateInDeletedTransition;
    private CheckBox cbStateAdded;
    private CheckBox cbFlagsExtHeader;
    private CheckBox cbFlagsValid;
    private CheckBox cbFlagsDataOnly;
    private CheckBox cbFlagsGuid;
    private CheckBox cbFlagsAsciiName;
    private GroupBox gbNvramVariableFlags;
    private Panel panel1;
    private TextBox txtVariableGuid;
    private GroupBox groupBox1;
    private CheckBox cbAttrBit_6;
    private CheckBox cbAttrBit_5;
    private CheckBox cbAttrBit_4;
    private CheckBox cbAttrBit_3;
    private CheckBox cbAttrBit_2;
    private CheckBox cbAttrBit_1;
    private CheckBox cbAttrBit_0;
    private Button btnVariableUpdate;
    private TableLayoutPanel tableLayoutPanel1;
    private SplitContainer splitContainer7;
    private Be.Windows.Forms.HexBox hexBoxVariable;
    private TabPage tpDellVariable;
    private TableLayoutPanel tableLayoutPanel4;
    private TableLayoutPanel tableLayoutPanel2;
    private Panel panel2;
    private TextBox txtDellVariableNamespaceId;
    private Label label6;
    private TextBox txtDellVariableNameId;
    private Label label5;
    private GroupBox groupBox2;
    private CheckBox cbDellVariableFlags_4;
    private CheckBox cbDellVariableFlags_0;
    private CheckBox cbDellVariableFlags_1;
    private CheckBox cbDellVariableFlags_2;
    private TextBox txtDellVariableGuid;
    private TextBox txtDellVariableName;
    private Label label3;
    private Label label4;
    private GroupBox groupBox3;
    private RadioButton rbDellVariableStateDeleted;
    private RadioButton rbDellVariableStateDeleting;
    private RadioButton rbDellVariableStateStored;
    private RadioButton rbDellVariableStateStoring;
    private GroupBox groupBox4;
    private RadioButton rbDellVariableAttrNV;
    private RadioButton rbDellVariableAttrVRT;
    private RadioButton rbDellVariableAttrVBS;
    private RadioButton rbDellVariableAttrAccess;
    private Button btnDellVariableUpdate;
    private SplitContainer splitContainer14;
    private Be.Windows.Forms.HexBox hexBoxDellVariable;
    private ListView lvDellVariable;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader3;
    private ColumnHeader columnHeader4;
    private ColumnHeader columnHeader5;
    private ColumnHeader columnHeader6;
    private ColumnHeader columnHeader7;
    private ColumnHeader columnHeader8;
    private ColumnHeader columnHeader9;
    private TableLayoutPanel tableLayoutPanel3;
    private ListView lvVariable;
    private ColumnHeader colHeaderIndex;
    private ColumnHeader colHeaderState;
    private ColumnHeader colHeaderName;
    private ColumnHeader colHeaderGuid;
    private ColumnHeader colHeaderAttr;
    private ColumnHeader colHeaderDataSize;
    private Be.Windows.Forms.HexBox hexBoxFirmware;
    private SplitContainer splitContainer4;
    private PropertyGrid propertyGrid1;
    private SplitContainer splitContainer3;
    private TreeView tvFiles;
    private SplitContainer splitContainer2;
    private TabPage tpFirmware;
    private TabPage tpVariable;
    private TabControl tabControl1;
    private TabPage tpVfr;
    private SplitContainer splitContainer8;
    private SplitContainer splitContainer11;
    private TreeView tvVfrs;
    private SplitContainer splitContainer9;
    private TabControl tabControl2;
    private TabPage tpVfrTree;
    private TreeView tvVfrParse;
    private TabPage tpVfrText;
    private RichTextBox rtbVfrParseText;
    private SplitContainer splitContainer10;
    private Be.Windows.Forms.HexBox hexBoxVfr;
    private StatusStrip ssVariableHexBox;
    private ToolStripStatusLabel tsslVariableOffset;
    private ToolStripStatusLabel tsslVariableBit;
    private StatusStrip ssDellVariableHexBox;
    private ToolStripStatusLabel tsslDellVariableOffset;
    private ToolStripStatusLabel tsslDellVariableBit;
    private ContextMenuStrip cmsLvVariable;
    private ToolStripMenuItem tsmiLvVariableAdd;
    private ToolStripMenuItem tsmiLvVariableDelete;
    private ToolStripMenuItem tsmiLvVariableImport;
    private ToolStripMenuItem tsmiLvVariableExport;
    private ToolStripMenuItem tsmiLvVariableReplace;
    private ToolStripMenuItem tsmiLvVariableExportData;
    private ToolStripMenuItem tsmiLvVariableReplaceData;
    private StatusStrip ssFirmwareHexBox;
    private ToolStripStatusLabel tsslFirmwareOffset;
    private ToolStripStatusLabel tsslFirmwareLength;
    private ToolStripStatusLabel tsslFirmwareBit;
    private ContextMenuStrip cmsTvFiles;
    private ToolStripMenuItem tsmiTvFilesExport;
    private ToolStripMenuItem tsmiTvFilesReplace;
    private ContextMenuStrip cmsTvVfr;
    private ToolStripMenuItem tsmiTvVfrExport;
    private StatusStrip ssVfr;
    private ToolStripStatusLabel tsslVfrOffset;
    private ToolStripStatusLabel tsslVfrBit;
    private OpenFileDialog openFileDialog1;
    private SaveFileDialog saveFileDialog1;
    private TableLayoutPanel tableLayoutPanel5;
    private TreeView tvStorage;
    private ComboBox cbUni;
    private ComboBox cbLanguage;
    private TabPage tpFit;
    private SplitContainer splitContainer1;
    private RichTextBox rtbFit;
    private Be.Windows.Forms.HexBox hexBoxFit;
    private TabPage tpMicrocode;
    private SplitContainer splitContainer5;
    private TreeView tvMicrocode;
    private SplitContainer splitContainer6;
    private SplitContainer splitContainer12;
    private Be.Windows.Forms.HexBox hexBoxMicrocode;
    private StatusStrip ssMicrocode;
    private ToolStripStatusLabel tsslMicrocodeOffset;
    private ToolStripStatusLabel tsslMicrocodeLength;
    private ToolStripStatusLabel tsslMicrocodeBit;
    private RichTextBox rtbMicrocode;
    private ContextMenuStrip cmsTvMicrocode;
    private ToolStripMenuItem tsmiTvMicrocodeExport;
    private TabPage tpPcd;
    private SplitContainer splitContainer13;
    private TreeView tvPcd;
    private SplitContainer splitContainer15;
    private PropertyGrid propertyGrid2;
    private SplitContainer splitContainer16;
    private Be.Windows.Forms.HexBox hexBoxPcd;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel tsslPcdOffset;
    private ToolStripStatusLabel tsslPcdLength;
    private ToolStripStatusLabel tsslPcdBit;

    public UefiUserControl()
    {
      // Designer controls must exist before any handler below can be attached to them.
      InitializeComponent();

      //FirmwareTreeView
      tvFiles.AfterSelect += new TreeViewEventHandler(tvFiles_AfterSelect);
      hexBoxFirmware.SelectionLengthChanged += new EventHandler(hexBoxFirmware_SelectionLengthChanged);
      hexBoxFirmware.SelectionStartChanged += new EventHandler(hexBoxFirmware_SelectionStartChanged);
      //right-click context menu
      cmsTvFiles.Opening += new System.ComponentModel.CancelEventHandler(cmsTvFiles_Opening);
      tsmiTvFilesExport.Click += new EventHandler(tsmiTvFilesExport_Click);
      tsmiTvFilesReplace.Click += new EventHandler(tsmiTvFilesReplace_Click);

      //EdkVariableListView
      lvVariable.SelectedIndexChanged += new EventHandler(lvVariable_SelectedIndexChanged);
      // Both variable lists share the same ItemDrag/DragEnter/DragOver/DragLeave handlers, but
      // each has its own DragDrop handler because a drop changes a different store.
      lvVariable.AllowDrop = true;
      lvVariable.KeyDown += new KeyEventHandler(lvVariable_KeyDown);
      lvVariable.ItemDrag += new ItemDragEventHandler(ListView_ItemDrag);
      lvVariable.DragEnter += new DragEventHandler(ListView_DragEnter);
      lvVariable.DragOver += new DragEventHandler(ListView_DragOver);
      lvVariable.DragLeave += new EventHandler(ListView_DragLeave);
      lvVariable.DragDrop += new DragEventHandler(lvVariable_DragDrop);
      lvVariable.ColumnClick += new ColumnClickEventHandler(lvVariable_ColumnClick);

      lvVariableColumnSorter = new VariableListViewColumnSorter();
      lvVariable.ListViewItemSorter = lvVariableColumnSorter;

      //EdkVariableHexBox
      hexBoxVariable.SelectionStartChanged += new EventHandler(hexBoxVariable_SelectionStartChanged);

      //VariableUpdate button
      btnVariableUpdate.Click += new EventHandler(btnVariableUpdate_Click);
      // The update button starts disabled, so it cannot be clicked before the user has selected
      // anything in the variable list.
      btnVariableUpdate.Enabled = false;

      //ContextMenuStrip item
      tsmiLvVariableAdd.Click += new EventHandler(tsmiLvVariableAdd_Click);
      tsmiLvVariableDelete.Click += new EventHandler(tsmiLvVariableDelete_Click);
      tsmiLvVariableImport.Click += new EventHandler(tsmiLvVariableImport_Click);
      tsmiLvVariableExport.Click += new EventHandler(tsmiLvVariableExport_Click);
      tsmiLvVariableReplace.Click += new EventHandler(tsmiLvVariableReplace_Click);
      tsmiLvVariableExportData.Click += new EventHandler(tsmiLvVariableExportData_Click);
      tsmiLvVariableReplaceData.Click += new EventHandler(tsmiLvVariableReplaceData_Click);

      // DellVariableListView
      lvDellVariable.SelectedIndexChanged += new EventHandler(LvDellVariable_SelectedIndexChanged);
      lvDellVariable.AllowDrop = true;
      lvDellVariable.KeyDown += new KeyEventHandler(lvDellVariable_KeyDown);
      lvDellVariable.ItemDrag += new ItemDragEventHandler(ListView_ItemDrag);
      lvDellVariable.DragEnter += new DragEventHandler(ListView_DragEnter);
      lvDellVariable.DragOver += new DragEventHandler(ListView_DragOver);
      lvDellVariable.DragLeave += new EventHandler(ListView_DragLeave);
      lvDellVariable.DragDrop += new DragEventHandler(lvDellVariable_DragDrop);
      lvDellVariable.ColumnClick += new ColumnClickEventHandler(lvDellVariable_ColumnClick);

      lvDellVariableColumnSorter = new DellVariableListViewColumnSorter();
      lvDellVariable.ListViewItemSorter = lvDellVariableColumnSorter;

      //DellVariableHexBox
      hexBoxDellVariable.SelectionStartChanged += new EventHandler(hexBoxDellVariable_SelectionStartChanged);

      //DellVariableUpdate button
      btnDellVariableUpdate.Click += new EventHandler(btnDellVariableUpdate_Click);
      // Starts disabled, as the button on the other variable tab does.
      btnDellVariableUpdate.Enabled = false;

      // VfrTreeView
      tvVfrs.AfterSelect += new TreeViewEventHandler(tvVfrs_AfterSelect);
      tvStorage.AfterSelect += new TreeViewEventHandler(tvStorage_AfterSelect);
      hexBoxVfr.SelectionStartChanged += new EventHandler(hexBoxVfr_SelectionStartChanged);
      cbUni.SelectedIndexChanged += new EventHandler(CbUni_SelectedIndexChanged);
      cbLanguage.SelectedIndexChanged += new EventHandler(CbLanguage_SelectedIndexChanged);
      //right-click context menu
      tsmiTvVfrExport.Click += new EventHandler(tsmiTvVfrExport_Click);

      // Pcd
      tvPcd.AfterSelect += new TreeViewEventHandler(tvPcd_AfterSelect);
      hexBoxPcd.SelectionLengthChanged += new EventHandler(hexBoxPcd_SelectionLengthChanged);
      hexBoxPcd.SelectionStartChanged += new EventHandler(hexBoxPcd_SelectionStartChanged);

      // Microcode
      tvMicrocode.AfterSelect += new TreeViewEventHandler(tvMicrocode_AfterSelect);
      hexBoxMicrocode.SelectionLengthChanged += new EventHandler(hexBoxMicrocode_SelectionLengthChanged);
      hexBoxMicrocode.SelectionStartChanged += new EventHandler(hexBoxMicrocode_SelectionStartChanged);
      //right-click context menu
      tsmiTvMicrocodeExport.Click += new EventHandler(tsmiTvMicrocodeExport_Click);
      
      // Hide tabPages until constructed
      tabControl1.TabPages.Remove(tpFirmware);
      // All data tabs are removed here and re-added by Construct, so an empty control shows no
      // tabs that lack data.
      tabControl1.TabPages.Remove(tpVariable);
      tabControl1.TabPages.Remove(tpDellVariable);
      tabControl1.TabPages.Remove(tpVfr);
      tabControl1.TabPages.Remove(tpPcd);
      tabControl1.TabPages.Remove(tpFit);
      tabControl1.TabPages.Remove(tpMicrocode);
    }

    //--FirmwareTreeView--
    public void Construct(Uefi.EfiFirmwareImage firmwareImage)
    {
      // The field is set first because the Construct* helpers and the handlers they trigger read
      // FirmwareImage.
      FirmwareImage = firmwareImage;
      ConstructFileTree(FirmwareImage);
      ConstructVfrTree(FirmwareImage);
      ConstructPcdDatabase(FirmwareImage);

      // Defaults to the first store in NvStorageList; with an empty list CurrentNvStorage keeps
      // its previous value, which is null on a new control.
      if (FirmwareImage.NvStorageList.Count > 0)
      {
        CurrentNvStorage = FirmwareImage.NvStorageList[0];
      }
      // The loop does not break, so when several regions are DellVariable2 the last one becomes
      // current.
      foreach (Uefi.Binary binary in FirmwareImage.BinaryRegions)
      {
        // Exact type comparison: a subclass of DellVariable2 would not be picked.
        if (binary.GetType() == typeof(Uefi.DellVariable2))
        {
          CurrentDellVariable = (Uefi.DellVariable2)binary;
        }
      }
      // Both lists are loaded before their tabs are added back, so the tabs are already filled
      // when first shown.
      LoadVariable();
      LoadDellVariable();

      // Re-enable hidden tabPages
      tabControl1.TabPages.Add(tpFirmware);
      // Tabs are re-added in a fixed order; the DellVariable2, FIT and microcode tabs appear only
      // when the image has that data.
      tabControl1.TabPages.Add(tpVariable);
      if (CurrentDellVariable != null)
      { tabControl1.TabPages.Add(tpDellVariable); }
      tabControl1.TabPages.Add(tpVfr);
      tabControl1.TabPages.Add(tpPcd);
      if (FirmwareImage.FIT != null)
      {
        tabControl1.TabPages.Add(tpFit);

        // The FIT tab shows the table twice: the raw bytes from ToBytes() in the hex box and the
        // ToString() text beside it.
        Be.Windows.Forms.DynamicByteProvider dynamicByteProvider = new Be.Windows.Forms.DynamicByteProvider(FirmwareImage.FIT.ToBytes());
        hexBoxFit.ByteProvider = dynamicByteProvider;
        rtbFit.Text = FirmwareImage.FIT.ToString();
      }
      if (FirmwareImage.Microcodes.Count > 0)
      {
        tabControl1.TabPages.Add(tpMicrocode);
        ConstructMicrocode();
      }
    }

    private void tvFiles_AfterSelect(object sender, TreeViewEventArgs e)
    {

      // Every tvFiles node tag is expected to be a Uefi.Binary or null; a tag of another type
      // makes the cast throw.
      object tag = e.Node.Tag;
      propertyGrid1.SelectedObject = tag;
      Uefi.Binary binary = (Uefi.Binary)tag;
      Uefi.INvStorage nvStorage = null;
      Uefi.SystemNvDataFv systemNvDataFv = null;
      Uefi.NvarStorage nvarStorage = null;
      Uefi.DellVariable2 dellVariable = null;
      // A node without a tag clears the hex view and returns before the storage checks, so the
      // current stores stay unchanged.
      if (binary == null)
      {
        hexBoxFirmware.ByteProvider = null;
        return;
      }
      else
      {
        Be.Windows.Forms.DynamicByteProvider dynamicByteProvider = new Be.Windows.Forms.DynamicByteProvider(binary.ToBytes());
        // The provider's LengthChanged and Changed events reuse the hex-box handlers, so edits in
        // the hex view refresh the length, offset and bit labels.
        dynamicByteProvider.LengthChanged += new EventHandler(hexBoxFirmware_SelectionLengthChanged);
        dynamicByteProvider.Changed += new EventHandler(hexBoxFirmware_SelectionStartChanged);
        hexBoxFirmware.ByteProvider = dynamicByteProvider;
      }
      // Each branch compares exact runtime types, so a derived type falls through every branch and
      // selects no store.
      if (e.Node.Tag.GetType() == typeof(Uefi.EfiFirmwareVolume))
      {
        nvStorage = ((Uefi.EfiFirmwareVolume)e.Node.Tag).NvStorage;
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.SystemNvDataFv))
      {
        systemNvDataFv = (Uefi.SystemNvDataFv)e.Node.Tag;
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.VariableStoreHeader))
      {
        // A VariableStoreHeader is expected under either a SystemNvDataFv node or a firmware
        // volume node. The reference check picks which store owns this header.
        systemNvDataFv = e.Node.Parent.Tag as Uefi.SystemNvDataFv;
        // Reference equality decides ownership: the header belongs to the parent SystemNvDataFv
        // only if it is that object's own VariableStoreHeader; otherwise the parent is taken to be
        // a firmware volume and its NvStorage2 is tested.
        if (systemNvDataFv != null && systemNvDataFv.VariableStoreHeader == e.Node.Tag)
        {
          nvStorage = systemNvDataFv;
        }
        else
        {
          systemNvDataFv = ((Uefi.EfiFirmwareVolume)e.Node.Parent.Tag).NvStorage2;
          if (systemNvDataFv != null && systemNvDataFv.VariableStoreHeader == e.Node.Tag)
          {
            nvStorage = systemNvDataFv;
          }
        }
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.VariableStoreHeaderVss))
      {
        // Same ownership test as for VariableStoreHeader, using the VSS header property instead.
        systemNvDataFv = e.Node.Parent.Tag as Uefi.SystemNvDataFv;
        if (systemNvDataFv != null && systemNvDataFv.VariableStoreHeaderVss == e.Node.Tag)
        {
          nvStorage = systemNvDataFv;
        }
        else
        {
          systemNvDataFv = ((Uefi.EfiFirmwareVolume)e.Node.Parent.Tag).NvStorage2;
          if (systemNvDataFv != null && systemNvDataFv.VariableStoreHeaderVss == e.Node.Tag)
          {
            nvStorage = systemNvDataFv;
          }
        }
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.EdkVariable))
      {
        // An EdkVariable node is expected two levels below its SystemNvDataFv (store node, then
        // header node), and it counts only if that store's VariableList contains it.
        systemNvDataFv = (Uefi.SystemNvDataFv)e.Node.Parent.Parent.Tag;
        if (systemNvDataFv != null && systemNvDataFv.VariableList.Contains(e.Node.Tag))
        {
          nvStorage = systemNvDataFv;
        }
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.EfiFirmwareFile))
      {
        nvStorage = ((Uefi.EfiFirmwareFile)e.Node.Tag).NvarStorage;
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.NvarStorage))
      {
        nvarStorage = (Uefi.NvarStorage)e.Node.Tag;
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.NvramVariable))
      {
        // An NvramVariable node's direct parent must carry its NvarStorage; the variable is tied
        // to that store only if the store's list contains it.
        nvarStorage = (Uefi.NvarStorage)e.Node.Parent.Tag;
        if (nvarStorage.VariableList.Contains(e.Node.Tag))
        {
          nvStorage = nvarStorage;
        }
      }
      else if (e.Node.Tag.GetType() == typeof(Uefi.DellVariable2))
      {
        dellVariable = (Uefi.DellVariable2)e.Node.Tag;
      }
      for (var n = e.Node ; n.Parent != null ; n = n.Parent )
      {
      }
      // LoadVariable runs only when the store really changes, so clicking around inside one store
      // does not rebuild the variable list.
      if (nvStorage != null && CurrentNvStorage != nvStorage)
      {
        CurrentNvStorage = nvStorage;
        LoadVariable();
      }
      // When the selected node is not a DellVariable2, the last DellVariable2 in BinaryRegions is
      // used, as in Construct, so that tab keeps pointing at the image's region.
      if (dellVariable == null)
      {
        // Search DellVariable
        foreach (Uefi.Binary binaryRegions in FirmwareImage.BinaryRegions)
        {
          if (binaryRegions.GetType() == typeof(Uefi.DellVariable2))
          {
            dellVariable = (Uefi.DellVariable2)binaryRegions;
          }
        }
      }
      // Reloads only when the region differs from the current one.
      if (dellVariable != null && CurrentDellVariable != dellVariable)
      {
        CurrentDellVariable = dellVariable;
        LoadDellVariable();
      }
    }

    private void hexBoxFirmware_SelectionLengthChanged(object sender, EventArgs e)
    {
      // Shows the length in decimal and hex, e.g. a 16-byte selection reads "Length: 16 (0x10)".
      tsslFirmwareLength.Text = string.Format("Length: {0} (0x{1})", hexBoxFirmware.SelectionLength, hexBoxFirmware.SelectionLength.ToString("X"));
    }

    private void hexBoxFirmware_SelectionStartChanged(object sender, EventArgs e)
    {
      // The caret can sit one past the last byte (SelectionStart == Length), where ReadByte has no
      // byte to return, so the labels are left unchanged there.
      if (hexBoxFirmware.SelectionStart < hexBoxFirmware.ByteProvider.Length)
      {
        var currentByte = hexBoxFirmware.ByteProvider.ReadByte(hexBoxFirmware.SelectionStart);
        string bit = "";
        // Bits are prepended from bit 0 upward, so the string reads most significant bit first:
        // 0x05 gives "00000101".
        for (int i = 0; i < 8; i++)
        {
          if ((currentByte & (1 << i)) > 0)
          {
            bit = "1" + bit;
          }
          else
          {
            bit = "0" + bit;
          }
        }
        // Offset is shown in decimal and hex, e.g. 255 gives "Offset: 255 (0xFF)".
        tsslFirmwareOffset.Text = string.Format("Offset: {0} (0x{1})", hexBoxFirmware.SelectionStart, hexBoxFirmware.SelectionStart.ToString("X"));
        tsslFirmwareBit.Text = string.Format("Bit: {0}", bit);
      }
    }

    #region TreeViewFiles MenuStrip response
    private void cmsTvFiles_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TreeNode node = tvFiles.SelectedNode;
      if (node == null)
      {
        // Cancelling the Opening event suppresses the menu when no node is selected, so the Click
        // handlers never see a null selection from this menu.
        e.Cancel = true;
        return;
      }
      // Replace is hidden by default and shown only for an EfiFirmwareVolume that has an
      // NvStorage; Export is always available.
      tsmiTvFilesReplace.Visible = false;
      if (node.Tag.GetType() == typeof(Uefi.EfiFirmwareVolume))
      {
        tsmiTvFilesReplace.Visible = (((Uefi.EfiFirmwareVolume)node.Tag).NvStorage != null);
      }
    }

    private void tsmiTvFilesExport_Click(object sender, EventArgs e)
    {
      if (tvFiles.SelectedNode == null) return;
      Uefi.Binary binary = (Uefi.Binary)tvFiles.SelectedNode.Tag;
      BinaryWriter writer = null;
      // The node text is offered as the default file name.
      saveFileDialog1.FileName = tvFiles.SelectedNode.Text;
      if ( saveFileDialog1.ShowDialog() == DialogResult.OK)
      {
        // Start and end times in ticks are used only to log how long the export took.
        TimeSpan s1 = new TimeSpan(DateTime.Now.Ticks);
        // Build() is written, not ToBytes(), so the export is the rebuilt binary. It is built
        // before the file is opened: variables that no longer fit in their store are reported.
        byte[] bytes;
        try
        {
          // Building first means a Build failure returns before saveFileDialog1.OpenFile() creates
          // or truncates the target file.
          bytes = binary.Build();
        }
        catch (InvalidOperationException ex)
        {
          MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        writer = new BinaryWriter(saveFileDialog1.OpenFile());
        try
        {
          writer.Write(bytes);
          writer.Flush();
        }
        finally
        {
          // Close runs in finally so the file handle is released even if Write or Flush throws.
          writer.Close();
        }
        TimeSpan s2 = new TimeSpan(DateTime.Now.Ticks);
        FirmwareForm.Instance.Log("Export " + saveFileDialog1.FileName + ": " + (s2 - s1).TotalMilliseconds.ToString() + " ms.");
      }
    }

    private void tsmiTvFilesReplace_Click(object sender, EventArgs e)
    {
      if (tvFiles.SelectedNode == null) return;
      BinaryReader br = null;
      openFileDialog1.FileName = "";
      if (openFileDialog1.ShowDialog() == DialogResult.OK)
      {
        br = new BinaryReader(openFileDialog1.OpenFile());
        // The whole file is read at once; its length is cast to int, so the reader takes the file
        // as a single byte array.
        byte[] replaceValue = br.ReadBytes((int)br.BaseStream.Length);
        br.Close();
        Uefi.Binary binary = (Uefi.Binary)tvFiles.SelectedNode.Tag;
        // A replacement may be equal to or smaller than the current ToBytes() length; a larger one
        // is rejected before anything changes.
        if (binary.ToBytes().Length < (int)replaceValue.Length)
        {
          MessageBox.Show("The size of opened data is greater than the original.", "Error", MessageBoxButtons.OK);
          return;
        }
        binary.Replace(replaceValue);

        // After replacing the whole image, CurrentNvStorage is re-pointed to the NvStorage of the
        // first firmware volume whose FileSystemGuid is EfiSystemNvDataFvGuid.
        if (binary.GetType() == typeof(Uefi.EfiFirmwareImage))
        {
          // Search EfiSystemNvDataFv in FirmwareVolumes
          foreach (Uefi.EfiFirmwareVolume binaryRegions in FirmwareImage.FirmwareVolumes)
          {
            if (binaryRegions.FileSystemGuid == Uefi.SystemNvDataFv.EfiSystemNvDataFvGuid)
            {
              CurrentNvStorage = binaryRegions.NvStorage;
              break;
            }
          }
        }
        // Replacing a volume that has an NvStorage makes that store current; a volume without one
        // leaves CurrentNvStorage as it was.
        if (binary.GetType() == typeof(Uefi.EfiFirmwareVolume))
        {
          Uefi.EfiFirmwareVolume efiFirmwareVolume = (Uefi.EfiFirmwareVolume)binary;
          if (efiFirmwareVolume.NvStorage != null)
          {
            CurrentNvStorage = efiFirmwareVolume.NvStorage;
          }
        }

        // The file tree and variable list are rebuilt from FirmwareImage so the nodes and list
        // items refer to the objects after the replacement.
        tvFiles.Nodes.Clear();
        ConstructFileTree(FirmwareImage);
        LoadVariable();
      }
    }

    #endregion

    //--VfrTreeView and StorageTreeView--
    public void Construct(Uefi.EfiHii hii)
    {
      // Fills the VFR tab from a parsed HII set: one "IFR" root with a child per IFR and UNI
      // parser, and a storage tree from BrowserStorageList.
      List<Uefi.BrowserStorage> storageList = hii.BrowserStorageList;
      // BeginUpdate/EndUpdate group the node additions into one redraw.
      tvVfrs.BeginUpdate();

      TreeNode root = tvVfrs.Nodes.Add("IFR");
      root.Tag = hii;
      foreach (Uefi.EfiIfrParser ifr in hii.IfrList)
      {
        // Nodes are labelled by the parser's offset in hex, e.g. offset 4096 gives "VFR 0x1000".
        TreeNode node = root.Nodes.Add("VFR 0x" + ifr.Offset.ToString("X"));
        node.Tag = ifr;
      }
      foreach (Uefi.EfiUniParser uni in hii.UniList)
      {
        TreeNode node = root.Nodes.Add("UNI 0x" + uni.Offset.ToString("X"));
        node.Tag = uni;
        // cbUni receives UNI entries in UniList order, so combo index i matches UniList[i].
        cbUni.Items.Add("UNI 0x" + uni.Offset.ToString("X"));
      }
      // Selecting index 0 raises SelectedIndexChanged, so CbUni_SelectedIndexChanged runs for the
      // first UNI without user action.
      if (cbUni.Items.Count > 0) cbUni.SelectedIndex = 0;
      tvVfrs.EndUpdate();

      tvStorage.BeginUpdate();
      foreach (Uefi.BrowserStorage storage in storageList)
      {
        // A name/value store gets one root node per entry in NameValueList, each with a GUID
        // child; other store types get a single root named after the store.
        if (storage.Type == Uefi.BrowserStorage.HiiVarstoreType.EFI_HII_VARSTORE_NAME_VALUE)
        {
          for (int i = 0; i < storage.NameValueList.Count; i++)
          {
            TreeNode root1 = tvStorage.Nodes.Add(storage.NameValueList[i]);
            // An empty name is replaced by the matching id from NameValueIdList in four hex
            // digits, e.g. 0x1A gives "0x001A"; the two lists are read with the same index.
            if (root1.Text == string.Empty)
            {
              root1.Text = "0x" + storage.NameValueIdList[i].ToString("X4");
            }
            TreeNode node = root1.Nodes.Add(storage.Guid.ToString().ToUpper());
            // The root and its GUID child both carry the same BrowserStorage, so selecting either
            // node in tvStorage gives the handler that store.
            root1.Tag = storage;
            node.Tag = storage;
          }
          continue;
        }
        TreeNode root2 = tvStorage.Nodes.Add(storage.Name);
        TreeNode node1 = root2.Nodes.Add(storage.Guid.ToString().ToUpper());
        root2.Tag = storage;
        node1.Tag = storage;
      }
      tvStorage.EndUpdate();
      // Makes the VFR tab visible once its trees are filled.
      tabControl1.TabPages.Add(tpVfr);
    }
  }
}
