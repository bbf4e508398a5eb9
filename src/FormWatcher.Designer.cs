using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    partial class FormWatcher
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWatcher));
            this.iStart = new System.Windows.Forms.ToolStripButton();
            this.iStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.iRestart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.iFilePreviewConfig = new System.Windows.Forms.ToolStripButton();
            this.iFilePreviewLog = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.iTimerRequestConfig = new System.Windows.Forms.ToolStripButton();
            this.iTimerRequestLog = new System.Windows.Forms.ToolStripButton();
            this.iClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.iCloud = new System.Windows.Forms.ToolStripButton();
            this.iAbout = new System.Windows.Forms.ToolStripButton();
            this.textBoxTrace = new System.Windows.Forms.RichTextBox();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // iStart
            // 
            this.iStart.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Start;
            this.iStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iStart.Name = "iStart";
            this.iStart.Size = new System.Drawing.Size(70, 28);
            this.iStart.Text = "启动";
            this.iStart.Click += new System.EventHandler(this.iStart_Click);
            // 
            // iStop
            // 
            this.iStop.Enabled = false;
            this.iStop.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Stop;
            this.iStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iStop.Name = "iStop";
            this.iStop.Size = new System.Drawing.Size(70, 28);
            this.iStop.Text = "停止";
            this.iStop.Click += new System.EventHandler(this.iStop_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iStart,
            this.iStop,
            this.iRestart,
            this.toolStripSeparator3,
            this.iFilePreviewConfig,
            this.iFilePreviewLog,
            this.toolStripSeparator2,
            this.iTimerRequestConfig,
            this.iTimerRequestLog,
            this.toolStripSeparator1,
            this.iClear,
            this.toolStripSeparator4,
            this.iCloud,
            this.iAbout});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(982, 31);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // iRestart
            // 
            this.iRestart.Enabled = false;
            this.iRestart.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Refresh;
            this.iRestart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iRestart.Name = "iRestart";
            this.iRestart.Size = new System.Drawing.Size(70, 28);
            this.iRestart.Text = "重启";
            this.iRestart.Click += new System.EventHandler(this.iRestart_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // iFilePreviewConfig
            // 
            this.iFilePreviewConfig.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Eye;
            this.iFilePreviewConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iFilePreviewConfig.Name = "iFilePreviewConfig";
            this.iFilePreviewConfig.Size = new System.Drawing.Size(70, 28);
            this.iFilePreviewConfig.Text = "预览";
            this.iFilePreviewConfig.Click += new System.EventHandler(this.iFilePreviewConfig_Click);
            // 
            // iFilePreviewLog
            // 
            this.iFilePreviewLog.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Log;
            this.iFilePreviewLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iFilePreviewLog.Name = "iFilePreviewLog";
            this.iFilePreviewLog.Size = new System.Drawing.Size(70, 28);
            this.iFilePreviewLog.Text = "日志";
            this.iFilePreviewLog.Click += new System.EventHandler(this.iFilePreviewLog_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // iTimerRequestConfig
            // 
            this.iTimerRequestConfig.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Clock;
            this.iTimerRequestConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iTimerRequestConfig.Name = "iTimerRequestConfig";
            this.iTimerRequestConfig.Size = new System.Drawing.Size(106, 28);
            this.iTimerRequestConfig.Text = "定时任务";
            this.iTimerRequestConfig.Click += new System.EventHandler(this.iTimerRequestConfig_Click);
            // 
            // iTimerRequestLog
            // 
            this.iTimerRequestLog.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.ClockHistory;
            this.iTimerRequestLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iTimerRequestLog.Name = "iTimerRequestLog";
            this.iTimerRequestLog.Size = new System.Drawing.Size(70, 28);
            this.iTimerRequestLog.Text = "日志";
            this.iTimerRequestLog.Click += new System.EventHandler(this.iTimerRequestLog_Click);
            // 
            // iClear
            // 
            this.iClear.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.ClearScript;
            this.iClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iClear.Name = "iClear";
            this.iClear.Size = new System.Drawing.Size(70, 28);
            this.iClear.Text = "清屏";
            this.iClear.Click += new System.EventHandler(this.iClear_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 31);
            // 
            // iCloud
            // 
            this.iCloud.Enabled = false;
            this.iCloud.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Monitor;
            this.iCloud.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iCloud.Name = "iCloud";
            this.iCloud.Size = new System.Drawing.Size(88, 28);
            this.iCloud.Text = "微服务";
            this.iCloud.Visible = false;
            this.iCloud.Click += new System.EventHandler(this.iCloud_Click);
            // 
            // iAbout
            // 
            this.iAbout.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.about;
            this.iAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.iAbout.Name = "iAbout";
            this.iAbout.Size = new System.Drawing.Size(70, 28);
            this.iAbout.Text = "关于";
            this.iAbout.Click += new System.EventHandler(this.iAbout_Click);
            // 
            // textBoxTrace
            // 
            this.textBoxTrace.BackColor = System.Drawing.Color.DimGray;
            this.textBoxTrace.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxTrace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxTrace.Font = new System.Drawing.Font("新宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxTrace.ForeColor = System.Drawing.Color.Cyan;
            this.textBoxTrace.Location = new System.Drawing.Point(0, 31);
            this.textBoxTrace.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxTrace.Name = "textBoxTrace";
            this.textBoxTrace.ReadOnly = true;
            this.textBoxTrace.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBoxTrace.Size = new System.Drawing.Size(982, 466);
            this.textBoxTrace.TabIndex = 1;
            this.textBoxTrace.Text = "";
            // 
            // notifyIcon
            // 
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "GIS 服务器";
            // 
            // FormWatcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(982, 497);
            this.Controls.Add(this.textBoxTrace);
            this.Controls.Add(this.toolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FormWatcher";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MapGIS IIS 助理服务监视器 - 未运行";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.SizeChanged += new System.EventHandler(this.FormMain_SizeChanged);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ToolStripButton iStart;
        private ToolStripButton iStop;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStrip toolStrip;
        private ToolStripButton iFilePreviewConfig;
        private RichTextBox textBoxTrace;
        private NotifyIcon notifyIcon;
        private ToolStripButton iFilePreviewLog;
        private ToolStripButton iClear;
        private ToolStripButton iRestart;
        private ToolStripButton iTimerRequestConfig;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton iTimerRequestLog;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton iCloud;
        private ToolStripButton iAbout;
    }
}
