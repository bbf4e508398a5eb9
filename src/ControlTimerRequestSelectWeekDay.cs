using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectWeekDay : UserControl {
		public ControlTimerRequestSelectWeekDay() {
			InitializeComponent();
		}
		CheckBox[] _checkBoxes;
		/// <summary>
		/// 选中的星期，1...7，分别为星期一到星期天。
		/// </summary>
		public int[] SelectedDays {
			// Box i is value i + 1, so the result is ascending and empty when none are checked.
			get { return _checkBoxes.Select((c, i) => c.Checked ? i + 1 : 0).Where(i => i != 0).ToArray(); }
			set { _checkBoxes.Select((c, i) => c.Checked = value.Contains(i + 1)).Count(); }
		}
		bool _isDescriptionValid = false;
		string Description {
			get {
				var days = SelectedDays;
				if (days.Length == 7) return "每天";
				if (days.SequenceEqual(new int[] { 1, 2, 3, 4, 5 })) return "工作日";
				if (days.SequenceEqual(new int[] { 6, 7 })) return "周末";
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
			// checkBox1...checkBox7：每行 7 个
			// 
			var texts = new string[] { "周一", "周二", "周三", "周四", "周五", "周六", "周日" };
			_checkBoxes = new CheckBox[texts.Length];
			for (int i = 0; i < texts.Length; i++) {
				var c = new CheckBox();
				c.AutoSize = true;
				c.Location = new System.Drawing.Point(3 + (i % 7) * 50, 23 + (i / 7) * 22);
				c.Name = "checkBox" + (i + 1);
				c.Size = new System.Drawing.Size(48, 16);
				c.TabIndex = 2 + i;
				c.Text = texts[i];
				c.UseVisualStyleBackColor = true;
				c.CheckedChanged += checkBox_CheckedChanged;
				_checkBoxes[i] = c;
			}
			// 
			// ControlTimerRequestSelectWeekDay
			// 
			// Not scaled with the font: the hosts fix this control's size in design units, and a
			// scaled layout would spill past it.
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(iReverse);
			Controls.Add(iAll);
			Controls.AddRange(_checkBoxes);
			Name = "ControlTimerRequestSelectWeekDay";
			Size = new System.Drawing.Size(360, 65);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private System.Windows.Forms.LinkLabel iReverse;
		private System.Windows.Forms.LinkLabel iAll;
		private System.ComponentModel.IContainer components = null;
	}
}
