using System.Windows.Forms;

namespace UefiBiosEditor
{
    /// <summary>
    /// Takes IFR opcode bytes written as hex text, e.g. "0x0E, 0xA7, ..." or "0E A7 ...".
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
