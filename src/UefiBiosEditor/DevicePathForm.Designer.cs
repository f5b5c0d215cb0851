namespace UefiBiosEditor
{
    partial class DevicePathForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.btnToBytes = new System.Windows.Forms.Button();
            this.btnToText = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBytes = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Text";
            // 
            // txtText
            // 
            this.txtText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtText.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtText.Location = new System.Drawing.Point(12, 25);
            this.txtText.Multiline = true;
            this.txtText.Name = "txtText";
            this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtText.Size = new System.Drawing.Size(600, 80);
            this.txtText.TabIndex = 0;
            // 
            // btnToBytes
            // 
            this.btnToBytes.Location = new System.Drawing.Point(12, 111);
            this.btnToBytes.Name = "btnToBytes";
            this.btnToBytes.Size = new System.Drawing.Size(110, 23);
            this.btnToBytes.TabIndex = 1;
            this.btnToBytes.Text = "Text to Bytes";
            this.btnToBytes.UseVisualStyleBackColor = true;
            // 
            // btnToText
            // 
            this.btnToText.Location = new System.Drawing.Point(128, 111);
            this.btnToText.Name = "btnToText";
            this.btnToText.Size = new System.Drawing.Size(110, 23);
            this.btnToText.TabIndex = 2;
            this.btnToText.Text = "Bytes to Text";
            this.btnToText.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 140);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Bytes (hex)";
            // 
            // txtBytes
            // 
            this.txtBytes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBytes.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBytes.Location = new System.Drawing.Point(12, 156);
            this.txtBytes.Multiline = true;
            this.txtBytes.Name = "txtBytes";
            this.txtBytes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBytes.Size = new System.Drawing.Size(600, 160);
            this.txtBytes.TabIndex = 3;
            // 
            // DevicePathForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 328);
            this.Controls.Add(this.txtBytes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnToText);
            this.Controls.Add(this.btnToBytes);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.label1);
            this.MinimizeBox = false;
            this.Name = "DevicePathForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Device Path";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtText;
        private System.Windows.Forms.Button btnToBytes;
        private System.Windows.Forms.Button btnToText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBytes;
    }
}
