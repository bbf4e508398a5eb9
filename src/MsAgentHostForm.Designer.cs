namespace TaldaLor.CityInterfaceAgent
{
    partial class MsAgentHostForm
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
            this.labelHost = new System.Windows.Forms.Label();
            this.imgState = new System.Windows.Forms.PictureBox();
            this.labelState = new System.Windows.Forms.Label();
            this.iStart = new System.Windows.Forms.Button();
            this.iStop = new System.Windows.Forms.Button();
            this.iClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.imgState)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "控制器地址：";
            // 
            // labelHost
            // 
            this.labelHost.AutoSize = true;
            this.labelHost.Location = new System.Drawing.Point(95, 16);
            this.labelHost.Name = "labelHost";
            this.labelHost.Size = new System.Drawing.Size(0, 12);
            this.labelHost.TabIndex = 1;
            // 
            // imgState
            // 
            this.imgState.Location = new System.Drawing.Point(14, 42);
            this.imgState.Name = "imgState";
            this.imgState.Size = new System.Drawing.Size(16, 16);
            this.imgState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgState.TabIndex = 2;
            this.imgState.TabStop = false;
            // 
            // labelState
            // 
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(36, 44);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(0, 12);
            this.labelState.TabIndex = 3;
            // 
            // iStart
            // 
            this.iStart.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Start;
            this.iStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.iStart.Location = new System.Drawing.Point(14, 74);
            this.iStart.Name = "iStart";
            this.iStart.Size = new System.Drawing.Size(90, 25);
            this.iStart.TabIndex = 4;
            this.iStart.Text = "启动(&S)";
            this.iStart.UseVisualStyleBackColor = true;
            this.iStart.Click += new System.EventHandler(this.iStart_Click);
            // 
            // iStop
            // 
            this.iStop.Image = global::TaldaLor.CityInterfaceAgent.Properties.Resources.Stop;
            this.iStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.iStop.Location = new System.Drawing.Point(110, 74);
            this.iStop.Name = "iStop";
            this.iStop.Size = new System.Drawing.Size(90, 25);
            this.iStop.TabIndex = 5;
            this.iStop.Text = "停止(&T)";
            this.iStop.UseVisualStyleBackColor = true;
            this.iStop.Click += new System.EventHandler(this.iStop_Click);
            // 
            // iClose
            // 
            this.iClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iClose.Location = new System.Drawing.Point(206, 74);
            this.iClose.Name = "iClose";
            this.iClose.Size = new System.Drawing.Size(90, 25);
            this.iClose.TabIndex = 6;
            this.iClose.Text = "关闭";
            this.iClose.UseVisualStyleBackColor = true;
            // 
            // MsAgentHostForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.iClose;
            this.ClientSize = new System.Drawing.Size(310, 112);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelHost);
            this.Controls.Add(this.imgState);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.iStart);
            this.Controls.Add(this.iStop);
            this.Controls.Add(this.iClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsAgentHostForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "微服务控制器";
            ((System.ComponentModel.ISupportInitialize)(this.imgState)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelHost;
        private System.Windows.Forms.PictureBox imgState;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.Button iStart;
        private System.Windows.Forms.Button iStop;
        private System.Windows.Forms.Button iClose;
    }
}
