/*
 * Lets the user build a yearly schedule from months of the year and from hours of the day. Within
 * those months it takes either days of the month, or weeks plus weekdays. Every combo box opens a
 * selector control as its popup. Months and hours are always reported, while the two radio buttons
 * decide whether the day or the week selections are reported. The setters for days and weeks drive
 * those radios.
 */
using System;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
  public partial class ControlTimerRequestByYear : UserControl {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.RadioButton radioByDay;
    private System.Windows.Forms.RadioButton radioByWeek;
    private PopupControl.PopupComboBox comboBoxSelectMonth;
    private PopupControl.PopupComboBox comboBoxSelectMonthDay;
    private PopupControl.PopupComboBox comboBoxSelectMonthWeek;
    private PopupControl.PopupComboBox comboBoxSelectWeekDay;
    private PopupControl.PopupComboBox comboBoxSelectTime;
    private ControlTimerRequestSelectMonth _selectMonth = new ControlTimerRequestSelectMonth();
    private ControlTimerRequestSelectMonthDay _selectMonthDay = new ControlTimerRequestSelectMonthDay();
    private ControlTimerRequestSelectMonthWeek _selectMonthWeek = new ControlTimerRequestSelectMonthWeek();
    private ControlTimerRequestSelectWeekDay _selectWeekDay = new ControlTimerRequestSelectWeekDay();
    private ControlTimerRequestSelectTime _selectTime = new ControlTimerRequestSelectTime();

    public ControlTimerRequestByYear() {
      InitializeComponent();

      // Popups are attached after InitializeComponent, because the designer sets every
      // DropDownControl to null.
      comboBoxSelectMonth.DropDownControl = _selectMonth;
      comboBoxSelectMonthDay.DropDownControl = _selectMonthDay;
      comboBoxSelectMonthWeek.DropDownControl = _selectMonthWeek;
      comboBoxSelectWeekDay.DropDownControl = _selectWeekDay;
      comboBoxSelectTime.DropDownControl = _selectTime;
    }

    public int[] SelectedMonths {
      get {
        // Months are reported whichever radio is checked, because the month combo box is never
        // disabled.
        return _selectMonth.SelectedMonths;
      }
      set {
        _selectMonth.SelectedMonths = value;
      }
    }

    public int[] SelectedWeeks {
      get {
        // This returns an empty array unless week mode is on, while the stored weeks stay in the
        // selector.
        return radioByWeek.Checked ? _selectMonthWeek.SelectedWeeks : new int[0];
      }
      set {
        _selectMonthWeek.SelectedWeeks = value;
        // Non-empty weeks check radioByWeek, and its handler then enables both week combo boxes. A
        // null value would throw on Length.
        radioByWeek.Checked = value.Length != 0;
      }
    }

    public int[] SelectedWeekDays {
      get {
        return radioByWeek.Checked ? _selectWeekDay.SelectedDays : new int[0];
      }
      set {
        // This setter leaves the radios alone, so the weekdays count only once SelectedWeeks has
        // turned week mode on.
        _selectWeekDay.SelectedDays = value;
      }
    }

    public int[] SelectedMonthDays {
      get {
        return radioByDay.Checked ? _selectMonthDay.SelectedDays : new int[0];
      }
      set {
        _selectMonthDay.SelectedDays = value;
        // For example, assigning {1, 15} checks radioByDay, but an empty array unchecks it without
        // checking radioByWeek.
        radioByDay.Checked = value.Length != 0;
      }
    }

    public int[] SelectedHours {
      get {
        return _selectTime.SelectedHours;
      }
      set {
        _selectTime.SelectedHours = value;
      }
    }

    public void SetStartTime(DateTime dateTime) {
      _selectTime.SetStartTime(dateTime);
    }

    private void radioByDay_CheckedChanged(object sender, EventArgs e) {
      // This enables the day combo box only while day mode is checked. The designer starts it
      // disabled with neither radio checked.
      comboBoxSelectMonthDay.Enabled = radioByDay.Checked;
    }

    private void radioByWeek_CheckedChanged(object sender, EventArgs e) {
      comboBoxSelectMonthWeek.Enabled = radioByWeek.Checked;
      comboBoxSelectWeekDay.Enabled = radioByWeek.Checked;
    }
  }
}
