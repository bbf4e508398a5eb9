/*
 * A WinForms user control that lets the user tick any of twelve month boxes, exposes the choice as
 * month numbers 1 to 12, and shows a readable summary in its own Text. Every box change goes
 * through InvalidateDescription, which coalesces a burst of changes into one Text rebuild.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectMonth : UserControl {
		public ControlTimerRequestSelectMonth() {
			InitializeComponent();
			// The array position gives the month number: index i is month i+1. It must be built
			// after InitializeComponent has created the boxes.
			_checkBoxes = new CheckBox[] { checkBox1, checkBox2, checkBox3, checkBox4, checkBox5, checkBox6, checkBox7, checkBox8, checkBox9, checkBox10, checkBox11, checkBox12 };
		}
		CheckBox[] _checkBoxes;
		public int[] SelectedMonths {
			// Unchecked boxes map to 0 and are filtered out. For example, checking boxes 1 and 3
			// yields {1, 3}.
			get { return _checkBoxes.Select((c, i) => c.Checked ? i + 1 : 0).Where(i => i != 0).ToArray(); }
			// Count() forces the lazy Select, so the assignments actually run. Numbers outside 1
			// to 12 match no box.
			set { _checkBoxes.Select((c, i) => c.Checked = value.Contains(i + 1)).Count(); }
		}
		/// <summary>
		/// False means Text may lag behind the boxes.
		/// </summary>
		bool _isDescriptionValid = false;
		string Description {
			get {
				// When all twelve are ticked, a single fixed label replaces the list of months.
				if (_checkBoxes.All(c => c.Checked)) return "每月";
				return string.Join(", ", _checkBoxes.Select((c, index) => {
					if (!c.Checked) return null;
					return c.Text;
				}).Where(t => !string.IsNullOrWhiteSpace(t)));
			}
		}
		void InvalidateDescription() {
			_isDescriptionValid = false;
			// Setting several boxes at once raises many CheckedChanged events; the flag lets only
			// the first queued callback rebuild Text. BeginInvoke needs a created handle, so
			// without one Text is rebuilt at once.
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
			// Count() forces evaluation. Each changed box raises CheckedChanged.
			_checkBoxes.Select(c => c.Checked = true).Count();
		}
		private void iReverse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			_checkBoxes.Select(c => c.Checked = !c.Checked).Count();
		}
		#region 设计器生成

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			iReverse = new LinkLabel();
			iAll = new LinkLabel();
			checkBox6 = new CheckBox();
			checkBox5 = new CheckBox();
			checkBox4 = new CheckBox();
			checkBox3 = new CheckBox();
			checkBox2 = new CheckBox();
			checkBox1 = new CheckBox();
			checkBox7 = new CheckBox();
			checkBox8 = new CheckBox();
			checkBox9 = new CheckBox();
			checkBox10 = new CheckBox();
			checkBox11 = new CheckBox();
			checkBox12 = new CheckBox();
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
			// checkBox6
			// 
			checkBox6.AutoSize = true;
			checkBox6.Location = new System.Drawing.Point(278, 23);
			checkBox6.Name = "checkBox6";
			checkBox6.Size = new System.Drawing.Size(42, 16);
			checkBox6.TabIndex = 7;
			checkBox6.Text = "6月";
			checkBox6.UseVisualStyleBackColor = true;
			checkBox6.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox5
			// 
			checkBox5.AutoSize = true;
			checkBox5.Location = new System.Drawing.Point(223, 23);
			checkBox5.Name = "checkBox5";
			checkBox5.Size = new System.Drawing.Size(42, 16);
			checkBox5.TabIndex = 6;
			checkBox5.Text = "5月";
			checkBox5.UseVisualStyleBackColor = true;
			checkBox5.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox4
			// 
			checkBox4.AutoSize = true;
			checkBox4.Location = new System.Drawing.Point(168, 23);
			checkBox4.Name = "checkBox4";
			checkBox4.Size = new System.Drawing.Size(42, 16);
			checkBox4.TabIndex = 5;
			checkBox4.Text = "4月";
			checkBox4.UseVisualStyleBackColor = true;
			checkBox4.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox3
			// 
			checkBox3.AutoSize = true;
			checkBox3.Location = new System.Drawing.Point(113, 23);
			checkBox3.Name = "checkBox3";
			checkBox3.Size = new System.Drawing.Size(42, 16);
			checkBox3.TabIndex = 4;
			checkBox3.Text = "3月";
			checkBox3.UseVisualStyleBackColor = true;
			checkBox3.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox2
			// 
			checkBox2.AutoSize = true;
			checkBox2.Location = new System.Drawing.Point(58, 23);
			checkBox2.Name = "checkBox2";
			checkBox2.Size = new System.Drawing.Size(42, 16);
			checkBox2.TabIndex = 3;
			checkBox2.Text = "2月";
			checkBox2.UseVisualStyleBackColor = true;
			checkBox2.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox1
			// 
			checkBox1.AutoSize = true;
			checkBox1.Location = new System.Drawing.Point(3, 23);
			checkBox1.Name = "checkBox1";
			checkBox1.Size = new System.Drawing.Size(42, 16);
			checkBox1.TabIndex = 2;
			checkBox1.Text = "1月";
			checkBox1.UseVisualStyleBackColor = true;
			checkBox1.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox7
			// 
			checkBox7.AutoSize = true;
			checkBox7.Location = new System.Drawing.Point(3, 45);
			checkBox7.Name = "checkBox7";
			checkBox7.Size = new System.Drawing.Size(42, 16);
			checkBox7.TabIndex = 8;
			checkBox7.Text = "7月";
			checkBox7.UseVisualStyleBackColor = true;
			checkBox7.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox8
			// 
			checkBox8.AutoSize = true;
			checkBox8.Location = new System.Drawing.Point(58, 45);
			checkBox8.Name = "checkBox8";
			checkBox8.Size = new System.Drawing.Size(42, 16);
			checkBox8.TabIndex = 9;
			checkBox8.Text = "8月";
			checkBox8.UseVisualStyleBackColor = true;
			checkBox8.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox9
			// 
			checkBox9.AutoSize = true;
			checkBox9.Location = new System.Drawing.Point(113, 45);
			checkBox9.Name = "checkBox9";
			checkBox9.Size = new System.Drawing.Size(42, 16);
			checkBox9.TabIndex = 10;
			checkBox9.Text = "9月";
			checkBox9.UseVisualStyleBackColor = true;
			checkBox9.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox10
			// 
			checkBox10.AutoSize = true;
			checkBox10.Location = new System.Drawing.Point(168, 45);
			checkBox10.Name = "checkBox10";
			checkBox10.Size = new System.Drawing.Size(48, 16);
			checkBox10.TabIndex = 11;
			checkBox10.Text = "10月";
			checkBox10.UseVisualStyleBackColor = true;
			checkBox10.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox11
			// 
			checkBox11.AutoSize = true;
			checkBox11.Location = new System.Drawing.Point(223, 45);
			checkBox11.Name = "checkBox11";
			checkBox11.Size = new System.Drawing.Size(48, 16);
			checkBox11.TabIndex = 12;
			checkBox11.Text = "11月";
			checkBox11.UseVisualStyleBackColor = true;
			checkBox11.CheckedChanged += checkBox_CheckedChanged;
			// 
			// checkBox12
			// 
			checkBox12.AutoSize = true;
			checkBox12.Location = new System.Drawing.Point(278, 45);
			checkBox12.Name = "checkBox12";
			checkBox12.Size = new System.Drawing.Size(48, 16);
			checkBox12.TabIndex = 13;
			checkBox12.Text = "12月";
			checkBox12.UseVisualStyleBackColor = true;
			checkBox12.CheckedChanged += checkBox_CheckedChanged;
			// 
			// ControlTimerRequestSelectMonth
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(iReverse);
			Controls.Add(iAll);
			Controls.Add(checkBox12);
			Controls.Add(checkBox6);
			Controls.Add(checkBox11);
			Controls.Add(checkBox5);
			Controls.Add(checkBox10);
			Controls.Add(checkBox4);
			Controls.Add(checkBox9);
			Controls.Add(checkBox3);
			Controls.Add(checkBox8);
			Controls.Add(checkBox2);
			Controls.Add(checkBox7);
			Controls.Add(checkBox1);
			Name = "ControlTimerRequestSelectMonth";
			Size = new System.Drawing.Size(326, 65);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private System.Windows.Forms.LinkLabel iReverse;
		private System.Windows.Forms.LinkLabel iAll;
		private System.Windows.Forms.CheckBox checkBox6;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.CheckBox checkBox1;
		private CheckBox checkBox7;
		private CheckBox checkBox8;
		private CheckBox checkBox9;
		private CheckBox checkBox10;
		private CheckBox checkBox11;
		private CheckBox checkBox12;
		private System.ComponentModel.IContainer components = null;
	}
}
