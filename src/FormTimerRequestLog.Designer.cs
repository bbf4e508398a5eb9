namespace TaldaLor.CityInterfaceAgent
{
    partial class FormTimerRequestLog
    {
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listViewLog = new System.Windows.Forms.ListView();
            this.columnTime = new System.Windows.Forms.ColumnHeader();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnMethod = new System.Windows.Forms.ColumnHeader();
            this.columnUrl = new System.Windows.Forms.ColumnHeader();
            this.columnStatus = new System.Windows.Forms.ColumnHeader();
            this.columnResult = new System.Windows.Forms.ColumnHeader();
            this.columnCost = new System.Windows.Forms.ColumnHeader();
            this.datePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.iClose = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelLoading = new System.Windows.Forms.Label();
            this.datePickerTo = new System.Windows.Forms.DateTimePicker();
            this.iMonthAgo = new System.Windows.Forms.LinkLabel();
            this.iThreeMonthAgo = new System.Windows.Forms.LinkLabel();
            this.iYearAgo = new System.Windows.Forms.LinkLabel();
            this.iWeekAgo = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxStatus = new System.Windows.Forms.ComboBox();
            this.iRefresh = new System.Windows.Forms.Button();
            this.labelSpace = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label(); 
            this.iClear = new System.Windows.Forms.LinkLabel();
            this.timerLogFileSize = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // listViewLog
            // 
            this.listViewLog.AllowColumnReorder = true;
            this.listViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnTime,
            this.columnName,
            this.columnMethod,
            this.columnUrl,
            this.columnStatus,
            this.columnCost,
            this.columnResult});
            this.listViewLog.FullRowSelect = true;
            this.listViewLog.GridLines = true;
            this.listViewLog.HideSelection = false;
            this.listViewLog.Location = new System.Drawing.Point(12, 65);
            this.listViewLog.Name = "listViewLog";
            this.listViewLog.Size = new System.Drawing.Size(918, 348);
            this.listViewLog.TabIndex = 17;
            this.listViewLog.UseCompatibleStateImageBehavior = false;
            this.listViewLog.View = System.Windows.Forms.View.Details;
            this.listViewLog.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewLog_ColumnClick);
            this.listViewLog.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listViewLog_RetrieveVirtualItem);
            this.listViewLog.DoubleClick += new System.EventHandler(this.listViewLog_DoubleClick);
            // 
            // columnTime
            // 
            this.columnTime.Text = "请求时间";
            this.columnTime.Width = 140;
            //
            // columnName
            //
            this.columnName.Text = "请求名称";
            this.columnName.Width = 120;
            // 
            // columnMethod
            // 
            this.columnMethod.Text = "请求方法";
            this.columnMethod.Width = 70;
            //
            // columnUrl
            //
            this.columnUrl.Text = "请求URL";
            this.columnUrl.Width = 260;
            // 
            // columnStatus
            // 
            this.columnStatus.Text = "请求状态";
            this.columnStatus.Width = 80;
            //
            // columnResult
            //
            this.columnResult.Text = "返回结果";
            this.columnResult.Width = 220;
            // 
            // columnCost
            // 
            this.columnCost.Text = "耗时 (ms)";
            this.columnCost.Width = 80;
            // 
            // datePickerFrom
            // 
            this.datePickerFrom.Location = new System.Drawing.Point(83, 10);
            this.datePickerFrom.Name = "datePickerFrom";
            this.datePickerFrom.Size = new System.Drawing.Size(121, 21);
            this.datePickerFrom.TabIndex = 1;
            this.datePickerFrom.ValueChanged += new System.EventHandler(this.OnRefresh);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "起始日期：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 8;
            this.label2.Text = "请求名称：";
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Location = new System.Drawing.Point(83, 39);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(121, 20);
            this.comboBoxType.TabIndex = 9;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.OnRefresh);
            // 
            // iClose
            // 
            this.iClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iClose.Location = new System.Drawing.Point(840, 435);
            this.iClose.Name = "iClose";
            this.iClose.Size = new System.Drawing.Size(90, 23);
            this.iClose.TabIndex = 21;
            this.iClose.Text = "关闭";
            this.iClose.UseVisualStyleBackColor = true;
            this.iClose.Click += new System.EventHandler(this.iClose_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 419);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(918, 10);
            this.progressBar.TabIndex = 18;
            // 
            // labelLoading
            // 
            this.labelLoading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLoading.Location = new System.Drawing.Point(256, 435);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new System.Drawing.Size(429, 23);
            this.labelLoading.TabIndex = 20;
            this.labelLoading.Text = "正在查询...";
            this.labelLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // datePickerTo
            // 
            this.datePickerTo.Location = new System.Drawing.Point(507, 10);
            this.datePickerTo.Name = "datePickerTo";
            this.datePickerTo.Size = new System.Drawing.Size(121, 21);
            this.datePickerTo.TabIndex = 7;
            this.datePickerTo.ValueChanged += new System.EventHandler(this.OnRefresh);
            // 
            // iMonthAgo
            // 
            this.iMonthAgo.AutoSize = true;
            this.iMonthAgo.Location = new System.Drawing.Point(257, 16);
            this.iMonthAgo.Name = "iMonthAgo";
            this.iMonthAgo.Size = new System.Drawing.Size(53, 12);
            this.iMonthAgo.TabIndex = 3;
            this.iMonthAgo.TabStop = true;
            this.iMonthAgo.Text = "一个月前";
            this.iMonthAgo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iMonthAgo_LinkClicked);
            // 
            // iThreeMonthAgo
            // 
            this.iThreeMonthAgo.AutoSize = true;
            this.iThreeMonthAgo.Location = new System.Drawing.Point(316, 16);
            this.iThreeMonthAgo.Name = "iThreeMonthAgo";
            this.iThreeMonthAgo.Size = new System.Drawing.Size(53, 12);
            this.iThreeMonthAgo.TabIndex = 4;
            this.iThreeMonthAgo.TabStop = true;
            this.iThreeMonthAgo.Text = "三个月前";
            this.iThreeMonthAgo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iThreeMonthAgo_LinkClicked);
            // 
            // iYearAgo
            // 
            this.iYearAgo.AutoSize = true;
            this.iYearAgo.Location = new System.Drawing.Point(375, 16);
            this.iYearAgo.Name = "iYearAgo";
            this.iYearAgo.Size = new System.Drawing.Size(41, 12);
            this.iYearAgo.TabIndex = 5;
            this.iYearAgo.TabStop = true;
            this.iYearAgo.Text = "一年前";
            this.iYearAgo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iYearAgo_LinkClicked);
            // 
            // iWeekAgo
            // 
            this.iWeekAgo.AutoSize = true;
            this.iWeekAgo.Location = new System.Drawing.Point(210, 16);
            this.iWeekAgo.Name = "iWeekAgo";
            this.iWeekAgo.Size = new System.Drawing.Size(41, 12);
            this.iWeekAgo.TabIndex = 2;
            this.iWeekAgo.TabStop = true;
            this.iWeekAgo.Text = "一周前";
            this.iWeekAgo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iWeekAgo_LinkClicked);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(436, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "截止日期：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(224, 42);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 12;
            this.label5.Text = "请求状态：";
            // 
            // comboBoxStatus
            // 
            this.comboBoxStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStatus.FormattingEnabled = true;
            this.comboBoxStatus.Location = new System.Drawing.Point(295, 39);
            this.comboBoxStatus.Name = "comboBoxStatus";
            this.comboBoxStatus.Size = new System.Drawing.Size(121, 20);
            this.comboBoxStatus.TabIndex = 13;
            this.comboBoxStatus.SelectedIndexChanged += new System.EventHandler(this.OnRefresh);
            // 
            // iRefresh
            // 
            this.iRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iRefresh.Location = new System.Drawing.Point(12, 435);
            this.iRefresh.Name = "iRefresh";
            this.iRefresh.Size = new System.Drawing.Size(90, 23);
            this.iRefresh.TabIndex = 19;
            this.iRefresh.Text = "刷新";
            this.iRefresh.UseVisualStyleBackColor = true;
            this.iRefresh.Click += new System.EventHandler(this.OnRefresh);
            // 
            // labelSpace
            // 
            this.labelSpace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSpace.AutoSize = true;
            this.labelSpace.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelSpace.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelSpace.Location = new System.Drawing.Point(780, 50);
            this.labelSpace.Name = "labelSpace";
            this.labelSpace.Size = new System.Drawing.Size(78, 12);
            this.labelSpace.TabIndex = 15;
            this.labelSpace.Text = "正在计算...";
            //
            // label6
            //
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(649, 50);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 12);
            this.label6.TabIndex = 14;
            this.label6.Text = "日志已占用磁盘空间：";
            //
            // iClear
            //
            this.iClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iClear.AutoSize = true;
            this.iClear.Location = new System.Drawing.Point(877, 50);
            this.iClear.Name = "iClear";
            this.iClear.Size = new System.Drawing.Size(53, 12);
            this.iClear.TabIndex = 16;
            this.iClear.TabStop = true;
            this.iClear.Text = "清空日志";
            this.iClear.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.iClear_LinkClicked);
            // 
            // timerLogFileSize
            // 
            this.timerLogFileSize.Enabled = true;
            this.timerLogFileSize.Interval = 1000;
            this.timerLogFileSize.Tick += new System.EventHandler(this.timerLogFileSize_Tick);
            // 
            // FormTimerRequestLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.iClose;
            this.ClientSize = new System.Drawing.Size(942, 470);
            this.Controls.Add(this.iClear);
            this.Controls.Add(this.labelSpace);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.iYearAgo);
            this.Controls.Add(this.iThreeMonthAgo);
            this.Controls.Add(this.iWeekAgo);
            this.Controls.Add(this.iMonthAgo);
            this.Controls.Add(this.labelLoading);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.iClose);
            this.Controls.Add(this.iRefresh);
            this.Controls.Add(this.comboBoxStatus);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.listViewLog);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.datePickerTo);
            this.Controls.Add(this.datePickerFrom);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(692, 252);
            this.Name = "FormTimerRequestLog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "定时请求日志";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormLog_FormClosed);
            this.Load += new System.EventHandler(this.FormLog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView listViewLog;
        private System.Windows.Forms.ColumnHeader columnTime;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnMethod;
        private System.Windows.Forms.ColumnHeader columnUrl;
        private System.Windows.Forms.ColumnHeader columnStatus;
        private System.Windows.Forms.ColumnHeader columnCost;
        private System.Windows.Forms.ColumnHeader columnResult;
        private System.Windows.Forms.DateTimePicker datePickerFrom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Button iClose;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelLoading;
        private System.Windows.Forms.DateTimePicker datePickerTo;
        private System.Windows.Forms.LinkLabel iMonthAgo;
        private System.Windows.Forms.LinkLabel iThreeMonthAgo;
        private System.Windows.Forms.LinkLabel iYearAgo;
        private System.Windows.Forms.LinkLabel iWeekAgo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxStatus;
        private System.Windows.Forms.Button iRefresh;
        private System.Windows.Forms.Label labelSpace;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.LinkLabel iClear;
        private System.Windows.Forms.Timer timerLogFileSize;
    }
}
