namespace TaldaLor.CityInterfaceAgent
{
    partial class ServiceDetailForm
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
            this.listViewDetail = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnValue = new System.Windows.Forms.ColumnHeader();
            this.iClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewDetail
            // 
            this.listViewDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewDetail.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnValue});
            this.listViewDetail.FullRowSelect = true;
            this.listViewDetail.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewDetail.Location = new System.Drawing.Point(12, 12);
            this.listViewDetail.Name = "listViewDetail";
            this.listViewDetail.Size = new System.Drawing.Size(420, 210);
            this.listViewDetail.TabIndex = 0;
            this.listViewDetail.UseCompatibleStateImageBehavior = false;
            this.listViewDetail.View = System.Windows.Forms.View.Details;
            // 
            // columnName
            // 
            this.columnName.Text = "项目";
            this.columnName.Width = 80;
            // 
            // columnValue
            // 
            this.columnValue.Text = "内容";
            this.columnValue.Width = 320;
            // 
            // iClose
            // 
            this.iClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.iClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iClose.Location = new System.Drawing.Point(357, 232);
            this.iClose.Name = "iClose";
            this.iClose.Size = new System.Drawing.Size(75, 23);
            this.iClose.TabIndex = 1;
            this.iClose.Text = "关闭";
            this.iClose.UseVisualStyleBackColor = true;
            // 
            // ServiceDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.iClose;
            this.ClientSize = new System.Drawing.Size(444, 267);
            this.Controls.Add(this.listViewDetail);
            this.Controls.Add(this.iClose);
            this.MinimizeBox = false;
            this.Name = "ServiceDetailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "服务详情";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListView listViewDetail;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnValue;
        private System.Windows.Forms.Button iClose;
    }
}
