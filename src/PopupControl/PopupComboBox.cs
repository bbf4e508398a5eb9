/*
 * Turns a ComboBox into a host for any drop-down control: the native list is shrunk out of the
 * way, and opening the box shows the assigned DropDownControl in a Popup instead. WndProc on
 * Windows and OnDropDown elsewhere both defer to ShowDropDown, which builds the Popup lazily and
 * hooks its Closed event. That handler stamps _hideTime, and ShowDropDown checks it so that the
 * click which closed the popup does not reopen it straight away.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PopupControl
{
    [ToolboxBitmap(typeof(ComboBox))]
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]
    [Description("Displays an editable text box with a drop-down list of permitted values.")]
    public class PopupComboBox : ComboBox
    {
        private Popup _popup;
        private Control _control;

        /// <summary>
        /// Time of the last popup close, in UTC. It starts at construction, so an opening within
        /// 0.1 s of creating the control is also skipped.
        /// </summary>
        private DateTime _hideTime;

        private System.ComponentModel.IContainer components = null;

        public PopupComboBox()
        {
            _hideTime = DateTime.UtcNow;
            InitializeComponent();
            // Shrinks the native list to one pixel and stops it snapping to whole items, so only
            // the popup is seen when the box opens.
            this.DropDownHeight = this.DropDownWidth = 1;
            this.IntegralHeight = false;
        }

        public event EventHandler DropDown;
        public event EventHandler DropDownClosed;


        public Control DropDownControl
        {
            get
            {
                return _control;
            }
            set
            {
                // Assigning the same control again does nothing. A new control gets a handle,
                // copies its text into the combo box on every change, and gets a transparent
                // background; any failure in these steps is ignored and the control stays
                // assigned.
                if (_control == value) return;
                _control = value;
                if (_control != null)
                {
                    try
                    {
                        if (!_control.IsHandleCreated)
                            _control.CreateControl();
                        _control.TextChanged += (sender, e) =>
                        {
                            this.Text = _control.Text;
                        };
                        _control.BackColor = Color.Transparent;
                    }
                    catch { }
                }
                // The old popup wraps the previous control, so it is unhooked and disposed here,
                // and ShowDropDown builds a fresh one at the next opening.
                if (_popup != null)
                {
                    _popup.Closed -= OnDropDownControlClosed;
                    _popup.Dispose();
                    _popup = null;
                }
            }
        }

        public bool DroppedDown
        {
            get
            {
                if (_popup == null) return false;
                return _popup.Visible;
            }
            set
            {
                if (value == DroppedDown) return;
                if (DroppedDown)
                {
                    HideDropDown();
                }
                else
                {
                    ShowDropDown();
                }
            }
        }

        public void ShowDropDown()
        {
            if (_popup == null)
            {
                // Without a DropDownControl there is nothing to show, so the opening is silently
                // skipped.
                if (_control == null) return;
                _popup = new Popup(_control);
                _popup.Closed += OnDropDownControlClosed;
            }
            //防止刚关闭菜单又弹出
            if ((DateTime.UtcNow - _hideTime).TotalSeconds > 0.1)
            {
                if (this.DropDown != null)
                {
                    this.DropDown(this, EventArgs.Empty);
                }
                _popup.Show(this);
            }
            else
            {
                // Example: the popup closes at time t and the same click reaches here at t plus
                // 0.05 s, so showing is skipped. Moving _hideTime one second back lets the very
                // next click open the popup, and focus moves to the parent.
                _hideTime = DateTime.UtcNow.Subtract(new TimeSpan(0, 0, 1));
                this.Parent.Focus();
            }
        }

        public void HideDropDown()
        {
            if (_popup != null)
            {
                _popup.Hide();
                // DropDownClosed fires whenever a popup exists, even if it was already hidden.
                if (this.DropDownClosed != null)
                {
                    this.DropDownClosed(this, EventArgs.Empty);
                }
            }
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x2111/* OCM_COMMAND */)
            {
                // The high word of WParam carries the combo box notification code.
                int notificationCode = NativeMethods.HIWORD(m.WParam);
                if (notificationCode == 7/* CBN_DROPDOWN */)
                {
                    // BeginInvoke runs ShowDropDown after this message has been handled. The
                    // message is not passed to base, so ComboBox does not run its own drop-down
                    // handling for it.
                    this.BeginInvoke(new MethodInvoker(ShowDropDown));
                }
                else
                    base.WndProc(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        // Mono 的 ComboBox 不发送 OCM_COMMAND，而是调用 OnDropDown：收起自带的列表，弹出下拉控件。
        // Windows 上 OCM_COMMAND 在上面被截下，不会走到这里。
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            // Deferring lets the base drop-down finish before it is closed again and the popup is
            // shown.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                base.DroppedDown = false;
                ShowDropDown();
            }));
        }

        private void OnDropDownControlClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Records the close time that ShowDropDown uses to ignore a reopening click within 0.1
            // s.
            _hideTime = DateTime.UtcNow;
        }

        /// <summary>
        /// These overrides only hide the inherited list settings from the designer and from
        /// IntelliSense; they still read and write the base values.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int DropDownWidth
        {
            get { return base.DropDownWidth; }
            set { base.DropDownWidth = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int DropDownHeight
        {
            get { return base.DropDownHeight; }
            set { base.DropDownHeight = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool IntegralHeight
        {
            get { return base.IntegralHeight; }
            set { base.IntegralHeight = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ObjectCollection Items
        {
            get { return base.Items; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int ItemHeight
        {
            get { return base.ItemHeight; }
            set { base.ItemHeight = value; }
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The lazily built popup is disposed together with the combo box.
                if (_popup != null)
                {
                    _popup.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PopupComboBox
            // 
            this.ResumeLayout(false);

        }

        #endregion
    }
}
