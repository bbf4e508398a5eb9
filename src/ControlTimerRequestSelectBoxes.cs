/*
 * A base UserControl that builds a grid of check boxes from texts, plus 全选 (select all) and 反选
 * (invert) links; box i stands for the value first + i. Subclasses pass in the texts and the
 * layout, expose Selected under their own names, and may override Description. Every change to a
 * check box calls InvalidateDescription, which refreshes Text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
	/// <summary>
	/// 计划选择控件的共同部分：一组复选框、全选/反选链接，
	/// Text 为所选内容的描述（PopupComboBox 显示它）。第 i 个复选框的值为 first + i。
	/// </summary>
	public class ControlTimerRequestSelectBoxes : UserControl {
		protected readonly CheckBox[] _checkBoxes;
		readonly int _first;
		bool _isDescriptionValid = false;

		protected ControlTimerRequestSelectBoxes(string[] texts, int first, int columns, int cellWidth, int rowHeight, Size size) {
			_first = first;
			var iReverse = new LinkLabel();
			var iAll = new LinkLabel();
			SuspendLayout();
			iReverse.AutoSize = true;
			iReverse.Location = new Point(30, 4);
			iReverse.Name = "iReverse";
			iReverse.Size = new Size(29, 12);
			iReverse.TabIndex = 1;
			iReverse.TabStop = true;
			iReverse.Text = "反选";
			// Count() forces the lazy Select to run, so every box is actually toggled; without it
			// nothing would change.
			iReverse.LinkClicked += (s, e) => _checkBoxes.Select(c => c.Checked = !c.Checked).Count();
			iAll.AutoSize = true;
			iAll.Location = new Point(3, 4);
			iAll.Name = "iAll";
			iAll.Size = new Size(29, 12);
			iAll.TabIndex = 0;
			iAll.TabStop = true;
			iAll.Text = "全选";
			iAll.LinkClicked += (s, e) => _checkBoxes.Select(c => c.Checked = true).Count();
			_checkBoxes = new CheckBox[texts.Length];
			for (int i = 0; i < texts.Length; i++) {
				var c = new CheckBox();
				c.AutoSize = true;
				// With 8 columns, a cell width of 46 and a row height of 22, box 9 lands at (3 +
				// 1*46, 23 + 1*22) = (49, 45).
				c.Location = new Point(3 + (i % columns) * cellWidth, 23 + (i / columns) * rowHeight);
				c.Name = "checkBox" + (first + i);
				c.Size = new Size(cellWidth - 2, 16);
				c.TabIndex = 2 + i;
				c.Text = texts[i];
				c.UseVisualStyleBackColor = true;
				c.CheckedChanged += (s, e) => InvalidateDescription();
				_checkBoxes[i] = c;
			}
			// Not scaled with the font: the hosts fix this control's size in design units, and a
			// scaled layout would spill past it.
			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(iReverse);
			Controls.Add(iAll);
			Controls.AddRange(_checkBoxes);
			Name = GetType().Name;
			Size = size;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// 选中的值，升序；未选时为空。
		/// </summary>
		protected int[] Selected {
			// Unchecked boxes map to int.MinValue and are then filtered out. The result is
			// ascending because the boxes are walked in order.
			get { return _checkBoxes.Select((c, i) => c.Checked ? _first + i : int.MinValue).Where(v => v != int.MinValue).ToArray(); }
			// Checks exactly the listed values and clears every other box; values outside the
			// range are ignored.
			set { _checkBoxes.Select((c, i) => c.Checked = value.Contains(_first + i)).Count(); }
		}

		protected virtual string Description {
			get { return string.Join(", ", _checkBoxes.Where(c => c.Checked).Select(c => c.Text)); }
		}

		/// <summary>
		/// Before the handle exists, BeginInvoke cannot be used, so Text is set right away. After
		/// that, a burst of changes (select all on 32 boxes queues 32 calls) recomputes once: the
		/// first queued call sets the flag, and the rest return early.
		/// </summary>
		protected void InvalidateDescription() {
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
	}
}
