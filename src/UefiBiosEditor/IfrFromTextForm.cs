using System.Windows.Forms;

namespace UefiBiosEditor
{
    /// <summary>
    /// Takes HII form packages written as hex text, each with its 4-byte package header (3-byte
    /// length, type 0x02) before its IFR opcodes, as a VfrCompile output array holds them, e.g.
    /// "0x1D, 0x00, 0x00, 0x02, 0x0E, ..." or "1D 00 00 02 0E ...".
    /// FirmwareForm keeps one instance and reads the text after OK.
    /// </summary>
    public partial class IfrFromTextForm : Form
    {
        public IfrFromTextForm()
        {
            InitializeComponent();
        }

        public string GetIfrText
        {
            get { return txtIfrText.Text; }
        }
    }
}
