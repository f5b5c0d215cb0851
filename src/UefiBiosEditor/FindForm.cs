using System;
using System.Windows.Forms;
using Be.Windows.Forms;

namespace UefiBiosEditor
{
    /// <summary>
    /// The modeless find window of the hex views. FirmwareForm keeps one instance and shows it
    /// again each time, so closing only hides it. Find Next searches the current hex view through
    /// FirmwareForm.FindInHex, which reads the keyword and the options back from here.
    /// </summary>
    public partial class FindForm : Form
    {
        public FindForm()
        {
            InitializeComponent();

            btnFindNext.Click += new EventHandler(this.BtnFindNext_Click);
            this.FormClosing += new FormClosingEventHandler(this.FindForm_FormClosing);
        }

        /// <summary>
        /// The text to find, or hex digits when FindType is Hex.
        /// </summary>
        public string GetKeyword()
        {
            return txtKeyword.Text;
        }

        /// <summary>
        /// Used by text searches only.
        /// </summary>
        public bool MatchCase
        {
            get { return cbMatchCase.Checked; }
        }

        public FindType FindType
        {
            get { return rbHex.Checked ? FindType.Hex : FindType.Text; }
        }

        void BtnFindNext_Click(object sender, EventArgs e)
        {
            FirmwareForm.Instance.FindInHex();
        }

        void FindForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The single instance is shown again later, so a user's close hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
