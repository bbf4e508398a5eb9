/*
 * A dialog that edits image compression and backup settings and stores them as strings through
 * FilePreviewConfig. analyze turns the level and size combo texts into numbers. The test button
 * uses those numbers to compress a bundled sample image into a test folder beside the assembly,
 * and OK saves them along with the backup options. On load, stored values are mapped back to combo
 * texts, and three handlers apply the same rule for enabling backup controls from the check box
 * and the backup style.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace TaldaLor.CityInterfaceAgent
{
    public partial class FormImageCompressConfig : Form
    {
        public FormImageCompressConfig()
        {
            InitializeComponent();
        }
        /// <summary>
        /// For the level, the recommended 70 label and any non-integer text give 70, so "85" gives
        /// 85 and "abc" gives 70; the range is not checked. For the size, the presets map to 320,
        /// 480 and 720, and 不压缩 maps to -1. Any other text has P and spaces trimmed from its ends
        /// and is parsed, so "1080P" gives 1080, while non-numeric text such as the 自定义 entry makes
        /// Convert.ToInt32 throw into the caller's catch. Returns false only for a negative custom
        /// size, after showing a message.
        /// </summary>
        bool analyze(out int lev, out int w)
        {
            string llev = this.cmbLevel.Text.Trim();
            lev = 70;
            if (llev == "70（推荐）")
                lev = 70;
            else if (!int.TryParse(llev, out lev))
                lev = 70;

            string lw = this.cmbSize.Text.Trim();
            w = 480;
            switch (lw)
            {
                case "低清（320P）":
                    w = 320;
                    break;
                case "标清（480P）（推荐）":
                    w = 480;
                    break;
                case "高清（720P）":
                    w = 720;
                    break;
                case "不压缩":
                    w = -1;
                    break;
                default:
                    // Trim strips only leading and trailing P and space characters, so "-200P"
                    // parses to -200 and is rejected by the check below.
                    w = Convert.ToInt32(lw.Trim('P', ' '));
                    break;
            }
            // -1 is the 不压缩 option itself.
            if (w < 0 && lw != "不压缩")
            {
                MessageBox.Show("压缩尺寸定义不规范，请修订");
                return false;
            }

            return true;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                int lev = 70;
                int w = 480;
                if (!analyze(out lev, out w))
                    return;
                // The sample image is written once to test\compress.jpg beside the executing
                // assembly and reused on later runs.
                string ldir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "test");
                if (!System.IO.Directory.Exists(ldir))
                    System.IO.Directory.CreateDirectory(ldir);
                string lpath = System.IO.Path.Combine(ldir, "compress.jpg");
                if (!System.IO.File.Exists(lpath))
                {
                    CityInterfaceAgent.Properties.Resources.CompressTest.Save(lpath, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                // The output name encodes the settings: level 70 and width 480 give t_70_480.jpg,
                // so each combination keeps its own file.
                string loutputPath = System.IO.Path.Combine(ldir, "t_" + lev + "_" + w + ".jpg");
                Thumbnail.Make(lpath, loutputPath, w, 0, "W", lev);//设置压缩比例
                MessageBox.Show("压缩完成，点击确定查看输出");
                // Opens the test folder in the shell so the sample and outputs can be compared.
                System.Diagnostics.Process.Start(ldir);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void iOK_Click(object sender, EventArgs e)
        {
            try
            {
                int lev = 70;
                int w = 480;
                if (!analyze(out lev, out w))
                    return;

                // All settings are stored as strings. A width of -1 stands for no compression and
                // is mapped back to 不压缩 by the Load handler.
                FilePreviewConfig.SetValue("ImageCompressLevel", lev.ToString());
                FilePreviewConfig.SetValue("ImageCompressSize", w.ToString());
                // The flag is stored as "1" or "0", and on load an empty value counts as enabled.
                FilePreviewConfig.SetValue("ImageCompressIsBackup", chkBackup.Checked ? "1" : "0");
                var style = cmbBackupStyle.Text;
                FilePreviewConfig.SetValue("ImageCompressBackupStyle", style);
                // ImageCompressBackupDisk holds different things depending on the style: a drive
                // letter for 指定磁盘, the txtShare address for 跨机共享, and an empty string for in-place
                // backup or any other style text.
                switch (style)
                {
                    case "指定磁盘"://此时存的是磁盘名称
                        FilePreviewConfig.SetValue("ImageCompressBackupDisk", cmbBackupDisk.Text);
                        break;
                    case "跨机共享":
                        FilePreviewConfig.SetValue("ImageCompressBackupDisk", txtShare.Text);
                        break;
                    default:
                        FilePreviewConfig.SetValue("ImageCompressBackupDisk", "");
                        break;
                }

                // Setting DialogResult closes the modal dialog with OK. After an exception or a
                // rejected size, the dialog stays open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void FormImageCompressConfig_Load(object sender, EventArgs e)
        {
            try
            {
                btnDelBackup.Enabled = false;//删除备份文件
                btnRestore.Enabled = false;//恢复原始图片
                string lval = FilePreviewConfig.GetValue("ImageCompressLevel");
                if (!string.IsNullOrEmpty(lval))
                {
                    // A stored 70 maps back to the recommended label so the combo shows the preset
                    // entry; any other number appears as plain text.
                    if (lval == "70")
                        cmbLevel.Text = "70（推荐）";
                    else
                        cmbLevel.Text = lval;
                }
                string size = FilePreviewConfig.GetValue("ImageCompressSize");
                if (!string.IsNullOrEmpty(size))
                {
                    switch (size)
                    {
                        case "320":
                            cmbSize.Text = "低清（320P）"; break;
                        case "480":
                            cmbSize.Text = "标清（480P）（推荐）"; break;
                        case "720":
                            cmbSize.Text = "高清（720P）"; break;
                        case "-1":
                            cmbSize.Text = "不压缩"; break;
                        default:
                            // Custom widths get a P suffix, so 600 becomes "600P", which analyze
                            // parses back to 600.
                            cmbSize.Text = size + "P";
                            break;
                    }
                }
                var isBackup = FilePreviewConfig.GetValue("ImageCompressIsBackup");
                // A missing flag counts as backup on, matching the designer default of a checked
                // box.
                if (string.IsNullOrEmpty(isBackup) || isBackup == "1")
                {
                    chkBackup.Checked = true;
                    //备份位置
                    string backupStyle = FilePreviewConfig.GetValue("ImageCompressBackupStyle");
                    if (!string.IsNullOrEmpty(backupStyle))
                        cmbBackupStyle.Text = backupStyle;

                    var backupDisk = FilePreviewConfig.GetValue("ImageCompressBackupDisk");
                    if (!string.IsNullOrEmpty(backupDisk))
                    {
                        // 跨机共享时存的是 MongoDB 地址
                        if (backupStyle == "跨机共享") txtShare.Text = backupDisk;
                        else cmbBackupDisk.Text = backupDisk;
                    }
                }
                else
                    chkBackup.Checked = false;

                // The same enable rule is repeated in both change handlers. The style list is
                // editable only while backup is on, the disk list only for 指定磁盘, and the share box
                // and its test button only for 跨机共享.
                cmbBackupStyle.Enabled = chkBackup.Checked;
                cmbBackupDisk.Enabled = cmbBackupStyle.Enabled && cmbBackupStyle.Text == "指定磁盘";
                this.btnTestConn.Enabled = this.txtShare.Enabled = cmbBackupStyle.Enabled && cmbBackupStyle.Text == "跨机共享";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void chkBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                cmbBackupStyle.Enabled = chkBackup.Checked;
                cmbBackupDisk.Enabled = cmbBackupStyle.Enabled && cmbBackupStyle.Text == "指定磁盘";
                this.btnTestConn.Enabled = this.txtShare.Enabled = cmbBackupStyle.Enabled && cmbBackupStyle.Text == "跨机共享";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmbBackupStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A style change re-applies the rule, so only the control for the chosen target
                // stays editable.
                cmbBackupStyle.Enabled = chkBackup.Checked;
                cmbBackupDisk.Enabled = cmbBackupStyle.Enabled && cmbBackupStyle.Text == "指定磁盘";
                this.btnTestConn.Enabled = this.txtShare.Enabled = cmbBackupStyle.Enabled && cmbBackupStyle.Text == "跨机共享";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The wait cursor covers the blocking Test call on the UI thread. An empty address returns
        /// at once without testing.
        /// </summary>
        private void btnTestConn_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string lshare = this.txtShare.Text;
            if (string.IsNullOrEmpty(lshare)) return;
            var h = new MongoDBHelper(lshare);
            MessageBox.Show(h.Test() ? "连接成功" : "连接失败");
            Cursor.Current = Cursors.Default;
        }
    }
}
