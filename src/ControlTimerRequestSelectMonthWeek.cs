/*
 * A week-of-month picker with five boxes in one row, valued 1...5. Value 5 means the last week, as
 * DateTimeFlag.HasWeekOfMonth reads it.
 */
using System.Drawing;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectMonthWeek : ControlTimerRequestSelectBoxes {
		public ControlTimerRequestSelectMonthWeek()
			: base(new string[] { "第一周", "第二周", "第三周", "第四周", "最后一周" }, 1, 5, 64, 22, new Size(326, 45)) {
		}
		/// <summary>
		/// 选中的周，1...5，5 为最后一周。
		/// </summary>
		public int[] SelectedWeeks {
			get { return Selected; }
			set { Selected = value; }
		}
	}
}
