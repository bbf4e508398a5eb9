/*
 * Lets the user set a repeat interval as a number plus a unit, laid out as the sentence every [N]
 * [seconds, minutes or hours] run once. The pair is exposed as Interval and Unit. The unit exists
 * only as the combo box text, so both Unit accessors translate between that text and
 * TimerRequestLoopUnit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    public class ControlTimerRequestByLoop : UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown textInterval;

        private System.ComponentModel.IContainer components = null;

        public ControlTimerRequestByLoop()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer leaves the NumericUpDown at its default Minimum and Maximum, so the setter
        /// accepts 0 to 100 and NumericUpDown throws for anything outside that range.
        /// </summary>
        public int Interval
        {
            get
            {
                return Convert.ToInt32(this.textInterval.Value);
            }
            set
            {
                this.textInterval.Value = value;
            }
        }

        public TimerRequestLoopUnit Unit
        {
            get
            {
                // The combo box is a DropDownList, so its text is one of the three items, or empty
                // before anything is chosen; empty or unknown text falls back to Minute.
                switch (comboBoxUnit.Text)
                {
                    case "秒钟":
                        return TimerRequestLoopUnit.Second;
                    case "分钟":
                        return TimerRequestLoopUnit.Minute;
                    case "小时":
                        return TimerRequestLoopUnit.Hour;
                    default:
                        return TimerRequestLoopUnit.Minute;
                }
            }
            set
            {
                // An enum value outside these three cases leaves the current selection unchanged.
                switch (value)
                {
                    case TimerRequestLoopUnit.Second:
                        comboBoxUnit.Text = "秒钟";
                        break;
                    case TimerRequestLoopUnit.Minute:
                        comboBoxUnit.Text = "分钟";
                        break;
                    case TimerRequestLoopUnit.Hour:
                        comboBoxUnit.Text = "小时";
                        break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textInterval = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.textInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "每";
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Items.AddRange(new object[] {
            "秒钟",
            "分钟",
            "小时"});
            this.comboBoxUnit.Location = new System.Drawing.Point(79, 3);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.Size = new System.Drawing.Size(60, 20);
            this.comboBoxUnit.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(145, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "执行一次";
            // 
            // textInterval
            // 
            this.textInterval.Location = new System.Drawing.Point(26, 3);
            this.textInterval.Name = "textInterval";
            this.textInterval.Size = new System.Drawing.Size(47, 21);
            this.textInterval.TabIndex = 3;
            // 
            // ControlTimerRequestByLoop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textInterval);
            this.Controls.Add(this.comboBoxUnit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ControlTimerRequestByLoop";
            this.Size = new System.Drawing.Size(360, 104);
            ((System.ComponentModel.ISupportInitialize)(this.textInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
