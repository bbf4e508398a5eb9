/*
 * An hour picker with 24 boxes valued 0...23, whose labels take their minutes from the plan's
 * start time.
 */
using System;
using System.Drawing;
using System.Linq;

namespace TaldaLor.CityInterfaceAgent {
	public class ControlTimerRequestSelectTime : ControlTimerRequestSelectBoxes {
		int _minute = 0;
		public ControlTimerRequestSelectTime()
			: base(Enumerable.Range(0, 24).Select(h => string.Format("{0:D2}:00", h)).ToArray(), 0, 6, 59, 20, new Size(360, 104)) {
		}
		/// <summary>
		/// 选中的小时，0...23。
		/// </summary>
		public int[] SelectedHours {
			get { return Selected; }
			set { Selected = value; }
		}
		/// <summary>
		/// 各小时按计划开始时间的分钟显示，例如开始于 xx:30 时显示 08:30。
		/// </summary>
		public void SetStartTime(DateTime dateTime) {
			_minute = dateTime.Minute;
			// Count() forces the relabeling. The description is refreshed explicitly because
			// changing Text raises no CheckedChanged.
			_checkBoxes.Select((c, i) => c.Text = string.Format("{0:D2}:{1:D2}", i, _minute)).Count();
			InvalidateDescription();
		}
		protected override string Description {
			get {
				// All 24 boxes checked with _minute 30 gives "每小时的 30 分".
				if (_checkBoxes.All(c => c.Checked)) return string.Format("每小时的 {0:D2} 分", _minute);
				return base.Description;
			}
		}
	}
}
