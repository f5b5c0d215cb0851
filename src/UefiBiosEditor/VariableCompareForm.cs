using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Uefi;

namespace UefiBiosEditor
{
    /// <summary>
    /// Compares the variable stores of two open images. Variables are matched by name and GUID;
    /// deleted ones are left out, and of several live copies the last in the store counts. The
    /// list shows the variables that are only on one side or whose attributes or data differ.
    /// Copy to Right and Copy to Left bring the selected variable across, and the stores are
    /// compared again.
    /// </summary>
    public partial class VariableCompareForm : Form
    {
        /// <summary>
        /// Every store of every open image, in the order of the two combo boxes.
        /// </summary>
        private List<INvStorage> mStorageList = new List<INvStorage>();

        public VariableCompareForm()
        {
            InitializeComponent();

            foreach (EfiFirmwareImage image in FirmwareForm.Instance.FirmwareImageList)
            {
                foreach (INvStorage storage in image.NvStorageList)
                {
                    mStorageList.Add(storage);
                    string text = image.FileName + ": " + storage.Type.ToString() + " at 0x" + storage.Offset.ToString("X");
                    cbLeft.Items.Add(text);
                    cbRight.Items.Add(text);
                }
            }

            // The current store goes left and the next one right.
            if (mStorageList.Count > 0)
            {
                cbLeft.SelectedIndex = Math.Max(0, mStorageList.IndexOf(FirmwareForm.Instance.CurrentNvStorage));
                cbRight.SelectedIndex = (cbLeft.SelectedIndex + 1) % mStorageList.Count;
            }

            btnCompare.Click += new EventHandler(this.BtnCompare_Click);
            btnCopyToRight.Click += new EventHandler(this.BtnCopyToRight_Click);
            btnCopyToLeft.Click += new EventHandler(this.BtnCopyToLeft_Click);
            lvDifference.SelectedIndexChanged += new EventHandler(this.LvDifference_SelectedIndexChanged);
        }

        void LvDifference_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnCopyToRight.Enabled = btnCopyToLeft.Enabled = lvDifference.SelectedItems.Count > 0;
        }

        void BtnCopyToRight_Click(object sender, EventArgs e)
        {
            CopyVariable(mStorageList[cbLeft.SelectedIndex], mStorageList[cbRight.SelectedIndex]);
        }

        void BtnCopyToLeft_Click(object sender, EventArgs e)
        {
            CopyVariable(mStorageList[cbRight.SelectedIndex], mStorageList[cbLeft.SelectedIndex]);
        }

        /// <summary>
        /// Gives the live variable of the selected row in target the data and attributes it has in
        /// source, or adds one of target's kind when target has none; then compares again. A row
        /// whose variable source does not hold changes nothing.
        /// </summary>
        void CopyVariable(INvStorage source, INvStorage target)
        {
            string key = GetKey((EfiVariable)lvDifference.SelectedItems[0].Tag);
            EfiVariable from;
            if (!GetLiveVariables(source).TryGetValue(key, out from))
            {
                return;
            }

            EfiVariable to;
            if (!GetLiveVariables(target).TryGetValue(key, out to))
            {
                if (target.Type == NvStorageType.SystemNvData)
                {
                    to = new EdkVariable(((SystemNvDataFv)target).VariableType, from.Name, from.VendorGuid, from.Data);
                }
                else
                {
                    to = new NvramVariable(from.Name, from.VendorGuid, from.Data);
                }
                target.VariableList.Add(to);
            }
            to.Data = from.Data;
            to.Attributes = from.Attributes;

            BtnCompare_Click(this, EventArgs.Empty);
        }

        void BtnCompare_Click(object sender, EventArgs e)
        {
            if (cbLeft.SelectedIndex < 0 || cbRight.SelectedIndex < 0)
            {
                return;
            }

            Dictionary<string, EfiVariable> left = GetLiveVariables(mStorageList[cbLeft.SelectedIndex]);
            Dictionary<string, EfiVariable> right = GetLiveVariables(mStorageList[cbRight.SelectedIndex]);

            lvDifference.BeginUpdate();
            lvDifference.Items.Clear();
            foreach (KeyValuePair<string, EfiVariable> pair in left)
            {
                EfiVariable other;
                if (!right.TryGetValue(pair.Key, out other))
                {
                    AddDifference(pair.Value, "Only in left");
                    continue;
                }

                List<string> differences = new List<string>();
                if (pair.Value.Attributes != other.Attributes)
                {
                    differences.Add("Attributes " + pair.Value.Attributes.ToString("X8") + " / " + other.Attributes.ToString("X8"));
                }
                if (!pair.Value.Data.SequenceEqual(other.Data))
                {
                    differences.Add("Data");
                }
                if (differences.Count > 0)
                {
                    AddDifference(pair.Value, string.Join(", ", differences));
                }
            }
            foreach (KeyValuePair<string, EfiVariable> pair in right)
            {
                if (!left.ContainsKey(pair.Key))
                {
                    AddDifference(pair.Value, "Only in right");
                }
            }
            lvDifference.EndUpdate();
            LvDifference_SelectedIndexChanged(this, EventArgs.Empty);

            lblResult.Text = lvDifference.Items.Count.ToString() + " difference" + (lvDifference.Items.Count == 1 ? "" : "s");
        }

        void AddDifference(EfiVariable variable, string difference)
        {
            ListViewItem item = lvDifference.Items.Add(variable.Name);
            item.SubItems.Add(variable.VendorGuid.ToString().ToUpper());
            item.SubItems.Add(difference);
            item.Tag = variable;
        }

        /// <summary>
        /// The variables that are not deleted, keyed by name and GUID.
        /// </summary>
        static Dictionary<string, EfiVariable> GetLiveVariables(INvStorage storage)
        {
            Dictionary<string, EfiVariable> variables = new Dictionary<string, EfiVariable>();
            foreach (EfiVariable variable in storage.VariableList)
            {
                if (!variable.Deleted)
                {
                    variables[GetKey(variable)] = variable;
                }
            }
            return variables;
        }

        static string GetKey(EfiVariable variable)
        {
            return variable.Name + "|" + variable.VendorGuid.ToString();
        }
    }
}
