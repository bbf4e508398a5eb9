using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectMonthDay : UserControl {
		public ControlTimerRequestSelectMonthDay() {
			InitializeComponent();
		}
		CheckBox[] _checkBoxes;
		/// <summary>
		/// 选中的日，1...31，32 为最后一天。
		/// </summary>
		public int[] SelectedDays {
			// Box i is day i + 1; the last box (最后一天) is 32, which DateTimeFlag.HasDayOfMonth and
			// GetNextTime read as the last day of the month.
			get { return _checkBoxes.Select((c, i) => c.Checked ? i + 1 : 0).Where(i => i != 0).ToArray(); }
			set { _checkBoxes.Select((c, i) => c.Checked = value.Contains(i + 1)).Count(); }
		}
		bool _isDescriptionValid = false;
		string Description {
			get {
				if (_checkBoxes.Take(31).All(c => c.Checked)) return "每天";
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
			// checkBox1...checkBox32：每行 8 个
			// 
			var texts = new string[] { "1日", "2日", "3日", "4日", "5日", "6日", "7日", "8日", "9日", "10日", "11日", "12日", "13日", "14日", "15日", "16日", "17日", "18日", "19日", "20日", "21日", "22日", "23日", "24日", "25日", "26日", "27日", "28日", "29日", "30日", "31日", "最后一天" };
			_checkBoxes = new CheckBox[texts.Length];
			for (int i = 0; i < texts.Length; i++) {
				var c = new CheckBox();
				c.AutoSize = true;
				c.Location = new System.Drawing.Point(3 + (i % 8) * 46, 23 + (i / 8) * 22);
				c.Name = "checkBox" + (i + 1);
				c.Size = new System.Drawing.Size(44, 16);
				c.TabIndex = 2 + i;
				c.Text = texts[i];
				c.UseVisualStyleBackColor = true;
				c.CheckedChanged += checkBox_CheckedChanged;
				_checkBoxes[i] = c;
			}
			// 
			// ControlTimerRequestSelectMonthDay
			// 
			// Not scaled with the font: the hosts fix this control's size in design units, and a
			// scaled layout would spill past it.
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(iReverse);
			Controls.Add(iAll);
			Controls.AddRange(_checkBoxes);
			Name = "ControlTimerRequestSelectMonthDay";
			Size = new System.Drawing.Size(400, 111);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private System.Windows.Forms.LinkLabel iReverse;
		private System.Windows.Forms.LinkLabel iAll;
		private System.ComponentModel.IContainer components = null;
	}
}
