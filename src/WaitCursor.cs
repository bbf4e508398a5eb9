/*
 * Switches the application-wide wait cursor on for the lifetime of an instance, so a using block
 * shows it while work runs.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TaldaLor.CityInterfaceAgent
{
    public class WaitCursor : IDisposable
    {
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wp, IntPtr lp);

        public WaitCursor()
        {
            WaitCursor.Enabled = true;
        }

        public void Dispose()
        {
            WaitCursor.Enabled = false;
        }

        public static bool Enabled
        {
            get
            {
                return Application.UseWaitCursor;
            }
            set
            {
                // The flag is one shared switch, so disposing any instance turns it off even while
                // another is still alive. Sending WM_SETCURSOR to the active form refreshes the
                // cursor immediately instead of on the next mouse move.
                if (value != Application.UseWaitCursor)
                {
                    Application.UseWaitCursor = value;
                    Form form = Form.ActiveForm;
                    if (form != null && form.Handle != null)
                        SendMessage(form.Handle, 0x20/* WM_SETCURSOR */, 
                            form.Handle, (IntPtr)1/* HTCLIENT */);
                }
            }
        }
    }
}
