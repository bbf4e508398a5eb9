namespace TaldaLor.CityInterfaceAgent {
  partial class ControlTimerRequestByMonth {
    /// <summary> 
    /// 必需的设计器变量。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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

    #region 组件设计器生成的代码

    /// <summary> 
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent() {
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.radioByDay = new System.Windows.Forms.RadioButton();
      this.radioByWeek = new System.Windows.Forms.RadioButton();
      this.comboBoxSelectMonthDay = new PopupControl.PopupComboBox();
      this.comboBoxSelectMonthWeek = new PopupControl.PopupComboBox();
      this.comboBoxSelectWeekDay = new PopupControl.PopupComboBox();
      this.comboBoxSelectTime = new PopupControl.PopupComboBox();
      this.SuspendLayout();
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(3, 6);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(65, 12);
      this.label2.TabIndex = 10;
      this.label2.Text = "每个月份：";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 58);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(65, 12);
      this.label3.TabIndex = 16;
      this.label3.Text = "选择时间：";
      // 
      // radioByDay
      // 
      this.radioByDay.AutoSize = true;
      this.radioByDay.Location = new System.Drawing.Point(74, 4);
      this.radioByDay.Name = "radioByDay";
      this.radioByDay.Size = new System.Drawing.Size(47, 16);
      this.radioByDay.TabIndex = 11;
      this.radioByDay.TabStop = true;
      this.radioByDay.Text = "按日";
      this.radioByDay.UseVisualStyleBackColor = true;
      this.radioByDay.CheckedChanged += new System.EventHandler(this.radioByDay_CheckedChanged);
      // 
      // radioByWeek
      // 
      this.radioByWeek.AutoSize = true;
      this.radioByWeek.Location = new System.Drawing.Point(74, 27);
      this.radioByWeek.Name = "radioByWeek";
      this.radioByWeek.Size = new System.Drawing.Size(47, 16);
      this.radioByWeek.TabIndex = 13;
      this.radioByWeek.TabStop = true;
      this.radioByWeek.Text = "按周";
      this.radioByWeek.UseVisualStyleBackColor = true;
      this.radioByWeek.CheckedChanged += new System.EventHandler(this.radioByWeek_CheckedChanged);
      // 
      // comboBoxSelectMonthDay
      // 
      this.comboBoxSelectMonthDay.DropDownControl = null;
      this.comboBoxSelectMonthDay.Enabled = false;
      this.comboBoxSelectMonthDay.FormattingEnabled = true;
      this.comboBoxSelectMonthDay.Location = new System.Drawing.Point(127, 3);
      this.comboBoxSelectMonthDay.Name = "comboBoxSelectMonthDay";
      this.comboBoxSelectMonthDay.Size = new System.Drawing.Size(230, 20);
      this.comboBoxSelectMonthDay.TabIndex = 12;
      // 
      // comboBoxSelectMonthWeek
      // 
      this.comboBoxSelectMonthWeek.DropDownControl = null;
      this.comboBoxSelectMonthWeek.Enabled = false;
      this.comboBoxSelectMonthWeek.FormattingEnabled = true;
      this.comboBoxSelectMonthWeek.Location = new System.Drawing.Point(127, 26);
      this.comboBoxSelectMonthWeek.Name = "comboBoxSelectMonthWeek";
      this.comboBoxSelectMonthWeek.Size = new System.Drawing.Size(72, 20);
      this.comboBoxSelectMonthWeek.TabIndex = 14;
      // 
      // comboBoxSelectWeekDay
      // 
      this.comboBoxSelectWeekDay.DropDownControl = null;
      this.comboBoxSelectWeekDay.Enabled = false;
      this.comboBoxSelectWeekDay.FormattingEnabled = true;
      this.comboBoxSelectWeekDay.Location = new System.Drawing.Point(205, 26);
      this.comboBoxSelectWeekDay.Name = "comboBoxSelectWeekDay";
      this.comboBoxSelectWeekDay.Size = new System.Drawing.Size(152, 20);
      this.comboBoxSelectWeekDay.TabIndex = 15;
      // 
      // comboBoxSelectTime
      // 
      this.comboBoxSelectTime.DropDownControl = null;
      this.comboBoxSelectTime.FormattingEnabled = true;
      this.comboBoxSelectTime.Location = new System.Drawing.Point(74, 55);
      this.comboBoxSelectTime.Name = "comboBoxSelectTime";
      this.comboBoxSelectTime.Size = new System.Drawing.Size(283, 20);
      this.comboBoxSelectTime.TabIndex = 17;
      // 
      // ControlTimerRequestByMonth
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.radioByDay);
      this.Controls.Add(this.radioByWeek);
      this.Controls.Add(this.comboBoxSelectTime);
      this.Controls.Add(this.comboBoxSelectWeekDay);
      this.Controls.Add(this.comboBoxSelectMonthWeek);
      this.Controls.Add(this.comboBoxSelectMonthDay);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Name = "ControlTimerRequestByMonth";
      this.Size = new System.Drawing.Size(360, 104);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
