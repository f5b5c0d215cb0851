using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Uefi;

namespace UefiBiosEditor
{
    /// <summary>
    /// Converts a device path between its text form and its bytes, both ways. FirmwareForm finds
    /// an open one by its Name, so there is only one at a time.
    /// </summary>
    public partial class DevicePathForm : Form
    {
        /// <summary>
        /// End of Entire Device Path: type 0x7F, sub-type 0xFF, length 4.
        /// </summary>
        static readonly byte[] EndNode = new byte[] { 0x7F, 0xFF, 0x04, 0x00 };

        public DevicePathForm()
        {
            InitializeComponent();

            btnToBytes.Click += new EventHandler(this.BtnToBytes_Click);
            btnToText.Click += new EventHandler(this.BtnToText_Click);
        }

        /// <summary>
        /// The nodes are followed by the end node, so the bytes are a whole device path.
        /// </summary>
        void BtnToBytes_Click(object sender, EventArgs e)
        {
            List<byte> bytes = new List<byte>();
            foreach (DevicePathConverter.DevicePath dp in DevicePathConverter.DevicePath.ConvertTextToDevicePath(txtText.Text))
            {
                bytes.AddRange(dp.GetBytes());
            }
            bytes.AddRange(EndNode);
            txtBytes.Text = BitConverter.ToString(bytes.ToArray()).Replace("-", " ");
        }

        void BtnToText_Click(object sender, EventArgs e)
        {
            // The nodes are read up to the end node, so bytes with or without it give the same text.
            byte[] data = CommonMethod.StringToByteArray(txtBytes.Text);
            txtText.Text = DevicePathConverter.DevicePath.ConvertDevicePathToText(DevicePathConverter.DevicePath.ByteArrayToDevicePath(data));
        }
    }
}
