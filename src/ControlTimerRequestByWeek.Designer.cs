namespace TaldaLor.CityInterfaceAgent {
  partial class ControlTimerRequestByWeek {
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
      this.controlTimerRequestSelectWeekDay = new TaldaLor.CityInterfaceAgent.ControlTimerRequestSelectWeekDay();
      this.comboBoxSelectTime = new PopupControl.PopupComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // controlTimerRequestSelectWeekDay
      // 
      this.controlTimerRequestSelectWeekDay.Location = new System.Drawing.Point(0, 0);
      this.controlTimerRequestSelectWeekDay.Name = "controlTimerRequestSelectWeekDay1";
      this.controlTimerRequestSelectWeekDay.Size = new System.Drawing.Size(360, 65);
      this.controlTimerRequestSelectWeekDay.TabIndex = 0;
      // 
      // comboBoxSelectTime
      // 
      this.comboBoxSelectTime.FormattingEnabled = true;
      this.comboBoxSelectTime.Location = new System.Drawing.Point(74, 71);
      this.comboBoxSelectTime.Name = "comboBox3";
      this.comboBoxSelectTime.Size = new System.Drawing.Size(283, 20);
      this.comboBoxSelectTime.TabIndex = 19;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 74);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(65, 12);
      this.label3.TabIndex = 18;
      this.label3.Text = "选择时间：";
      // 
      // ControlTimerRequestByWeek
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.comboBoxSelectTime);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.controlTimerRequestSelectWeekDay);
      this.Name = "ControlTimerRequestByWeek";
      this.Size = new System.Drawing.Size(360, 104);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
