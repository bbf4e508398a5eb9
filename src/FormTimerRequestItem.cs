/*
 * A modal dialog that edits one TimerRequestInfo schedule entry. The constructor builds the
 * controls and then loads the entry through the TimerRequestInfo property. Each read of that
 * property builds a new object from the current control state. The OK handler validates that
 * object, and a running timer uses it to preview the next request time. The mode radio buttons
 * swap which of five mode editors sits in panelControl, while the custom header text is kept in
 * _customHeader between edits in a separate dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace TaldaLor.CityInterfaceAgent {
	public class FormTimerRequestItem : Form {
		/// <summary>
		/// Holds the header text across loading, editing and reading back; the number shown in
		/// labelHeaderBytes is its string Length.
		/// </summary>
		string _customHeader;

		Label labelUrl;
		Label label2;
		DateTimePicker dateStart;
		DateTimePicker dateEnd;
		DateTimePicker timeStart;
		RadioButton radioByLoop;
		RadioButton radioByWeek;
		RadioButton radioByMonth;
		RadioButton radioByYear;
		RadioButton radioByDay;
		Panel panelControl;
		CheckBox checkBoxEndDate;
		LinkLabel iDelayHalfAnHour;
		Label label3;
		Label labelNextTime;
		CheckBox checkBoxTimeout;
		NumericUpDown textBoxTimeout;
		Label label5;
		CheckBox checkBoxAllowReentrant;
		CheckBox checkBoxDisabled;
		Button iOK;
		Button iCancel;
		CheckBox checkBoxAllowLog;
		Label label6;
		TextBox textBoxName;
		TextBox textBoxUrl;
		ErrorProvider errorProvider;
		Timer timerCalcNextTime;
		CheckBox checkBoxPost;
		LinkLabel iCustomHeader;
		RadioButton radioUrlAbsolute;
		RadioButton radioUrlRelative;
		Label labelHeaderBytes;
		Panel panel1;

		/// <summary>
		/// The five mode editors live for the whole form, but only one is ever inside panelControl,
		/// so the detached ones are disposed explicitly in Dispose.
		/// </summary>
		ControlTimerRequestByLoop _byLoop = new ControlTimerRequestByLoop();
		ControlTimerRequestByDay _byDay = new ControlTimerRequestByDay();
		ControlTimerRequestByWeek _byWeek = new ControlTimerRequestByWeek();
		ControlTimerRequestByMonth _byMonth = new ControlTimerRequestByMonth();
		ControlTimerRequestByYear _byYear = new ControlTimerRequestByYear();

		IContainer components = null;

		public FormTimerRequestItem(TimerRequestInfo tri) {
			InitializeComponent();

			// Handles are created for the form and for all five editors, including the four not
			// yet in any panel, before any values are loaded.
			this.CreateControl();
			_byLoop.CreateControl();
			_byDay.CreateControl();
			_byWeek.CreateControl();
			_byMonth.CreateControl();
			_byYear.CreateControl();

			// Checking a mode radio inside the setter fires its CheckedChanged handler, which
			// places the matching editor in the panel.
			this.TimerRequestInfo = tri;
		}

		/// <summary>
		/// The getter returns a fresh object on every read, so changing the returned object does
		/// not change the form.
		/// </summary>
		public TimerRequestInfo TimerRequestInfo {
			get {
				return GetTimerRequestInfo();
			}
			set {
				SetTimerRequestInfo(value);
			}
		}

		/// <summary>
		/// A null entry is replaced by a default TimerRequestInfo. For the local site the passed
		/// object itself is switched to an absolute URL and the relative option is disabled.
		/// </summary>
		void SetTimerRequestInfo(TimerRequestInfo tri) {
			if (tri == null)
				tri = new TimerRequestInfo();

			if (tri.SiteInfo == SiteInfo.LocalSite) {
				tri.IsUrlAbsolute = true;
				radioUrlRelative.Enabled = false;
			}

			textBoxName.Text = tri.FriendName;
			textBoxUrl.Text = tri.Url;
			dateStart.Value = tri.StartFrom;
			timeStart.Value = tri.StartFrom;
			checkBoxEndDate.Checked = tri.EndAt.HasValue;
			// With no end date the end picker still gets a value, one year after the start, ready
			// for when the checkbox is ticked.
			dateEnd.Value = tri.EndAt.HasValue ? tri.EndAt.Value : tri.StartFrom.AddYears(1);

			// Any mode not listed falls back to the loop editor.
			switch (tri.Mode) {
				case TimerRequestMode.ByLoop:
					radioByLoop.Checked = true;
					break;
				case TimerRequestMode.ByDay:
					radioByDay.Checked = true;
					break;
				case TimerRequestMode.ByWeek:
					radioByWeek.Checked = true;
					break;
				case TimerRequestMode.ByMonth:
					radioByMonth.Checked = true;
					break;
				case TimerRequestMode.ByYear:
					radioByYear.Checked = true;
					break;
				default:
					radioByLoop.Checked = true;
					break;
			}

			// Every editor is filled whatever the mode, so switching modes in the dialog starts
			// from the stored selections.
			_byLoop.Interval = tri.Interval;
			_byLoop.Unit = tri.LoopUnit;

			_byDay.SelectedHours = tri.HourOfDay;

			_byWeek.SelectedHours = tri.HourOfDay;
			_byWeek.SelectedWeekDays = tri.DayOfWeek;

			_byMonth.SelectedHours = tri.HourOfDay;
			_byMonth.SelectedMonthDays = tri.DayOfMonth;
			_byMonth.SelectedWeekDays = tri.DayOfWeek;
			_byMonth.SelectedWeeks = tri.WeekOfMonth;

			_byYear.SelectedHours = tri.HourOfDay;
			_byYear.SelectedMonthDays = tri.DayOfMonth;
			_byYear.SelectedWeekDays = tri.DayOfWeek;
			_byYear.SelectedWeeks = tri.WeekOfMonth;
			_byYear.SelectedMonths = tri.MonthOfYear;

			// The timeout is stored in milliseconds, with zero or less meaning none, while the box
			// shows whole seconds. For example, 45000 shows 45 and 1500 shows 1 through integer
			// division; when there is no timeout the box shows 30.
			checkBoxTimeout.Checked = (tri.MillisecondsTimeout > 0);
			textBoxTimeout.Value = (tri.MillisecondsTimeout > 0 ? tri.MillisecondsTimeout / 1000 : 30);

			checkBoxPost.Checked = tri.UsePostState;
			checkBoxAllowReentrant.Checked = tri.AllowReentrant;

			checkBoxAllowLog.Checked = tri.AllowLog;
			checkBoxDisabled.Checked = !tri.Enabled;

			radioUrlRelative.Checked = !tri.IsUrlAbsolute;
			radioUrlAbsolute.Checked = tri.IsUrlAbsolute;

			_customHeader = tri.CustomHeader;
			if (string.IsNullOrWhiteSpace(_customHeader))
				labelHeaderBytes.Text = "(默认无需定义)";
			else
				labelHeaderBytes.Text = string.Format("(已定义 {0} 字节)", _customHeader.Length);
		}

		/// <summary>
		/// Only the fields of the checked mode are copied, and the other schedule fields keep the
		/// TimerRequestInfo defaults.
		/// </summary>
		TimerRequestInfo GetTimerRequestInfo() {
			TimerRequestInfo tri = new TimerRequestInfo();

			tri.FriendName = textBoxName.Text.Trim();
			if (radioUrlRelative.Checked)
				tri.Url = GetRelativeUrl(textBoxUrl.Text);
			else
				tri.Url = textBoxUrl.Text;
			tri.IsUrlAbsolute = radioUrlAbsolute.Checked;
			tri.CustomHeader = _customHeader;

			// Each picker holds a full DateTime, so the start is the date part of one plus the
			// time of day of the other.
			tri.StartFrom = dateStart.Value.Date + timeStart.Value.TimeOfDay;
			tri.EndAt = (checkBoxEndDate.Checked ? (DateTime?)dateEnd.Value : null);

			if (radioByLoop.Checked) {
				tri.Mode = TimerRequestMode.ByLoop;
				tri.LoopUnit = _byLoop.Unit;
				tri.Interval = _byLoop.Interval;
			}
			else if (radioByDay.Checked) {
				tri.Mode = TimerRequestMode.ByDay;
				tri.HourOfDay = _byDay.SelectedHours;
			}
			else if (radioByWeek.Checked) {
				tri.Mode = TimerRequestMode.ByWeek;
				tri.HourOfDay = _byWeek.SelectedHours;
				tri.DayOfWeek = _byWeek.SelectedWeekDays;
			}
			else if (radioByMonth.Checked) {
				tri.Mode = TimerRequestMode.ByMonth;
				tri.HourOfDay = _byMonth.SelectedHours;
				tri.DayOfMonth = _byMonth.SelectedMonthDays;
				tri.DayOfWeek = _byMonth.SelectedWeekDays;
				tri.WeekOfMonth = _byMonth.SelectedWeeks;
			}
			else if (radioByYear.Checked) {
				tri.Mode = TimerRequestMode.ByYear;
				tri.HourOfDay = _byYear.SelectedHours;
				tri.DayOfMonth = _byYear.SelectedMonthDays;
				tri.DayOfWeek = _byYear.SelectedWeekDays;
				tri.WeekOfMonth = _byYear.SelectedWeeks;
				tri.MonthOfYear = _byYear.SelectedMonths;
			}

			// Seconds are turned into milliseconds, so 30 becomes 30000. The upper bound of 65535
			// gives 65535000, which fits in an int. Unchecked gives -1, which SetTimerRequestInfo
			// reads back as no timeout.
			tri.MillisecondsTimeout = (checkBoxTimeout.Checked ? Convert.ToInt32(textBoxTimeout.Value * 1000) : -1);
			tri.UsePostState = checkBoxPost.Checked;
			tri.AllowReentrant = checkBoxAllowReentrant.Checked;
			tri.AllowLog = checkBoxAllowLog.Checked;
			tri.Enabled = !checkBoxDisabled.Checked;

			return tri;
		}

		/// <summary>
		/// The Uri constructor throws for text that is not an absolute URI, such as a path that is
		/// already relative, so such input is returned unchanged.
		/// </summary>
		string GetRelativeUrl(string fullUrl) {
			try {
				Uri uri = new Uri(fullUrl);
				return uri.PathAndQuery.TrimStart('/');
			}
			catch {
				return fullUrl;
			}
		}

		/// <summary>
		/// Returning early when the editor is already shown avoids clearing and re-adding it.
		/// Controls.Clear only detaches the old editor, and a null control leaves the panel empty.
		/// </summary>
		void SetCurrentControl(Control control) {
			if (panelControl.Controls.Count > 0) {
				if (panelControl.Controls[0] == control)
					return;
			}

			panelControl.SuspendLayout();
			panelControl.Controls.Clear();
			if (control != null) {
				control.Dock = DockStyle.Fill;
				control.BackColor = Color.Transparent;
				panelControl.Controls.Add(control);
			}
			panelControl.ResumeLayout();
		}

		private void radioLoop_CheckedChanged(object sender, EventArgs e) {
			if (radioByLoop.Checked)
				SetCurrentControl(_byLoop);
		}

		private void radioByDay_CheckedChanged(object sender, EventArgs e) {
			if (radioByDay.Checked)
				SetCurrentControl(_byDay);
		}

		private void radioByWeek_CheckedChanged(object sender, EventArgs e) {
			if (radioByWeek.Checked)
				SetCurrentControl(_byWeek);
		}

		private void radioByMonth_CheckedChanged(object sender, EventArgs e) {
			if (radioByMonth.Checked)
				SetCurrentControl(_byMonth);
		}

		private void radioByYear_CheckedChanged(object sender, EventArgs e) {
			if (radioByYear.Checked)
				SetCurrentControl(_byYear);
		}
		/// <summary>
		/// Only the day, week, month and year editors receive the start time; the loop editor does
		/// not.
		/// </summary>
		private void timeStart_ValueChanged(object sender, EventArgs e) {
			_byDay.SetStartTime(timeStart.Value);
			_byWeek.SetStartTime(timeStart.Value);
			_byMonth.SetStartTime(timeStart.Value);
			_byYear.SetStartTime(timeStart.Value);
		}

		private void checkBoxEndDate_CheckedChanged(object sender, EventArgs e) {
			dateEnd.Enabled = checkBoxEndDate.Checked;
		}

		private void checkBoxTimeout_CheckedChanged(object sender, EventArgs e) {
			textBoxTimeout.Enabled = checkBoxTimeout.Checked;
		}

		private void iDelayHalfAnHour_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Only the time of day of timeStart is used later, so 23:45 becomes 00:15 without
			// dateStart moving forward.
			timeStart.Value = timeStart.Value.AddHours(0.5);
		}

		/// <summary>
		/// Every field error is collected before returning, so all problems show at once. Setting
		/// DialogResult closes the modal dialog, and loop mode has no checks here.
		/// </summary>
		private void iOK_Click(object sender, EventArgs e) {
			TimerRequestInfo tri = GetTimerRequestInfo();
			bool hasError = false;
			errorProvider.Clear();

			if (string.IsNullOrWhiteSpace(tri.FriendName)) {
				errorProvider.SetError(textBoxName, "请输入名称");
				hasError = true;
			}
			if (string.IsNullOrWhiteSpace(tri.Url)) {
				errorProvider.SetError(textBoxUrl, "请输入 URL");
				hasError = true;
			}

			switch (tri.Mode) {
				case TimerRequestMode.ByDay:
					if (tri.HourOfDay.Length < 1) {
						errorProvider.SetError(panelControl, "请至少选择一个时间点");
						hasError = true;
					}
					break;
				case TimerRequestMode.ByWeek:
					List<string> byWeekErr = new List<string>();
					if (tri.DayOfWeek.Length < 1)
						byWeekErr.Add("请至少选择一天");
					if (tri.HourOfDay.Length < 1)
						byWeekErr.Add("请至少选择一个时间点");
					if (byWeekErr.Count > 0) {
						errorProvider.SetError(panelControl, string.Join("\n", byWeekErr));
						hasError = true;
					}
					break;
				case TimerRequestMode.ByMonth:
					List<string> byMonthErr = new List<string>();
					// Choosing any week of the month satisfies the day requirement even when no
					// month day is chosen.
					if (tri.WeekOfMonth.Length < 1) {
						if (tri.DayOfMonth.Length < 1)
							byMonthErr.Add("请至少选择一天");
					}
					if (tri.HourOfDay.Length < 1)
						byMonthErr.Add("请至少选择一个时间点");
					if (byMonthErr.Count > 0) {
						errorProvider.SetError(panelControl, string.Join("\n", byMonthErr));
						hasError = true;
					}
					break;
				case TimerRequestMode.ByYear:
					List<string> byYearErr = new List<string>();
					if (tri.MonthOfYear.Length < 1) {
						byYearErr.Add("请至少选择一个月份");
					}
					if (tri.WeekOfMonth.Length < 1) {
						if (tri.DayOfMonth.Length < 1)
							byYearErr.Add("请至少选择一天");
					}
					if (tri.HourOfDay.Length < 1)
						byYearErr.Add("请至少选择一个时间点");
					if (byYearErr.Count > 0) {
						errorProvider.SetError(panelControl, string.Join("\n", byYearErr));
						hasError = true;
					}
					break;
			}

			if (hasError)
				return;

			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The timer keeps its default interval, so the preview follows the controls as they
		/// change. Any exception from GetNextTime is shown as the label text instead of being
		/// raised.
		/// </summary>
		private void timerCalcNextTime_Tick(object sender, EventArgs e) {
			try {
				labelNextTime.Text = GetTimerRequestInfo().GetNextTime(DateTime.Now).ToString();
			}
			catch (Exception ex) {
				labelNextTime.Text = ex.Message;
			}
		}

		/// <summary>
		/// POST state only greys out the reentrant box; GetTimerRequestInfo still reads its Checked
		/// value.
		/// </summary>
		private void checkBoxPost_CheckedChanged(object sender, EventArgs e) {
			checkBoxAllowReentrant.Enabled = !checkBoxPost.Checked;
		}

		/// <summary>
		/// Cancelling the header dialog leaves _customHeader and its label unchanged.
		/// </summary>
		private void iCustomHeader_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			using (FormTimerRequestCustomHeader form = new FormTimerRequestCustomHeader()) {
				form.CustomHeader = _customHeader;
				if (form.ShowDialog(this) != DialogResult.OK)
					return;

				_customHeader = form.CustomHeader;
				if (string.IsNullOrWhiteSpace(_customHeader))
					labelHeaderBytes.Text = "(默认无需定义)";
				else
					labelHeaderBytes.Text = string.Format("(已定义 {0} 字节)", _customHeader.Length);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			// Only one mode control is placed in the panel; the others are disposed here.
			if (disposing) {
				_byLoop.Dispose();
				_byDay.Dispose();
				_byWeek.Dispose();
				_byMonth.Dispose();
				_byYear.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Event handlers are attached here. The error provider and the timer are registered in
		/// components, so Dispose releases them.
		/// </summary>
		void InitializeComponent() {
			this.components = new Container();
			this.labelUrl = new Label();
			this.label2 = new Label();
			this.dateStart = new DateTimePicker();
			this.dateEnd = new DateTimePicker();
			this.timeStart = new DateTimePicker();
			this.radioByLoop = new RadioButton();
			this.radioByWeek = new RadioButton();
			this.radioByMonth = new RadioButton();
			this.radioByYear = new RadioButton();
			this.radioByDay = new RadioButton();
			this.panelControl = new Panel();
			this.checkBoxEndDate = new CheckBox();
			this.iDelayHalfAnHour = new LinkLabel();
			this.label3 = new Label();
			this.labelNextTime = new Label();
			this.checkBoxTimeout = new CheckBox();
			this.textBoxTimeout = new NumericUpDown();
			this.label5 = new Label();
			this.checkBoxAllowReentrant = new CheckBox();
			this.checkBoxDisabled = new CheckBox();
			this.iOK = new Button();
			this.iCancel = new Button();
			this.checkBoxAllowLog = new CheckBox();
			this.label6 = new Label();
			this.textBoxName = new TextBox();
			this.textBoxUrl = new TextBox();
			this.errorProvider = new ErrorProvider(this.components);
			this.timerCalcNextTime = new Timer(this.components);
			this.checkBoxPost = new CheckBox();
			this.radioUrlRelative = new RadioButton();
			this.radioUrlAbsolute = new RadioButton();
			this.iCustomHeader = new LinkLabel();
			this.labelHeaderBytes = new Label();
			this.panel1 = new Panel();
			((ISupportInitialize)(this.textBoxTimeout)).BeginInit();
			((ISupportInitialize)(this.errorProvider)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelUrl
			// 
			this.labelUrl.AutoSize = true;
			this.labelUrl.Location = new Point(12, 41);
			this.labelUrl.Name = "labelUrl";
			this.labelUrl.Size = new Size(65, 12);
			this.labelUrl.TabIndex = 2;
			this.labelUrl.Text = "URL 路径：";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(12, 115);
			this.label2.Name = "label2";
			this.label2.Size = new Size(53, 12);
			this.label2.TabIndex = 7;
			this.label2.Text = "开始于：";
			// 
			// dateStart
			// 
			this.dateStart.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.dateStart.Format = DateTimePickerFormat.Short;
			this.dateStart.Location = new Point(76, 109);
			this.dateStart.Name = "dateStart";
			this.dateStart.Size = new Size(103, 21);
			this.dateStart.TabIndex = 8;
			// 
			// dateEnd
			// 
			this.dateEnd.CustomFormat = "";
			this.dateEnd.Enabled = false;
			this.dateEnd.Format = DateTimePickerFormat.Short;
			this.dateEnd.Location = new Point(161, 136);
			this.dateEnd.Name = "dateEnd";
			this.dateEnd.Size = new Size(103, 21);
			this.dateEnd.TabIndex = 12;
			// 
			// timeStart
			// 
			this.timeStart.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.timeStart.Format = DateTimePickerFormat.Time;
			this.timeStart.Location = new Point(185, 109);
			this.timeStart.Name = "timeStart";
			this.timeStart.ShowUpDown = true;
			this.timeStart.Size = new Size(79, 21);
			this.timeStart.TabIndex = 9;
			this.timeStart.ValueChanged += new EventHandler(this.timeStart_ValueChanged);
			// 
			// radioByLoop
			// 
			this.radioByLoop.AutoSize = true;
			this.radioByLoop.Location = new Point(18, 163);
			this.radioByLoop.Name = "radioByLoop";
			this.radioByLoop.Size = new Size(47, 16);
			this.radioByLoop.TabIndex = 13;
			this.radioByLoop.TabStop = true;
			this.radioByLoop.Text = "循环";
			this.radioByLoop.UseVisualStyleBackColor = true;
			this.radioByLoop.CheckedChanged += new EventHandler(this.radioLoop_CheckedChanged);
			// 
			// radioByWeek
			// 
			this.radioByWeek.AutoSize = true;
			this.radioByWeek.Location = new Point(18, 207);
			this.radioByWeek.Name = "radioByWeek";
			this.radioByWeek.Size = new Size(47, 16);
			this.radioByWeek.TabIndex = 15;
			this.radioByWeek.TabStop = true;
			this.radioByWeek.Text = "每周";
			this.radioByWeek.UseVisualStyleBackColor = true;
			this.radioByWeek.CheckedChanged += new EventHandler(this.radioByWeek_CheckedChanged);
			// 
			// radioByMonth
			// 
			this.radioByMonth.AutoSize = true;
			this.radioByMonth.Location = new Point(18, 229);
			this.radioByMonth.Name = "radioByMonth";
			this.radioByMonth.Size = new Size(47, 16);
			this.radioByMonth.TabIndex = 16;
			this.radioByMonth.TabStop = true;
			this.radioByMonth.Text = "每月";
			this.radioByMonth.UseVisualStyleBackColor = true;
			this.radioByMonth.CheckedChanged += new EventHandler(this.radioByMonth_CheckedChanged);
			// 
			// radioByYear
			// 
			this.radioByYear.AutoSize = true;
			this.radioByYear.Location = new Point(18, 251);
			this.radioByYear.Name = "radioByYear";
			this.radioByYear.Size = new Size(47, 16);
			this.radioByYear.TabIndex = 17;
			this.radioByYear.TabStop = true;
			this.radioByYear.Text = "每年";
			this.radioByYear.UseVisualStyleBackColor = true;
			this.radioByYear.CheckedChanged += new EventHandler(this.radioByYear_CheckedChanged);
			// 
			// radioByDay
			// 
			this.radioByDay.AutoSize = true;
			this.radioByDay.Location = new Point(18, 185);
			this.radioByDay.Name = "radioByDay";
			this.radioByDay.Size = new Size(47, 16);
			this.radioByDay.TabIndex = 14;
			this.radioByDay.TabStop = true;
			this.radioByDay.Text = "每天";
			this.radioByDay.UseVisualStyleBackColor = true;
			this.radioByDay.CheckedChanged += new EventHandler(this.radioByDay_CheckedChanged);
			// 
			// panelControl
			// 
			this.panelControl.BackColor = SystemColors.Window;
			this.panelControl.BorderStyle = BorderStyle.FixedSingle;
			this.panelControl.Location = new Point(76, 163);
			this.panelControl.Name = "panelControl";
			this.panelControl.Size = new Size(362, 106);
			this.panelControl.TabIndex = 18;
			// 
			// checkBoxEndDate
			// 
			this.checkBoxEndDate.AutoSize = true;
			this.checkBoxEndDate.Location = new Point(76, 139);
			this.checkBoxEndDate.Name = "checkBoxEndDate";
			this.checkBoxEndDate.Size = new Size(84, 16);
			this.checkBoxEndDate.TabIndex = 11;
			this.checkBoxEndDate.Text = "到期日期：";
			this.checkBoxEndDate.UseVisualStyleBackColor = true;
			this.checkBoxEndDate.CheckedChanged += new EventHandler(this.checkBoxEndDate_CheckedChanged);
			// 
			// iDelayHalfAnHour
			// 
			this.iDelayHalfAnHour.AutoSize = true;
			this.iDelayHalfAnHour.Location = new Point(270, 114);
			this.iDelayHalfAnHour.Name = "iDelayHalfAnHour";
			this.iDelayHalfAnHour.Size = new Size(65, 12);
			this.iDelayHalfAnHour.TabIndex = 10;
			this.iDelayHalfAnHour.TabStop = true;
			this.iDelayHalfAnHour.Text = "延后半小时";
			this.iDelayHalfAnHour.LinkClicked += new LinkLabelLinkClickedEventHandler(this.iDelayHalfAnHour_LinkClicked);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(74, 272);
			this.label3.Name = "label3";
			this.label3.Size = new Size(89, 12);
			this.label3.TabIndex = 19;
			this.label3.Text = "下次请求时间：";
			// 
			// labelNextTime
			// 
			this.labelNextTime.AutoSize = true;
			this.labelNextTime.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
			this.labelNextTime.ForeColor = SystemColors.HotTrack;
			this.labelNextTime.Location = new Point(169, 272);
			this.labelNextTime.Name = "labelNextTime";
			this.labelNextTime.Size = new Size(83, 12);
			this.labelNextTime.TabIndex = 20;
			this.labelNextTime.Text = "（动态时间）";
			// 
			// checkBoxTimeout
			// 
			this.checkBoxTimeout.AutoSize = true;
			this.checkBoxTimeout.Location = new Point(18, 298);
			this.checkBoxTimeout.Name = "checkBoxTimeout";
			this.checkBoxTimeout.Size = new Size(108, 16);
			this.checkBoxTimeout.TabIndex = 21;
			this.checkBoxTimeout.Text = "请求等待超时：";
			this.checkBoxTimeout.UseVisualStyleBackColor = true;
			this.checkBoxTimeout.CheckedChanged += new EventHandler(this.checkBoxTimeout_CheckedChanged);
			// 
			// textBoxTimeout
			// 
			this.textBoxTimeout.Enabled = false;
			this.textBoxTimeout.Location = new Point(132, 297);
			this.textBoxTimeout.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.textBoxTimeout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.textBoxTimeout.Name = "textBoxTimeout";
			this.textBoxTimeout.Size = new Size(58, 21);
			this.textBoxTimeout.TabIndex = 22;
			this.textBoxTimeout.Value = new decimal(new int[] { 30, 0, 0, 0 });
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(196, 299);
			this.label5.Name = "label5";
			this.label5.Size = new Size(17, 12);
			this.label5.TabIndex = 23;
			this.label5.Text = "秒";
			// 
			// checkBoxAllowReentrant
			// 
			this.checkBoxAllowReentrant.AutoSize = true;
			this.checkBoxAllowReentrant.Location = new Point(18, 346);
			this.checkBoxAllowReentrant.Name = "checkBoxAllowReentrant";
			this.checkBoxAllowReentrant.Size = new Size(288, 16);
			this.checkBoxAllowReentrant.TabIndex = 25;
			this.checkBoxAllowReentrant.Text = "允许重入（上一次未执行完，也执行下一次请求）";
			this.checkBoxAllowReentrant.UseVisualStyleBackColor = true;
			// 
			// checkBoxDisabled
			// 
			this.checkBoxDisabled.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkBoxDisabled.AutoSize = true;
			this.checkBoxDisabled.ForeColor = Color.Red;
			this.checkBoxDisabled.Location = new Point(12, 402);
			this.checkBoxDisabled.Name = "checkBoxDisabled";
			this.checkBoxDisabled.Size = new Size(84, 16);
			this.checkBoxDisabled.TabIndex = 27;
			this.checkBoxDisabled.Text = "禁用此计划";
			this.checkBoxDisabled.UseVisualStyleBackColor = true;
			// 
			// iOK
			// 
			this.iOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.iOK.Location = new Point(282, 398);
			this.iOK.Name = "iOK";
			this.iOK.Size = new Size(75, 23);
			this.iOK.TabIndex = 28;
			this.iOK.Text = "确定";
			this.iOK.UseVisualStyleBackColor = true;
			this.iOK.Click += new EventHandler(this.iOK_Click);
			// 
			// iCancel
			// 
			this.iCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.iCancel.DialogResult = DialogResult.Cancel;
			this.iCancel.Location = new Point(363, 398);
			this.iCancel.Name = "iCancel";
			this.iCancel.Size = new Size(75, 23);
			this.iCancel.TabIndex = 29;
			this.iCancel.Text = "取消";
			this.iCancel.UseVisualStyleBackColor = true;
			// 
			// checkBoxAllowLog
			// 
			this.checkBoxAllowLog.AutoSize = true;
			this.checkBoxAllowLog.Location = new Point(18, 368);
			this.checkBoxAllowLog.Name = "checkBoxAllowLog";
			this.checkBoxAllowLog.Size = new Size(264, 16);
			this.checkBoxAllowLog.TabIndex = 26;
			this.checkBoxAllowLog.Text = "记录日志（小于每分钟一次的请求不会记录）";
			this.checkBoxAllowLog.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new Point(12, 15);
			this.label6.Name = "label6";
			this.label6.Size = new Size(65, 12);
			this.label6.TabIndex = 0;
			this.label6.Text = "计划名称：";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new Point(76, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new Size(362, 21);
			this.textBoxName.TabIndex = 1;
			// 
			// textBoxUrl
			// 
			this.textBoxUrl.Location = new Point(76, 61);
			this.textBoxUrl.Name = "textBoxUrl";
			this.textBoxUrl.Size = new Size(362, 21);
			this.textBoxUrl.TabIndex = 4;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// timerCalcNextTime
			// 
			this.timerCalcNextTime.Enabled = true;
			this.timerCalcNextTime.Tick += new EventHandler(this.timerCalcNextTime_Tick);
			// 
			// checkBoxPost
			// 
			this.checkBoxPost.AutoSize = true;
			this.checkBoxPost.Location = new Point(18, 324);
			this.checkBoxPost.Name = "checkBoxPost";
			this.checkBoxPost.Size = new Size(324, 16);
			this.checkBoxPost.TabIndex = 24;
			this.checkBoxPost.Text = "使用 POST 维持状态（上一次返回结果传入下一次请求）";
			this.checkBoxPost.UseVisualStyleBackColor = true;
			this.checkBoxPost.CheckedChanged += new EventHandler(this.checkBoxPost_CheckedChanged);
			// 
			// radioUrlRelative
			// 
			this.radioUrlRelative.AutoSize = true;
			this.radioUrlRelative.Location = new Point(3, 3);
			this.radioUrlRelative.Name = "radioUrlRelative";
			this.radioUrlRelative.Size = new Size(167, 16);
			this.radioUrlRelative.TabIndex = 0;
			this.radioUrlRelative.TabStop = true;
			this.radioUrlRelative.Text = "相对路径（便于配置迁移）";
			this.radioUrlRelative.UseVisualStyleBackColor = true;
			// 
			// radioUrlAbsolute
			// 
			this.radioUrlAbsolute.AutoSize = true;
			this.radioUrlAbsolute.Location = new Point(173, 3);
			this.radioUrlAbsolute.Name = "radioUrlAbsolute";
			this.radioUrlAbsolute.Size = new Size(143, 16);
			this.radioUrlAbsolute.TabIndex = 1;
			this.radioUrlAbsolute.TabStop = true;
			this.radioUrlAbsolute.Text = "绝对路径（用于外链）";
			this.radioUrlAbsolute.UseVisualStyleBackColor = true;
			// 
			// iCustomHeader
			// 
			this.iCustomHeader.AutoSize = true;
			this.iCustomHeader.LinkColor = Color.DarkRed;
			this.iCustomHeader.Location = new Point(74, 85);
			this.iCustomHeader.Name = "iCustomHeader";
			this.iCustomHeader.Size = new Size(65, 12);
			this.iCustomHeader.TabIndex = 5;
			this.iCustomHeader.TabStop = true;
			this.iCustomHeader.Text = "定义请求头";
			this.iCustomHeader.LinkClicked += new LinkLabelLinkClickedEventHandler(this.iCustomHeader_LinkClicked);
			// 
			// labelHeaderBytes
			// 
			this.labelHeaderBytes.AutoSize = true;
			this.labelHeaderBytes.ForeColor = SystemColors.GrayText;
			this.labelHeaderBytes.Location = new Point(145, 85);
			this.labelHeaderBytes.Name = "labelHeaderBytes";
			this.labelHeaderBytes.Size = new Size(89, 12);
			this.labelHeaderBytes.TabIndex = 6;
			this.labelHeaderBytes.Text = "(默认无需定义)";
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.panel1.Controls.Add(this.radioUrlRelative);
			this.panel1.Controls.Add(this.radioUrlAbsolute);
			this.panel1.Location = new Point(76, 36);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(319, 22);
			this.panel1.TabIndex = 3;
			// 
			// FormTimerRequestItem
			// 
			this.AcceptButton = this.iOK;
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.iCancel;
			this.ClientSize = new Size(450, 431);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.iCustomHeader);
			this.Controls.Add(this.textBoxUrl);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.iCancel);
			this.Controls.Add(this.iOK);
			this.Controls.Add(this.textBoxTimeout);
			this.Controls.Add(this.checkBoxDisabled);
			this.Controls.Add(this.checkBoxPost);
			this.Controls.Add(this.checkBoxAllowReentrant);
			this.Controls.Add(this.checkBoxAllowLog);
			this.Controls.Add(this.checkBoxTimeout);
			this.Controls.Add(this.iDelayHalfAnHour);
			this.Controls.Add(this.checkBoxEndDate);
			this.Controls.Add(this.panelControl);
			this.Controls.Add(this.radioByDay);
			this.Controls.Add(this.radioByYear);
			this.Controls.Add(this.radioByMonth);
			this.Controls.Add(this.radioByWeek);
			this.Controls.Add(this.radioByLoop);
			this.Controls.Add(this.dateEnd);
			this.Controls.Add(this.timeStart);
			this.Controls.Add(this.dateStart);
			this.Controls.Add(this.labelNextTime);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.labelHeaderBytes);
			this.Controls.Add(this.labelUrl);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormTimerRequestItem";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "计划配置";
			((ISupportInitialize)(this.textBoxTimeout)).EndInit();
			((ISupportInitialize)(this.errorProvider)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
