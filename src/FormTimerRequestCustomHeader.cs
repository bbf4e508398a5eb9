/*
 * Modal dialog that edits timer-request headers as raw multi-line text. Callers set CustomHeader,
 * show the dialog, and read CustomHeader back after OK. OK sets DialogResult in code, while Cancel
 * returns through the button's own DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	/// <summary>
	/// 编辑定时请求的自定义请求头，每行一个，格式为“名称: 值”。
	/// </summary>
	public class FormTimerRequestCustomHeader : Form {
		Label label1;
		TextBox textBoxHeader;
		Button iOK;
		Button iCancel;

		IContainer components = null;

		public FormTimerRequestCustomHeader() {
			InitializeComponent();
		}

		/// <summary>
		/// 原样的请求头文本；空白文本视为未定义。
		/// </summary>
		public string CustomHeader {
			get { return string.IsNullOrWhiteSpace(textBoxHeader.Text) ? null : textBoxHeader.Text; }
			// Setting null clears the box, so a null value reads back as null through the getter.
			set { textBoxHeader.Text = value ?? ""; }
		}

		private void iOK_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent() {
			this.label1 = new Label();
			this.textBoxHeader = new TextBox();
			this.iOK = new Button();
			this.iCancel = new Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(317, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "每行一个请求头，格式为“名称: 值”，例如 Authorization: Basic xxx";
			// 
			// textBoxHeader
			// 
			this.textBoxHeader.AcceptsReturn = true;
			this.textBoxHeader.Font = new Font("Consolas", 9F);
			this.textBoxHeader.Location = new Point(14, 28);
			this.textBoxHeader.Multiline = true;
			this.textBoxHeader.Name = "textBoxHeader";
			this.textBoxHeader.ScrollBars = ScrollBars.Both;
			this.textBoxHeader.Size = new Size(424, 200);
			this.textBoxHeader.TabIndex = 1;
			this.textBoxHeader.WordWrap = false;
			// 
			// iOK
			// 
			this.iOK.Location = new Point(282, 238);
			this.iOK.Name = "iOK";
			this.iOK.Size = new Size(75, 23);
			this.iOK.TabIndex = 2;
			this.iOK.Text = "确定";
			this.iOK.UseVisualStyleBackColor = true;
			this.iOK.Click += new EventHandler(this.iOK_Click);
			// 
			// iCancel
			// 
			this.iCancel.DialogResult = DialogResult.Cancel;
			this.iCancel.Location = new Point(363, 238);
			this.iCancel.Name = "iCancel";
			this.iCancel.Size = new Size(75, 23);
			this.iCancel.TabIndex = 3;
			this.iCancel.Text = "取消";
			this.iCancel.UseVisualStyleBackColor = true;
			// 
			// FormTimerRequestCustomHeader
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.iCancel;
			this.ClientSize = new Size(450, 273);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxHeader);
			this.Controls.Add(this.iOK);
			this.Controls.Add(this.iCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormTimerRequestCustomHeader";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "定义请求头";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
