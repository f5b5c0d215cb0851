using System;
using System.Globalization;
using System.Windows.Forms;

namespace UefiBiosEditor
{
    /// <summary>
    /// Asks for an offset in hex, as the status bars show it; "0x" in front is allowed. OK closes
    /// the dialog only when the text is such a number.
    /// </summary>
    public partial class GoToOffsetForm : Form
    {
        public GoToOffsetForm()
        {
            InitializeComponent();

            btnOK.Click += new EventHandler(this.BtnOK_Click);
        }

        /// <summary>
        /// The offset typed; 0 when the text is not a hex number.
        /// </summary>
        public long GetOffset()
        {
            long offset;
            TryParseOffset(txtOffset.Text, out offset);
            return offset;
        }

        void BtnOK_Click(object sender, EventArgs e)
        {
            long offset;
            if (!TryParseOffset(txtOffset.Text, out offset))
            {
                MessageBox.Show("The offset must be a hex number.", "Go To Offset", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtOffset.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }

        static bool TryParseOffset(string text, out long offset)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(2);
            }
            // Sixteen hex digits can parse as a negative number, which is no offset.
            if (!long.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out offset) || offset < 0)
            {
                offset = 0;
                return false;
            }
            return true;
        }
    }
}
