/*
 * Lets the user build a weekly schedule from weekdays, picked in an embedded selector that is
 * always visible, and from hours, picked in a popup selector on the time combo box.
 */
using System;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
  public partial class ControlTimerRequestByWeek : UserControl {
    private ControlTimerRequestSelectWeekDay controlTimerRequestSelectWeekDay;
    private ControlTimerRequestSelectTime _selectTime = new ControlTimerRequestSelectTime();
    private PopupControl.PopupComboBox comboBoxSelectTime;
    private System.Windows.Forms.Label label3;

    public ControlTimerRequestByWeek() {
      InitializeComponent();
      // The designer attaches no popup to the time combo box, so it is attached here after
      // InitializeComponent.
      comboBoxSelectTime.DropDownControl = _selectTime;
    }

    public int[] SelectedWeekDays {
      get { return controlTimerRequestSelectWeekDay.SelectedDays; }
      set { controlTimerRequestSelectWeekDay.SelectedDays = value; }
    }

    public int[] SelectedHours {
      get { return _selectTime.SelectedHours; }
      set { _selectTime.SelectedHours = value; }
    }

    public void SetStartTime(DateTime dateTime) {
      _selectTime.SetStartTime(dateTime);
    }
  }
}
