using System.Drawing;
using System.Linq;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectMonthDay : ControlTimerRequestSelectBoxes {
		public ControlTimerRequestSelectMonthDay()
			: base(Enumerable.Range(1, 31).Select(d => d + "日").Concat(new[] { "最后一天" }).ToArray(), 1, 8, 46, 22, new Size(400, 111)) {
		}
		/// <summary>
		/// 选中的日，1...31，32 为最后一天。
		/// </summary>
		public int[] SelectedDays {
			// The last box (最后一天) is 32, which DateTimeFlag.HasDayOfMonth and GetNextTime read as
			// the last day of the month.
			get { return Selected; }
			set { Selected = value; }
		}
		protected override string Description {
			get {
				if (_checkBoxes.Take(31).All(c => c.Checked)) return "每天";
				return base.Description;
			}
		}
	}
}
