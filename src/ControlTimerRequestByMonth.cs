/*
 * Lets the user build a monthly schedule from days of the month, or from weeks of the month plus
 * weekdays, and from hours of the day. Two radio buttons choose between the day and week modes.
 * Each combo box opens a selector control as its popup. The radio state decides which selections
 * the getters report, and the day and week setters drive that state.
 */
using System;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent {
  public partial class ControlTimerRequestByMonth : UserControl {
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.RadioButton radioByDay;
    private System.Windows.Forms.RadioButton radioByWeek;
    private PopupControl.PopupComboBox comboBoxSelectMonthDay;
    private PopupControl.PopupComboBox comboBoxSelectMonthWeek;
    private PopupControl.PopupComboBox comboBoxSelectWeekDay;
    private PopupControl.PopupComboBox comboBoxSelectTime;
    /// <summary>
    /// These selectors are created with the control and hold the actual selections, even while
    /// their combo box is disabled.
    /// </summary>
    private ControlTimerRequestSelectMonthDay _selectMonthDay = new ControlTimerRequestSelectMonthDay();
    private ControlTimerRequestSelectMonthWeek _selectMonthWeek = new ControlTimerRequestSelectMonthWeek();
    private ControlTimerRequestSelectWeekDay _selectWeekDay = new ControlTimerRequestSelectWeekDay();
    private ControlTimerRequestSelectTime _selectTime = new ControlTimerRequestSelectTime();

    public ControlTimerRequestByMonth() {
      InitializeComponent();

      // These are assigned after InitializeComponent, because the designer sets every
      // DropDownControl to null.
      comboBoxSelectMonthDay.DropDownControl = _selectMonthDay;
      comboBoxSelectMonthWeek.DropDownControl = _selectMonthWeek;
      comboBoxSelectWeekDay.DropDownControl = _selectWeekDay;
      comboBoxSelectTime.DropDownControl = _selectTime;
    }

    public int[] SelectedWeeks {
      get {
        // Unless week mode is on, this returns an empty array instead of the stored weeks, so
        // selections left over from the other mode are not reported.
        return radioByWeek.Checked ? _selectMonthWeek.SelectedWeeks : new int[0];
      }
      set {
        _selectMonthWeek.SelectedWeeks = value;
        // A non-empty array switches to week mode, while an empty one only unchecks radioByWeek. A
        // null value would throw here because Length is read.
        radioByWeek.Checked = value.Length != 0;
      }
    }

    public int[] SelectedWeekDays {
      get {
        return radioByWeek.Checked ? _selectWeekDay.SelectedDays : new int[0];
      }
      set {
        // This setter leaves the radio buttons alone, so the weekdays are reported only after
        // SelectedWeeks has turned week mode on.
        _selectWeekDay.SelectedDays = value;
      }
    }

    public int[] SelectedMonthDays {
      get {
        return radioByDay.Checked ? _selectMonthDay.SelectedDays : new int[0];
      }
      set {
        _selectMonthDay.SelectedDays = value;
        // For example, assigning {1, 15} checks radioByDay, but assigning an empty array unchecks
        // it without checking radioByWeek.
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
      // Each handler keeps a mode's combo boxes enabled only while its radio is checked. The
      // designer starts both radios unchecked and these combos disabled.
      comboBoxSelectMonthDay.Enabled = radioByDay.Checked;
    }

    private void radioByWeek_CheckedChanged(object sender, EventArgs e) {
      comboBoxSelectMonthWeek.Enabled = radioByWeek.Checked;
      comboBoxSelectWeekDay.Enabled = radioByWeek.Checked;
    }
  }
}
