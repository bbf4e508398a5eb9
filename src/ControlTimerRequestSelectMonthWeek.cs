using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectMonthWeek : UserControl {
		public ControlTimerRequestSelectMonthWeek() {
			InitializeComponent();
		}
		CheckBox[] _checkBoxes;
		/// <summary>
		/// 选中的周，1...5，5 为最后一周。
		/// </summary>
		public int[] SelectedWeeks {
			// Box i is value i + 1, so the result is ascending and empty when none are checked.
			get { return _checkBoxes.Select((c, i) => c.Checked ? i + 1 : 0).Where(i => i != 0).ToArray(); }
			set { _checkBoxes.Select((c, i) => c.Checked = value.Contains(i + 1)).Count(); }
		}
		bool _isDescriptionValid = false;
		string Description {
			get {
				return string.Join(", ", _checkBoxes.Where(c => c.Checked).Select(c => c.Text));
			}
		}
		void InvalidateDescription() {
			_isDescriptionValid = false;
			if (!IsHandleCreated) {
				base.Text = Description;
				_isDescriptionValid = true;
				return;
			}
			BeginInvoke((Action)(() => {
				if (_isDescriptionValid) return;
				_isDescriptionValid = true;
				base.Text = Description;
			}));
		}
		void checkBox_CheckedChanged(object sender, EventArgs e) {
			InvalidateDescription();
		}
		private void iAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			_checkBoxes.Select(c => c.Checked = true).Count();
		}
		private void iReverse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			_checkBoxes.Select(c => c.Checked = !c.Checked).Count();
		}
		#region 设计器生成

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			iReverse = new LinkLabel();
			iAll = new LinkLabel();
			SuspendLayout();
			// 
			// iReverse
			// 
			iReverse.AutoSize = true;
			iReverse.Location = new System.Drawing.Point(30, 4);
			iReverse.Name = "iReverse";
			iReverse.Size = new System.Drawing.Size(29, 12);
			iReverse.TabIndex = 1;
			iReverse.TabStop = true;
			iReverse.Text = "反选";
			iReverse.LinkClicked += iReverse_LinkClicked;
			// 
			// iAll
			// 
			iAll.AutoSize = true;
			iAll.Location = new System.Drawing.Point(3, 4);
			iAll.Name = "iAll";
			iAll.Size = new System.Drawing.Size(29, 12);
			iAll.TabIndex = 0;
			iAll.TabStop = true;
			iAll.Text = "全选";
			iAll.LinkClicked += iAll_LinkClicked;
			// 
			// checkBox1...checkBox5：每行 5 个
			// 
			var texts = new string[] { "第一周", "第二周", "第三周", "第四周", "最后一周" };
			_checkBoxes = new CheckBox[texts.Length];
			for (int i = 0; i < texts.Length; i++) {
				var c = new CheckBox();
				c.AutoSize = true;
				c.Location = new System.Drawing.Point(3 + (i % 5) * 64, 23 + (i / 5) * 22);
				c.Name = "checkBox" + (i + 1);
				c.Size = new System.Drawing.Size(62, 16);
				c.TabIndex = 2 + i;
				c.Text = texts[i];
				c.UseVisualStyleBackColor = true;
				c.CheckedChanged += checkBox_CheckedChanged;
				_checkBoxes[i] = c;
			}
			// 
			// ControlTimerRequestSelectMonthWeek
			// 
			// Not scaled with the font: the hosts fix this control's size in design units, and a
			// scaled layout would spill past it.
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(iReverse);
			Controls.Add(iAll);
			Controls.AddRange(_checkBoxes);
			Name = "ControlTimerRequestSelectMonthWeek";
			Size = new System.Drawing.Size(326, 45);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private System.Windows.Forms.LinkLabel iReverse;
		private System.Windows.Forms.LinkLabel iAll;
		private System.ComponentModel.IContainer components = null;
	}
}
