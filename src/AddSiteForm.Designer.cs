namespace TaldaLor.CityInterfaceAgent
{
    partial class AddSiteForm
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboSiteName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numericPort = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.textPath = new System.Windows.Forms.TextBox();
            this.iBrowse = new System.Windows.Forms.Button();
            this.iOK = new System.Windows.Forms.Button();
            this.iCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericPort)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "站点名称：";
            // 
            // comboSiteName
            // 
            this.comboSiteName.Location = new System.Drawing.Point(95, 13);
            this.comboSiteName.Name = "comboSiteName";
            this.comboSiteName.Size = new System.Drawing.Size(240, 20);
            this.comboSiteName.TabIndex = 1;
            this.comboSiteName.SelectedIndexChanged += new System.EventHandler(this.comboSiteName_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "网关端口：";
            // 
            // numericPort
            // 
            this.numericPort.Location = new System.Drawing.Point(95, 42);
            this.numericPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericPort.Name = "numericPort";
            this.numericPort.Size = new System.Drawing.Size(90, 21);
            this.numericPort.TabIndex = 3;
            this.numericPort.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "磁盘路径：";
            // 
            // textPath
            // 
            this.textPath.Location = new System.Drawing.Point(95, 71);
            this.textPath.Name = "textPath";
            this.textPath.Size = new System.Drawing.Size(240, 21);
            this.textPath.TabIndex = 5;
            // 
            // iBrowse
            // 
            this.iBrowse.Location = new System.Drawing.Point(341, 70);
            this.iBrowse.Name = "iBrowse";
            this.iBrowse.Size = new System.Drawing.Size(40, 23);
            this.iBrowse.TabIndex = 6;
            this.iBrowse.Text = "...";
            this.iBrowse.UseVisualStyleBackColor = true;
            this.iBrowse.Click += new System.EventHandler(this.iBrowse_Click);
            // 
            // iOK
            // 
            this.iOK.Location = new System.Drawing.Point(225, 108);
            this.iOK.Name = "iOK";
            this.iOK.Size = new System.Drawing.Size(75, 23);
            this.iOK.TabIndex = 7;
            this.iOK.Text = "附加";
            this.iOK.UseVisualStyleBackColor = true;
            this.iOK.Click += new System.EventHandler(this.iOK_Click);
            // 
            // iCancel
            // 
            this.iCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancel.Location = new System.Drawing.Point(306, 108);
            this.iCancel.Name = "iCancel";
            this.iCancel.Size = new System.Drawing.Size(75, 23);
            this.iCancel.TabIndex = 8;
            this.iCancel.Text = "取消";
            this.iCancel.UseVisualStyleBackColor = true;
            // 
            // AddSiteForm
            // 
            this.AcceptButton = this.iOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.iCancel;
            this.ClientSize = new System.Drawing.Size(393, 143);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboSiteName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericPort);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textPath);
            this.Controls.Add(this.iBrowse);
            this.Controls.Add(this.iOK);
            this.Controls.Add(this.iCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddSiteForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "附加站点";
            ((System.ComponentModel.ISupportInitialize)(this.numericPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboSiteName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textPath;
        private System.Windows.Forms.Button iBrowse;
        private System.Windows.Forms.Button iOK;
        private System.Windows.Forms.Button iCancel;
    }
}
