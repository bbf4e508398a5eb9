/*
 * Wraps a single ControlTimerRequestSelectTime child that fills the whole 360 by 104 control. The
 * start time and the selected hours pass straight through to that child, so callers can set up
 * day-based timing without reaching into it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    public class ControlTimerRequestByDay : UserControl
    {
        private ControlTimerRequestSelectTime controlTimerRequestSelectTime;

        private System.ComponentModel.IContainer components = null;

        public ControlTimerRequestByDay()
        {
            InitializeComponent();
        }

        public void SetStartTime(DateTime dateTime)
        {
            controlTimerRequestSelectTime.SetStartTime(dateTime);
        }

        /// <summary>
        /// Reads and writes go directly to the child, so any rules the child applies to the hour
        /// array hold here too.
        /// </summary>
        public int[] SelectedHours
        {
            get
            {
                return controlTimerRequestSelectTime.SelectedHours;
            }
            set
            {
                controlTimerRequestSelectTime.SelectedHours = value;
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
            this.controlTimerRequestSelectTime = new ControlTimerRequestSelectTime();
            this.SuspendLayout();
            // 
            // controlTimerRequestSelectTime1
            // 
            this.controlTimerRequestSelectTime.Location = new System.Drawing.Point(0, 0);
            this.controlTimerRequestSelectTime.Name = "controlTimerRequestSelectTime1";
            this.controlTimerRequestSelectTime.Size = new System.Drawing.Size(360, 104);
            this.controlTimerRequestSelectTime.TabIndex = 0;
            // 
            // ControlTimerRequestByDay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.controlTimerRequestSelectTime);
            this.Name = "ControlTimerRequestByDay";
            this.Size = new System.Drawing.Size(360, 104);
            this.ResumeLayout(false);

        }
    }
}
