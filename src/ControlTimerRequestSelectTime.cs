using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectTime : UserControl {
		public ControlTimerRequestSelectTime() {
			InitializeComponent();
		}
		CheckBox[] _checkBoxes;
		int _minute = 0;
		/// <summary>
		/// 选中的小时，0...23。
		/// </summary>
		public int[] SelectedHours {
			// Box i is hour i, so the result is ascending and empty when none are checked.
			get { return _checkBoxes.Select((c, i) => c.Checked ? i : -1).Where(i => i != -1).ToArray(); }
			set { _checkBoxes.Select((c, i) => c.Checked = value.Contains(i)).Count(); }
		}
		/// <summary>
		/// 各小时按计划开始时间的分钟显示，例如开始于 xx:30 时显示 08:30。
		/// </summary>
		public void SetStartTime(DateTime dateTime) {
			_minute = dateTime.Minute;
			_checkBoxes.Select((c, i) => c.Text = string.Format("{0:D2}:{1:D2}", i, _minute)).Count();
			InvalidateDescription();
		}
		bool _isDescriptionValid = false;
		string Description {
			get {
				if (_checkBoxes.All(c => c.Checked)) return string.Format("每小时的 {0:D2} 分", _minute);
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
			// checkBox0...checkBox23：每行 6 个，共 4 行
			// 
			_checkBoxes = new CheckBox[24];
			for (int i = 0; i < 24; i++) {
				var c = new CheckBox();
				c.AutoSize = true;
				c.Location = new System.Drawing.Point(3 + (i % 6) * 59, 23 + (i / 6) * 20);
				c.Name = "checkBox" + i;
				c.Size = new System.Drawing.Size(54, 16);
				c.TabIndex = 2 + i;
				c.Text = string.Format("{0:D2}:00", i);
				c.UseVisualStyleBackColor = true;
				c.CheckedChanged += checkBox_CheckedChanged;
				_checkBoxes[i] = c;
			}
			// 
			// ControlTimerRequestSelectTime
			// 
			// Not scaled with the font: the hosts fix this control's size in design units, and a
			// scaled layout would spill past it.
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(iReverse);
			Controls.Add(iAll);
			Controls.AddRange(_checkBoxes);
			Name = "ControlTimerRequestSelectTime";
			Size = new System.Drawing.Size(360, 104);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private System.Windows.Forms.LinkLabel iReverse;
		private System.Windows.Forms.LinkLabel iAll;
		private System.ComponentModel.IContainer components = null;
	}
}
