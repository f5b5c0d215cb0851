namespace UefiBiosEditor
{
    partial class VariableCompareForm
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
            this.cbLeft = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbRight = new System.Windows.Forms.ComboBox();
            this.btnCompare = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            this.lvDifference = new System.Windows.Forms.ListView();
            this.colHeaderName = new System.Windows.Forms.ColumnHeader();
            this.colHeaderGuid = new System.Windows.Forms.ColumnHeader();
            this.colHeaderDifference = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCopyToRight = new System.Windows.Forms.Button();
            this.btnCopyToLeft = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(25, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Left";
            // 
            // cbLeft
            // 
            this.cbLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLeft.FormattingEnabled = true;
            this.cbLeft.Location = new System.Drawing.Point(60, 12);
            this.cbLeft.Name = "cbLeft";
            this.cbLeft.Size = new System.Drawing.Size(672, 21);
            this.cbLeft.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Right";
            // 
            // cbRight
            // 
            this.cbRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRight.FormattingEnabled = true;
            this.cbRight.Location = new System.Drawing.Point(60, 39);
            this.cbRight.Name = "cbRight";
            this.cbRight.Size = new System.Drawing.Size(672, 21);
            this.cbRight.TabIndex = 1;
            // 
            // btnCompare
            // 
            this.btnCompare.Location = new System.Drawing.Point(60, 66);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(75, 23);
            this.btnCompare.TabIndex = 2;
            this.btnCompare.Text = "Compare";
            this.btnCompare.UseVisualStyleBackColor = true;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(150, 71);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(0, 13);
            this.lblResult.TabIndex = 8;
            // 
            // lvDifference
            // 
            this.lvDifference.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvDifference.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHeaderName,
            this.colHeaderGuid,
            this.colHeaderDifference});
            this.lvDifference.FullRowSelect = true;
            this.lvDifference.HideSelection = false;
            this.lvDifference.Location = new System.Drawing.Point(12, 95);
            this.lvDifference.Name = "lvDifference";
            this.lvDifference.Size = new System.Drawing.Size(720, 300);
            this.lvDifference.TabIndex = 3;
            this.lvDifference.UseCompatibleStateImageBehavior = false;
            this.lvDifference.View = System.Windows.Forms.View.Details;
            // 
            // colHeaderName
            // 
            this.colHeaderName.Text = "Name";
            this.colHeaderName.Width = 160;
            // 
            // colHeaderGuid
            // 
            this.colHeaderGuid.Text = "GUID";
            this.colHeaderGuid.Width = 290;
            // 
            // colHeaderDifference
            // 
            this.colHeaderDifference.Text = "Difference";
            this.colHeaderDifference.Width = 240;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(657, 401);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnCopyToRight
            // 
            this.btnCopyToRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCopyToRight.Enabled = false;
            this.btnCopyToRight.Location = new System.Drawing.Point(12, 401);
            this.btnCopyToRight.Name = "btnCopyToRight";
            this.btnCopyToRight.Size = new System.Drawing.Size(90, 23);
            this.btnCopyToRight.TabIndex = 9;
            this.btnCopyToRight.Text = "Copy to Right";
            this.btnCopyToRight.UseVisualStyleBackColor = true;
            // 
            // btnCopyToLeft
            // 
            this.btnCopyToLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCopyToLeft.Enabled = false;
            this.btnCopyToLeft.Location = new System.Drawing.Point(108, 401);
            this.btnCopyToLeft.Name = "btnCopyToLeft";
            this.btnCopyToLeft.Size = new System.Drawing.Size(90, 23);
            this.btnCopyToLeft.TabIndex = 10;
            this.btnCopyToLeft.Text = "Copy to Left";
            this.btnCopyToLeft.UseVisualStyleBackColor = true;
            // 
            // VariableCompareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(744, 436);
            this.Controls.Add(this.btnCopyToLeft);
            this.Controls.Add(this.btnCopyToRight);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lvDifference);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.btnCompare);
            this.Controls.Add(this.cbRight);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbLeft);
            this.Controls.Add(this.label1);
            this.MinimizeBox = false;
            this.Name = "VariableCompareForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Variable Compare";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbLeft;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbRight;
        private System.Windows.Forms.Button btnCompare;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.ListView lvDifference;
        private System.Windows.Forms.ColumnHeader colHeaderName;
        private System.Windows.Forms.ColumnHeader colHeaderGuid;
        private System.Windows.Forms.ColumnHeader colHeaderDifference;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCopyToRight;
        private System.Windows.Forms.Button btnCopyToLeft;
    }
}
