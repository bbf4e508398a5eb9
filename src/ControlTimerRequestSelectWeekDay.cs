/*
 * A weekday picker valued 1...7 for Monday to Sunday, the same numbering DateTimeFlag.GetDayOfWeek
 * uses.
 */
using System.Drawing;
using System.Linq;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectWeekDay : ControlTimerRequestSelectBoxes {
		public ControlTimerRequestSelectWeekDay()
			: base(new string[] { "周一", "周二", "周三", "周四", "周五", "周六", "周日" }, 1, 7, 50, 22, new Size(360, 65)) {
		}
		/// <summary>
		/// 选中的星期，1...7，分别为星期一到星期天。
		/// </summary>
		public int[] SelectedDays {
			get { return Selected; }
			set { Selected = value; }
		}
		protected override string Description {
			get {
				// Selected is ascending, so SequenceEqual matches no matter what order the boxes
				// were clicked. For example, Monday to Friday gives 工作日, and Saturday plus Sunday
				// gives 周末.
				var days = SelectedDays;
				if (days.Length == 7) return "每天";
				if (days.SequenceEqual(new int[] { 1, 2, 3, 4, 5 })) return "工作日";
				if (days.SequenceEqual(new int[] { 6, 7 })) return "周末";
				return base.Description;
			}
		}
	}
}
