/*
 * Two styling helpers for WinForms controls: one applies the Explorer window theme through
 * uxtheme, the other turns on the protected DoubleBuffered property by reflection.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;

namespace TaldaLor.CityInterfaceAgent
{
    public static class VistaUI
    {
        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowTheme(IntPtr hWnd, string subAppName, string subIdList);

        public static void SetVistaTheme(Control control)
        {
            // Reading Handle creates the control's window if it does not exist yet.
            SetWindowTheme(control.Handle, "Explorer", null);
        }

        public static void SetDoubleBuffered(Control control)
        {
            typeof(Control).InvokeMember("DoubleBuffered",
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty, null,
                control, new object[] { true });
        }
    }
}
