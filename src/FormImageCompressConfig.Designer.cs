namespace TaldaLor.CityInterfaceAgent
{
    partial class FormImageCompressConfig
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.cmbSize = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbLevel = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.chkBackup = new System.Windows.Forms.CheckBox();
            this.iCancel = new System.Windows.Forms.Button();
            this.iOK = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbBackupStyle = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbBackupDisk = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnDelBackup = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.txtShare = new System.Windows.Forms.TextBox();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnTestConn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 110);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 19;
            this.label3.Text = "压缩尺寸：";
            // 
            // cmbSize
            // 
            this.cmbSize.FormattingEnabled = true;
            this.cmbSize.Items.AddRange(new object[] {
            "低清（320P）",
            "标清（480P）（推荐）",
            "高清（720P）",
            "不压缩",
            "自定义（XXXP）"});
            this.cmbSize.Location = new System.Drawing.Point(96, 107);
            this.cmbSize.Name = "cmbSize";
            this.cmbSize.Size = new System.Drawing.Size(155, 20);
            this.cmbSize.TabIndex = 18;
            this.cmbSize.Text = "标清（480P）（推荐）";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 21;
            this.label1.Text = "压缩等级：";
            // 
            // cmbLevel
            // 
            this.cmbLevel.FormattingEnabled = true;
            this.cmbLevel.Items.AddRange(new object[] {
            "100",
            "90",
            "80",
            "70（推荐）",
            "60",
            "50",
            "40",
            "30",
            "20",
            "10"});
            this.cmbLevel.Location = new System.Drawing.Point(96, 27);
            this.cmbLevel.Name = "cmbLevel";
            this.cmbLevel.Size = new System.Drawing.Size(155, 20);
            this.cmbLevel.TabIndex = 20;
            this.cmbLevel.Text = "70（推荐）";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(209, 12);
            this.label2.TabIndex = 22;
            this.label2.Text = "（等级越小，空间越小，图片越模糊）";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 147);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(185, 12);
            this.label4.TabIndex = 23;
            this.label4.Text = "（以图片宽为基准，等比例压缩）";
            // 
            // chkBackup
            // 
            this.chkBackup.AutoSize = true;
            this.chkBackup.Checked = true;
            this.chkBackup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBackup.Location = new System.Drawing.Point(8, 30);
            this.chkBackup.Name = "chkBackup";
            this.chkBackup.Size = new System.Drawing.Size(204, 16);
            this.chkBackup.TabIndex = 24;
            this.chkBackup.Text = "备份原始图片（~$原文件名.jpg）";
            this.chkBackup.UseVisualStyleBackColor = true;
            this.chkBackup.CheckedChanged += new System.EventHandler(this.chkBackup_CheckedChanged);
            // 
            // iCancel
            // 
            this.iCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancel.Location = new System.Drawing.Point(484, 287);
            this.iCancel.Name = "iCancel";
            this.iCancel.Size = new System.Drawing.Size(75, 23);
            this.iCancel.TabIndex = 26;
            this.iCancel.Text = "取消";
            this.iCancel.UseVisualStyleBackColor = true;
            // 
            // iOK
            // 
            this.iOK.Location = new System.Drawing.Point(328, 287);
            this.iOK.Name = "iOK";
            this.iOK.Size = new System.Drawing.Size(75, 23);
            this.iOK.TabIndex = 25;
            this.iOK.Text = "确定";
            this.iOK.UseVisualStyleBackColor = true;
            this.iOK.Click += new System.EventHandler(this.iOK_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 63);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 28;
            this.label5.Text = "备份位置：";
            // 
            // cmbBackupStyle
            // 
            this.cmbBackupStyle.FormattingEnabled = true;
            this.cmbBackupStyle.Items.AddRange(new object[] {
            "原地备份",
            "指定磁盘",
            "跨机共享"});
            this.cmbBackupStyle.Location = new System.Drawing.Point(125, 63);
            this.cmbBackupStyle.Name = "cmbBackupStyle";
            this.cmbBackupStyle.Size = new System.Drawing.Size(134, 20);
            this.cmbBackupStyle.TabIndex = 27;
            this.cmbBackupStyle.Text = "原地备份";
            this.cmbBackupStyle.SelectedIndexChanged += new System.EventHandler(this.cmbBackupStyle_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 110);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(113, 12);
            this.label6.TabIndex = 30;
            this.label6.Text = "指定磁盘（本机）：";
            // 
            // cmbBackupDisk
            // 
            this.cmbBackupDisk.FormattingEnabled = true;
            this.cmbBackupDisk.Items.AddRange(new object[] {
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K"});
            this.cmbBackupDisk.Location = new System.Drawing.Point(125, 107);
            this.cmbBackupDisk.Name = "cmbBackupDisk";
            this.cmbBackupDisk.Size = new System.Drawing.Size(65, 20);
            this.cmbBackupDisk.TabIndex = 29;
            this.cmbBackupDisk.Text = "D";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnTest);
            this.groupBox1.Controls.Add(this.cmbSize);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cmbLevel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(12, 18);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(270, 240);
            this.groupBox1.TabIndex = 31;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "压缩设置";
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(164, 192);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(87, 23);
            this.btnTest.TabIndex = 34;
            this.btnTest.Text = "测试压缩";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnTestConn);
            this.groupBox2.Controls.Add(this.btnRestore);
            this.groupBox2.Controls.Add(this.txtShare);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.btnDelBackup);
            this.groupBox2.Controls.Add(this.chkBackup);
            this.groupBox2.Controls.Add(this.cmbBackupStyle);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.cmbBackupDisk);
            this.groupBox2.Location = new System.Drawing.Point(299, 18);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(270, 240);
            this.groupBox2.TabIndex = 32;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "备份设置";
            // 
            // btnDelBackup
            // 
            this.btnDelBackup.Location = new System.Drawing.Point(77, 192);
            this.btnDelBackup.Name = "btnDelBackup";
            this.btnDelBackup.Size = new System.Drawing.Size(65, 23);
            this.btnDelBackup.TabIndex = 33;
            this.btnDelBackup.Text = "删除";
            this.btnDelBackup.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 147);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 12);
            this.label7.TabIndex = 34;
            this.label7.Text = "MongoDB （跨机）：";
            // 
            // txtShare
            // 
            this.txtShare.Location = new System.Drawing.Point(125, 144);
            this.txtShare.Name = "txtShare";
            this.txtShare.Size = new System.Drawing.Size(134, 21);
            this.txtShare.TabIndex = 35;
            this.txtShare.Text = "localhost";
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(8, 192);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(63, 23);
            this.btnRestore.TabIndex = 36;
            this.btnRestore.Text = "恢复";
            this.btnRestore.UseVisualStyleBackColor = true;
            // 
            // btnTestConn
            // 
            this.btnTestConn.Location = new System.Drawing.Point(194, 192);
            this.btnTestConn.Name = "btnTestConn";
            this.btnTestConn.Size = new System.Drawing.Size(65, 23);
            this.btnTestConn.TabIndex = 37;
            this.btnTestConn.Text = "测试";
            this.btnTestConn.UseVisualStyleBackColor = true;
            this.btnTestConn.Click += new System.EventHandler(this.btnTestConn_Click);
            // 
            // FormImageCompressConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.iCancel;
            this.ClientSize = new System.Drawing.Size(584, 332);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.iCancel);
            this.Controls.Add(this.iOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImageCompressConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "图片压缩高级配置";
            this.Load += new System.EventHandler(this.FormImageCompressConfig_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbLevel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkBackup;
        private System.Windows.Forms.Button iCancel;
        private System.Windows.Forms.Button iOK;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbBackupStyle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbBackupDisk;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnDelBackup;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.TextBox txtShare;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Button btnTestConn;
    }
}
