/*
 * Dialog for editing the file-preview settings held in the static FilePreviewConfig. The
 * constructor copies the three flags into check boxes, looks for a registered Word COM version,
 * lists each site's existing CityTemp and BufFile folders, and lists the extra include folders.
 * Add, remove and clear edit only the include list box. Nothing is saved until OK, which writes
 * the flags back, saves the unchecked folders as ExcludeFolders and saves the list box as
 * IncludeFolders. Clearing the cache deletes Preview folders straight away and does not depend on
 * OK or Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 文件预览选项窗口
    /// </summary>
    public class FormFilePreviewConfig : Form
    {
        private Label label1;
        private Label label2;
        private Label labelOfficeVersion;
        private Label label4;
        /// <summary>
        /// A checked item means the folder stays watched; on OK each unchecked item is saved as an
        /// excluded folder.
        /// </summary>
        private CheckedListBox listBoxExcludeFolders;//只是排除，不需要编辑
        private Label label5;
        /// <summary>
        /// Holds path strings. On OK only string items are kept, because of OfType&lt;string&gt;.
        /// </summary>
        private ListBox listBoxIncludeFolders;//可以对这个编辑目录
        private CheckBox checkBoxEnableWatch;
        private LinkLabel iAdd;
        private LinkLabel iRemove;
        private LinkLabel iClear;
        private Button iOK;
        private Button iCancel;
        private CheckBox checkBoxEnablePreconversion;
        private Button iClearCache;
        private CheckBox chkImageCompress; // chk图片压缩
        private Button btnImageCompressConfig;

        public FormFilePreviewConfig()
        {
            // Must run first, because every control field is null until the designer code creates
            // it.
            InitializeComponent();

            // DoubleBuffer and VistaTheme
            VistaUI.SetDoubleBuffered(listBoxExcludeFolders);
            VistaUI.SetVistaTheme(listBoxExcludeFolders);

            VistaUI.SetDoubleBuffered(listBoxIncludeFolders);
            VistaUI.SetVistaTheme(listBoxIncludeFolders);
            

            checkBoxEnableWatch.Checked = FilePreviewConfig.EnableWatcher;
            checkBoxEnablePreconversion.Checked = FilePreviewConfig.EnablePreconversion;
            chkImageCompress.Checked = FilePreviewConfig.EnableImageCompress;

            LoadOfficeVersion();
            LoadExcludeFolders();
            LoadIncludeFolders();
        }

        // 加载Office版本
        void LoadOfficeVersion()
        {
            // Checks ProgIDs from newest to oldest and stops at the first one registered, so a
            // machine with both 15 and 14 registered shows 2013.
            Type wordType = GetTypeFromProgID("Word.Application.16");

            if (wordType != null)
            {
                labelOfficeVersion.Text = "Microsoft Office 2016及以上";
                return;
            }

            wordType = GetTypeFromProgID("Word.Application.15");

            if (wordType != null)
            {
                labelOfficeVersion.Text = "Microsoft Office 2013";
                return;
            }

            wordType = GetTypeFromProgID("Word.Application.14");

            if (wordType != null)
            {
                labelOfficeVersion.Text = "Microsoft Office 2010";
                return;
            }

            wordType = GetTypeFromProgID("Word.Application.12");

            if (wordType != null)
            {
                labelOfficeVersion.Text = "Microsoft Office 2007";
                return;
            }

            // Reached only when none of the four ProgIDs resolves; the red text overrides the
            // designer's HotTrack colour.
            labelOfficeVersion.ForeColor = Color.Red;
            labelOfficeVersion.Text = "未安装 Office 或版本不匹配，建议安装Microsoft Office 2013";
        }

        // 非 Windows（Mono）下没有 COM 注册表，按“未找到该版本”处理
        static Type GetTypeFromProgID(string progID)
        {
            // Type.GetTypeFromProgID returns null for an unregistered ProgID, so a null result
            // from either path means that version was not found.
            try { return Type.GetTypeFromProgID(progID); }
            catch (NotImplementedException) { return null; }
        }

        void LoadExcludeFolders()
        {
            foreach (var siteInfo in Utilties.EnumSiteInfo())
            {
                // Only folders that exist are listed. A missing folder therefore never appears
                // here, and it is never written to ExcludeFolders on OK.
                string cityTemp = Path.Combine(siteInfo.PhysicalPath, "CityTemp");

                if (Directory.Exists(cityTemp))
                    listBoxExcludeFolders.Items.Add(cityTemp, !FilePreviewConfig.IsFolderExcluded(cityTemp));

                string bufFile = Path.Combine(siteInfo.PhysicalPath, "BufFile");

                if (Directory.Exists(bufFile))
                    listBoxExcludeFolders.Items.Add(bufFile, !FilePreviewConfig.IsFolderExcluded(bufFile));
            }
        }

        void LoadIncludeFolders()
        {
            // Shows the saved list; edits stay in the list box until OK.
            foreach (var folder in FilePreviewConfig.IncludeFolders)
                listBoxIncludeFolders.Items.Add(folder);
        }

        private void iAdd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                if (folderDialog.ShowDialog() != DialogResult.OK)
                    return;

                // Existing entries are not checked, so the same path can be added twice.
                listBoxIncludeFolders.Items.Add(folderDialog.SelectedPath);
            }
        }

        private void iRemove_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Copies the indices before removing anything and then removes from the end, so each
            // removal leaves the smaller indices unchanged. With 1 and 3 selected, item 3 goes
            // first and item 1 is still at index 1.
            var items = listBoxIncludeFolders.SelectedIndices.OfType<int>().ToArray();
            foreach (var index in Enumerable.Reverse(items))
                listBoxIncludeFolders.Items.RemoveAt(index);
        }

        private void iClear_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            listBoxIncludeFolders.Items.Clear();
        }

        private void iClearCache_Click(object sender, EventArgs e)
        {
            // The wait cursor is disposed before the message box appears.
            using (new WaitCursor())
            {
                foreach (var siteInfo in Utilties.EnumSiteInfo())
                {
                    string cityTemp = Path.Combine(siteInfo.PhysicalPath, "CityTemp");

                    if (Directory.Exists(cityTemp))
                    {
                        // Deletes the Preview folder inside each subfolder of CityTemp. A missing
                        // or locked Preview throws and is swallowed, so one failure does not stop
                        // the other deletions.
                        foreach (var tempFolder in Directory.GetDirectories(cityTemp))
                        {
                            try
                            {
                                // 清空Preview目录
                                Directory.Delete(Path.Combine(tempFolder, "Preview"), true);
                            }
                            catch { }
                        }
                    }

                    string bufFile = Path.Combine(siteInfo.PhysicalPath, "BufFile");

                    if (Directory.Exists(bufFile))
                    {
                        try
                        {
                            // 清空Preview目录
                            Directory.Delete(Path.Combine(bufFile, "Preview"), true);
                        }
                        catch { }
                    }
                }

                // Reads the saved include folders, not the unsaved edits in the list box, so a
                // folder added in this session is not cleared until OK has saved it.
                foreach (var includeFolder in FilePreviewConfig.IncludeFolders)
                {
                    if (Directory.Exists(includeFolder))
                    {
                        try
                        {
                            Directory.Delete(Path.Combine(includeFolder, "Preview"), true);
                        }
                        catch { }
                    }
                }
            }

            // Shown even if some deletions failed silently.
            MessageBox.Show(this, "缓存清除完毕。", "提示", 
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void iOK_Click(object sender, EventArgs e)
        {
            FilePreviewConfig.EnableWatcher = checkBoxEnableWatch.Checked;
            FilePreviewConfig.EnablePreconversion = checkBoxEnablePreconversion.Checked;
            FilePreviewConfig.EnableImageCompress = chkImageCompress.Checked;

            // 从CheckedListBox里获取排除目录
            List<string> excludeFolders = new List<string>();

            for (int i = 0; i < listBoxExcludeFolders.Items.Count; i++)
            {
                // An unchecked item means the folder is excluded; GetItemText returns the path
                // string that was added.
                if (!listBoxExcludeFolders.GetItemChecked(i))
                    excludeFolders.Add(listBoxExcludeFolders.GetItemText(listBoxExcludeFolders.Items[i]));
            }

            FilePreviewConfig.ExcludeFolders = excludeFolders.ToArray();

            // 从ListBox里获取包含目录
            FilePreviewConfig.IncludeFolders = listBoxIncludeFolders.Items.OfType<string>().ToArray();

            // Setting DialogResult closes the modal dialog. Cancel closes it through iCancel's own
            // DialogResult and saves nothing.
            this.DialogResult = DialogResult.OK;
        }

        private void btnImageCompressConfig_Click(object sender, EventArgs e)
        {
            // The child dialog's result is ignored here.
            using (FormImageCompressConfig formImageCompressConfig = new FormImageCompressConfig())
                formImageCompressConfig.ShowDialog();
        }

        #region Windows窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelOfficeVersion = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.listBoxExcludeFolders = new System.Windows.Forms.CheckedListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.listBoxIncludeFolders = new System.Windows.Forms.ListBox();
            this.checkBoxEnableWatch = new System.Windows.Forms.CheckBox();
            this.iAdd = new System.Windows.Forms.LinkLabel();
            this.iRemove = new System.Windows.Forms.LinkLabel();
            this.iClear = new System.Windows.Forms.LinkLabel();
            this.iOK = new System.Windows.Forms.Button();
            this.iCancel = new System.Windows.Forms.Button();
            this.checkBoxEnablePreconversion = new System.Windows.Forms.CheckBox();
            this.iClearCache = new System.Windows.Forms.Button();
            this.chkImageCompress = new System.Windows.Forms.CheckBox();
            this.btnImageCompressConfig = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Info;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(3);
            this.label1.Size = new System.Drawing.Size(547, 33);
            this.label1.TabIndex = 0;
            this.label1.Text = "功能说明：利用 Office 二次开发组件，在服务后台将 Word、Excel、PowerPoint 文档转为 PDF 或 HTML 格式，为图片文件生成缩略" +
    "图，这些格式可在客户端用作预览显示。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(173, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "检测到当前的 Office 版本为：";
            // 
            // labelOfficeVersion
            // 
            this.labelOfficeVersion.AutoSize = true;
            this.labelOfficeVersion.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelOfficeVersion.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelOfficeVersion.Location = new System.Drawing.Point(191, 56);
            this.labelOfficeVersion.Name = "labelOfficeVersion";
            this.labelOfficeVersion.Size = new System.Drawing.Size(152, 12);
            this.labelOfficeVersion.TabIndex = 2;
            this.labelOfficeVersion.Text = "Microsoft Office 2013";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(28, 112);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(431, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "系统自动检测到以下 IIS 目录可被监视，如无需要，可去掉该目录前面的“√”";
            // 
            // listBoxExcludeFolders
            // 
            this.listBoxExcludeFolders.FormattingEnabled = true;
            this.listBoxExcludeFolders.IntegralHeight = false;
            this.listBoxExcludeFolders.Location = new System.Drawing.Point(30, 127);
            this.listBoxExcludeFolders.Name = "listBoxExcludeFolders";
            this.listBoxExcludeFolders.Size = new System.Drawing.Size(529, 58);
            this.listBoxExcludeFolders.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(28, 188);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(173, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "手动添加额外需要监视的目录：";
            // 
            // listBoxIncludeFolders
            // 
            this.listBoxIncludeFolders.FormattingEnabled = true;
            this.listBoxIncludeFolders.IntegralHeight = false;
            this.listBoxIncludeFolders.ItemHeight = 12;
            this.listBoxIncludeFolders.Location = new System.Drawing.Point(30, 203);
            this.listBoxIncludeFolders.Name = "listBoxIncludeFolders";
            this.listBoxIncludeFolders.Size = new System.Drawing.Size(529, 58);
            this.listBoxIncludeFolders.TabIndex = 7;
            // 
            // checkBoxEnableWatch
            // 
            this.checkBoxEnableWatch.AutoSize = true;
            this.checkBoxEnableWatch.Location = new System.Drawing.Point(12, 87);
            this.checkBoxEnableWatch.Name = "checkBoxEnableWatch";
            this.checkBoxEnableWatch.Size = new System.Drawing.Size(492, 16);
            this.checkBoxEnableWatch.TabIndex = 3;
            this.checkBoxEnableWatch.Text = "启用文件变动监视（当服务器发现有新上传、删除、改名文件时，预先转码以减少等待）";
            this.checkBoxEnableWatch.UseVisualStyleBackColor = true;
            // 
            // iAdd
            // 
            this.iAdd.AutoSize = true;
            this.iAdd.Location = new System.Drawing.Point(28, 264);
            this.iAdd.Name = "iAdd";
            this.iAdd.Size = new System.Drawing.Size(29, 12);
            this.iAdd.TabIndex = 8;
            this.iAdd.TabStop = true;
            this.iAdd.Text = "添加";
            this.iAdd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iAdd_LinkClicked);
            // 
            // iRemove
            // 
            this.iRemove.AutoSize = true;
            this.iRemove.Location = new System.Drawing.Point(63, 264);
            this.iRemove.Name = "iRemove";
            this.iRemove.Size = new System.Drawing.Size(29, 12);
            this.iRemove.TabIndex = 9;
            this.iRemove.TabStop = true;
            this.iRemove.Text = "删除";
            this.iRemove.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iRemove_LinkClicked);
            // 
            // iClear
            // 
            this.iClear.AutoSize = true;
            this.iClear.Location = new System.Drawing.Point(530, 264);
            this.iClear.Name = "iClear";
            this.iClear.Size = new System.Drawing.Size(29, 12);
            this.iClear.TabIndex = 10;
            this.iClear.TabStop = true;
            this.iClear.Text = "清空";
            this.iClear.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iClear_LinkClicked);
            // 
            // iOK
            // 
            this.iOK.Location = new System.Drawing.Point(403, 352);
            this.iOK.Name = "iOK";
            this.iOK.Size = new System.Drawing.Size(75, 23);
            this.iOK.TabIndex = 13;
            this.iOK.Text = "确定";
            this.iOK.UseVisualStyleBackColor = true;
            this.iOK.Click += new System.EventHandler(this.iOK_Click);
            // 
            // iCancel
            // 
            this.iCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancel.Location = new System.Drawing.Point(484, 352);
            this.iCancel.Name = "iCancel";
            this.iCancel.Size = new System.Drawing.Size(75, 23);
            this.iCancel.TabIndex = 14;
            this.iCancel.Text = "取消";
            this.iCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnablePreconversion
            // 
            this.checkBoxEnablePreconversion.AutoSize = true;
            this.checkBoxEnablePreconversion.Location = new System.Drawing.Point(14, 291);
            this.checkBoxEnablePreconversion.Name = "checkBoxEnablePreconversion";
            this.checkBoxEnablePreconversion.Size = new System.Drawing.Size(468, 16);
            this.checkBoxEnablePreconversion.TabIndex = 11;
            this.checkBoxEnablePreconversion.Text = "启用预转换（服务后台预先将支持格式的文件转码为预览文件，提高前端响应速度）";
            this.checkBoxEnablePreconversion.UseVisualStyleBackColor = true;
            // 
            // iClearCache
            // 
            this.iClearCache.Location = new System.Drawing.Point(12, 352);
            this.iClearCache.Name = "iClearCache";
            this.iClearCache.Size = new System.Drawing.Size(100, 23);
            this.iClearCache.TabIndex = 12;
            this.iClearCache.Text = "清除预览缓存";
            this.iClearCache.UseVisualStyleBackColor = true;
            this.iClearCache.Click += new System.EventHandler(this.iClearCache_Click);
            // 
            // chkImageCompress
            // 
            this.chkImageCompress.AutoSize = true;
            this.chkImageCompress.Location = new System.Drawing.Point(14, 318);
            this.chkImageCompress.Name = "chkImageCompress";
            this.chkImageCompress.Size = new System.Drawing.Size(360, 16);
            this.chkImageCompress.TabIndex = 15;
            this.chkImageCompress.Text = "启用图片压缩（服务后台自动压缩新上传的图片，以节省空间）";
            this.chkImageCompress.UseVisualStyleBackColor = true;
            // 
            // btnImageCompressConfig
            // 
            this.btnImageCompressConfig.Location = new System.Drawing.Point(141, 352);
            this.btnImageCompressConfig.Name = "btnImageCompressConfig";
            this.btnImageCompressConfig.Size = new System.Drawing.Size(100, 23);
            this.btnImageCompressConfig.TabIndex = 16;
            this.btnImageCompressConfig.Text = "图片压缩设置";
            this.btnImageCompressConfig.UseVisualStyleBackColor = true;
            this.btnImageCompressConfig.Click += new System.EventHandler(this.btnImageCompressConfig_Click);
            // 
            // FormFilePreviewConfig
            // 
            this.AcceptButton = this.iOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.iCancel;
            this.ClientSize = new System.Drawing.Size(585, 390);
            this.Controls.Add(this.btnImageCompressConfig);
            this.Controls.Add(this.chkImageCompress);
            this.Controls.Add(this.iClearCache);
            this.Controls.Add(this.iCancel);
            this.Controls.Add(this.iOK);
            this.Controls.Add(this.iClear);
            this.Controls.Add(this.iRemove);
            this.Controls.Add(this.iAdd);
            this.Controls.Add(this.checkBoxEnablePreconversion);
            this.Controls.Add(this.checkBoxEnableWatch);
            this.Controls.Add(this.listBoxIncludeFolders);
            this.Controls.Add(this.listBoxExcludeFolders);
            this.Controls.Add(this.labelOfficeVersion);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFilePreviewConfig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "文件预览配置";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
