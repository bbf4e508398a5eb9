namespace TaldaLor.CityInterfaceAgent
{
    partial class MicroServiceForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroServiceForm));
            System.Windows.Forms.ListViewGroup listViewGroup40 = new System.Windows.Forms.ListViewGroup("API网关", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup41 = new System.Windows.Forms.ListViewGroup("微服务", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup42 = new System.Windows.Forms.ListViewGroup("IIS站点", System.Windows.Forms.HorizontalAlignment.Left);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.treeViewSites = new System.Windows.Forms.TreeView();
            this.imageListSiteTree = new System.Windows.Forms.ImageList(this.components);
            this.btnAddSite = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.iStart = new System.Windows.Forms.ToolStripButton();
            this.iStop = new System.Windows.Forms.ToolStripButton();
            this.iRestart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.iRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDestroy = new System.Windows.Forms.ToolStripButton();
            this.linkLabelPath = new System.Windows.Forms.LinkLabel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.listViewPlan = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnPort = new System.Windows.Forms.ColumnHeader();
            this.columnPID = new System.Windows.Forms.ColumnHeader();
            this.columnTime = new System.Windows.Forms.ColumnHeader();
            this.columnState = new System.Windows.Forms.ColumnHeader();
            this.columnCPU = new System.Windows.Forms.ColumnHeader();
            this.columnMemory = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.imgState = new System.Windows.Forms.PictureBox();
            this.linkAgentHost = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.lvMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLog = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBrowser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReboot = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStop = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisable = new System.Windows.Forms.ToolStripMenuItem();
            this.timerSlave = new System.Windows.Forms.Timer(this.components);
            this.cmsEnableOne = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuEnable = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgState)).BeginInit();
            this.lvMenu.SuspendLayout();
            this.cmsEnableOne.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(16, 15);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer4);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(950, 471);
            this.splitContainer1.SplitterDistance = 155;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.treeViewSites);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.btnAddSite);
            this.splitContainer4.Size = new System.Drawing.Size(155, 471);
            this.splitContainer4.SplitterDistance = 418;
            this.splitContainer4.TabIndex = 2;
            // 
            // treeViewSites
            // 
            this.treeViewSites.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewSites.HideSelection = false;
            this.treeViewSites.ImageIndex = 0;
            this.treeViewSites.ImageList = this.imageListSiteTree;
            this.treeViewSites.Indent = 11;
            this.treeViewSites.ItemHeight = 22;
            this.treeViewSites.Location = new System.Drawing.Point(0, 0);
            this.treeViewSites.Margin = new System.Windows.Forms.Padding(4);
            this.treeViewSites.Name = "treeViewSites";
            this.treeViewSites.SelectedImageIndex = 0;
            this.treeViewSites.ShowLines = false;
            this.treeViewSites.ShowRootLines = false;
            this.treeViewSites.Size = new System.Drawing.Size(155, 418);
            this.treeViewSites.TabIndex = 0;
            this.treeViewSites.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSites_AfterSelect);
            // 
            // imageListSiteTree
            // 
            this.imageListSiteTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSiteTree.ImageStream")));
            this.imageListSiteTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSiteTree.Images.SetKeyName(0, "Site");
            this.imageListSiteTree.Images.SetKeyName(1, "Solution");
            this.imageListSiteTree.Images.SetKeyName(2, "GlobeGold");
            this.imageListSiteTree.Images.SetKeyName(3, "Local");
            this.imageListSiteTree.Images.SetKeyName(4, "normal");
            this.imageListSiteTree.Images.SetKeyName(5, "warn");
            this.imageListSiteTree.Images.SetKeyName(6, "error");
            // 
            // btnAddSite
            // 
            this.btnAddSite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddSite.Location = new System.Drawing.Point(0, 11);
            this.btnAddSite.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddSite.Name = "btnAddSite";
            this.btnAddSite.Size = new System.Drawing.Size(90, 30);
            this.btnAddSite.TabIndex = 1;
            this.btnAddSite.Text = "附加";
            this.btnAddSite.UseVisualStyleBackColor = true;
            this.btnAddSite.Click += new System.EventHandler(this.btnAddSite_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(790, 471);
            this.splitContainer2.SplitterDistance = 27;
            this.splitContainer2.TabIndex = 13;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.toolStrip);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.linkLabelPath);
            this.splitContainer5.Size = new System.Drawing.Size(790, 27);
            this.splitContainer5.SplitterDistance = 509;
            this.splitContainer5.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iStart,
            this.iStop,
            this.iRestart,
            this.toolStripSeparator3,
            this.iRefresh,
            this.toolStripSeparator1,
            this.toolStripButtonDestroy});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(509, 27);
            this.toolStrip.TabIndex = 6;
            this.toolStrip.Text = "toolStrip1";
            // 
            // iStart
            // 
            this.iStart.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Start;
            this.iStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iStart.Name = "iStart";
            this.iStart.Size = new System.Drawing.Size(56, 24);
            this.iStart.Text = "启动";
            this.iStart.Click += new System.EventHandler(this.iStart_Click);
            // 
            // iStop
            // 
            this.iStop.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Stop;
            this.iStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iStop.Name = "iStop";
            this.iStop.Size = new System.Drawing.Size(56, 24);
            this.iStop.Text = "停止";
            this.iStop.Click += new System.EventHandler(this.iStop_Click);
            // 
            // iRestart
            // 
            this.iRestart.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Refresh;
            this.iRestart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iRestart.Name = "iRestart";
            this.iRestart.Size = new System.Drawing.Size(56, 24);
            this.iRestart.Text = "重启";
            this.iRestart.Click += new System.EventHandler(this.iRestart_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // iRefresh
            // 
            this.iRefresh.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Eye;
            this.iRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iRefresh.Name = "iRefresh";
            this.iRefresh.Size = new System.Drawing.Size(56, 24);
            this.iRefresh.Text = "刷新";
            this.iRefresh.Click += new System.EventHandler(this.iRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonDestroy
            // 
            this.toolStripButtonDestroy.ForeColor = System.Drawing.Color.Red;
            this.toolStripButtonDestroy.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.ClearScript;
            this.toolStripButtonDestroy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDestroy.Name = "toolStripButtonDestroy";
            this.toolStripButtonDestroy.Size = new System.Drawing.Size(56, 24);
            this.toolStripButtonDestroy.Text = "销毁";
            this.toolStripButtonDestroy.Click += new System.EventHandler(this.toolStripButtonDestroy_Click);
            // 
            // linkLabelPath
            // 
            this.linkLabelPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkLabelPath.Location = new System.Drawing.Point(0, 0);
            this.linkLabelPath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabelPath.Name = "linkLabelPath";
            this.linkLabelPath.Size = new System.Drawing.Size(277, 27);
            this.linkLabelPath.TabIndex = 7;
            this.linkLabelPath.TabStop = true;
            this.linkLabelPath.Text = "磁盘路径";
            this.linkLabelPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabelPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPath_LinkClicked);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.listViewPlan);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.panel1);
            this.splitContainer3.Size = new System.Drawing.Size(790, 440);
            this.splitContainer3.SplitterDistance = 387;
            this.splitContainer3.TabIndex = 0;
            // 
            // listViewPlan
            // 
            this.listViewPlan.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnPort,
            this.columnPID,
            this.columnTime,
            this.columnState,
            this.columnCPU,
            this.columnMemory});
            this.listViewPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewPlan.FullRowSelect = true;
            listViewGroup40.Header = "API网关";
            listViewGroup40.Name = "gatewayGroup";
            listViewGroup41.Header = "微服务";
            listViewGroup41.Name = "serviceGroup";
            listViewGroup42.Header = "IIS站点";
            listViewGroup42.Name = "iisGroup";
            this.listViewPlan.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup40,
            listViewGroup41,
            listViewGroup42});
            this.listViewPlan.HideSelection = false;
            this.listViewPlan.Location = new System.Drawing.Point(0, 0);
            this.listViewPlan.Margin = new System.Windows.Forms.Padding(4);
            this.listViewPlan.Name = "listViewPlan";
            this.listViewPlan.Size = new System.Drawing.Size(790, 387);
            this.listViewPlan.TabIndex = 0;
            this.listViewPlan.UseCompatibleStateImageBehavior = false;
            this.listViewPlan.View = System.Windows.Forms.View.Details;
            this.listViewPlan.DoubleClick += new System.EventHandler(this.listViewPlan_DoubleClick);
            this.listViewPlan.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewPlan_MouseClick);
            // 
            // columnName
            // 
            this.columnName.Text = "服务名称";
            this.columnName.Width = 266;
            // 
            // columnPort
            // 
            this.columnPort.Text = "服务端口";
            this.columnPort.Width = 81;
            // 
            // columnPID
            // 
            this.columnPID.Text = "PID";
            // 
            // columnTime
            // 
            this.columnTime.Text = "启动时间";
            this.columnTime.Width = 158;
            // 
            // columnState
            // 
            this.columnState.Text = "状态";
            this.columnState.Width = 75;
            // 
            // columnCPU
            // 
            this.columnCPU.Text = "CPU";
            this.columnCPU.Width = 61;
            // 
            // columnMemory
            // 
            this.columnMemory.Text = "内存";
            this.columnMemory.Width = 80;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.imgState);
            this.panel1.Controls.Add(this.linkAgentHost);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(790, 49);
            this.panel1.TabIndex = 11;
            // 
            // imgState
            // 
            this.imgState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgState.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.normal;
            this.imgState.Location = new System.Drawing.Point(3, 20);
            this.imgState.Name = "imgState";
            this.imgState.Size = new System.Drawing.Size(16, 16);
            this.imgState.TabIndex = 78;
            this.imgState.TabStop = false;
            // 
            // linkAgentHost
            // 
            this.linkAgentHost.ActiveLinkColor = System.Drawing.Color.Transparent;
            this.linkAgentHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkAgentHost.AutoSize = true;
            this.linkAgentHost.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.linkAgentHost.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkAgentHost.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.linkAgentHost.ImageKey = "normal";
            this.linkAgentHost.LinkColor = System.Drawing.Color.Green;
            this.linkAgentHost.Location = new System.Drawing.Point(22, 19);
            this.linkAgentHost.Margin = new System.Windows.Forms.Padding(0);
            this.linkAgentHost.Name = "linkAgentHost";
            this.linkAgentHost.Size = new System.Drawing.Size(93, 16);
            this.linkAgentHost.TabIndex = 8;
            this.linkAgentHost.TabStop = true;
            this.linkAgentHost.Text = "控制器运行中";
            this.linkAgentHost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkAgentHost.UseCompatibleTextRendering = true;
            this.linkAgentHost.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAgentHost_LinkClicked);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(530, 19);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(257, 15);
            this.label7.TabIndex = 77;
            this.label7.Text = "(右键点击列表项可显示更多菜单)";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lvMenu
            // 
            this.lvMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.lvMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDetail,
            this.menuLog,
            this.menuBrowser,
            this.toolStripMenuItem2,
            this.menuReboot,
            this.menuStop,
            this.menuStart,
            this.toolStripMenuItem3,
            this.menuDisable});
            this.lvMenu.Name = "lvMenu";
            this.lvMenu.Size = new System.Drawing.Size(125, 202);
            // 
            // menuDetail
            // 
            this.menuDetail.Name = "menuDetail";
            this.menuDetail.Size = new System.Drawing.Size(124, 22);
            this.menuDetail.Text = "详情展示";
            this.menuDetail.Click += new System.EventHandler(this.menuDetail_Click);
            // 
            // menuLog
            // 
            this.menuLog.Name = "menuLog";
            this.menuLog.Size = new System.Drawing.Size(124, 22);
            this.menuLog.Text = "日志查看";
            this.menuLog.Click += new System.EventHandler(this.menuLog_Click);
            // 
            // menuBrowser
            // 
            this.menuBrowser.Name = "menuBrowser";
            this.menuBrowser.Size = new System.Drawing.Size(124, 22);
            this.menuBrowser.Text = "访问网页";
            this.menuBrowser.Click += new System.EventHandler(this.menuBrowser_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem2.Text = "----";
            // 
            // menuReboot
            // 
            this.menuReboot.Name = "menuReboot";
            this.menuReboot.Size = new System.Drawing.Size(124, 22);
            this.menuReboot.Text = "重启单个";
            this.menuReboot.Click += new System.EventHandler(this.menuReboot_Click);
            // 
            // menuStop
            // 
            this.menuStop.Name = "menuStop";
            this.menuStop.Size = new System.Drawing.Size(124, 22);
            this.menuStop.Text = "停止单个";
            this.menuStop.Click += new System.EventHandler(this.menuStop_Click);
            // 
            // menuStart
            // 
            this.menuStart.Name = "menuStart";
            this.menuStart.Size = new System.Drawing.Size(124, 22);
            this.menuStart.Text = "启动单个";
            this.menuStart.Click += new System.EventHandler(this.menuStart_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem3.Text = "----";
            // 
            // menuDisable
            // 
            this.menuDisable.Name = "menuDisable";
            this.menuDisable.Size = new System.Drawing.Size(124, 22);
            this.menuDisable.Text = "禁用单个";
            this.menuDisable.Click += new System.EventHandler(this.menuDisable_Click);
            // 
            // timerSlave
            // 
            this.timerSlave.Enabled = true;
            this.timerSlave.Interval = 5000;
            this.timerSlave.Tick += new System.EventHandler(this.timerSlave_Tick);
            // 
            // cmsEnableOne
            // 
            this.cmsEnableOne.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsEnableOne.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEnable});
            this.cmsEnableOne.Name = "lvMenu";
            this.cmsEnableOne.Size = new System.Drawing.Size(125, 26);
            // 
            // menuEnable
            // 
            this.menuEnable.Name = "menuEnable";
            this.menuEnable.Size = new System.Drawing.Size(124, 22);
            this.menuEnable.Text = "启用单个";
            this.menuEnable.Click += new System.EventHandler(this.menuEnable_Click);
            // 
            // MicroServiceForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(982, 503);
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MicroServiceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "微服务管理器";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MicroServiceForm_FormClosed);
            this.Load += new System.EventHandler(this.MicroServiceForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgState)).EndInit();
            this.lvMenu.ResumeLayout(false);
            this.cmsEnableOne.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeViewSites;
        private System.Windows.Forms.Button btnAddSite;
        private System.Windows.Forms.ListView listViewPlan;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnPort;
        private System.Windows.Forms.ColumnHeader columnTime;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton iStart;
        private System.Windows.Forms.ToolStripButton iStop;
        private System.Windows.Forms.ToolStripButton iRestart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton iRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonDestroy;
        private System.Windows.Forms.ColumnHeader columnState;
        private System.Windows.Forms.LinkLabel linkLabelPath;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.ColumnHeader columnCPU;
        private System.Windows.Forms.ColumnHeader columnMemory;
        private System.Windows.Forms.ContextMenuStrip lvMenu;
        private System.Windows.Forms.ToolStripMenuItem menuDetail;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem menuReboot;
        private System.Windows.Forms.ToolStripMenuItem menuStop;
        private System.Windows.Forms.ToolStripMenuItem menuStart;
        private System.Windows.Forms.ColumnHeader columnPID;
        private System.Windows.Forms.ToolStripMenuItem menuLog;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ImageList imageListSiteTree;
        private System.Windows.Forms.LinkLabel linkAgentHost;
        private System.Windows.Forms.PictureBox imgState;
        private System.Windows.Forms.Timer timerSlave;
        private System.Windows.Forms.ToolStripMenuItem menuBrowser;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem menuDisable;
        private System.Windows.Forms.ContextMenuStrip cmsEnableOne;
        private System.Windows.Forms.ToolStripMenuItem menuEnable;
    }
}
