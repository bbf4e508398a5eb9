/*
 * Decides how closing the monitor should proceed and reports it as a DialogResult: Abort means
 * stop and exit fully, OK means keep running in the background, and Cancel comes from the cancel
 * button. A choice remembered under a per-user registry key is read when the window handle is
 * created and, if it is Exit or RunAsServer, the dialog closes with that result without asking.
 * Otherwise the user picks an option, and OK can save that choice to the same key for later runs.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TaldaLor.CityInterfaceAgent
{
    public partial class FormConfirmExit : Form
    {
        /// <summary>
        /// Stored in the registry by name, for example "RunAsServer", and read back with a
        /// case-insensitive parse.
        /// </summary>
        public enum CloseMonitorPurpose
        {
            Unknown = 0,
            RunAsServer = 1,
            Exit = 2,
        }

        public FormConfirmExit()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, so the remembered choice is checked when the
            // handle exists, before the user acts.
            this.HandleCreated += new EventHandler(FormConfirmExit_HandleCreated);
        }

        private void FormConfirmExit_HandleCreated(object sender, EventArgs e)
        {
            try
            {
                CloseMonitorPurpose purpose = CloseMonitorPurpose.Unknown;

                using (RegistryKey userAgentKey = Registry.CurrentUser.OpenSubKey(@"Software\MapGIS\FrameWork70\CityInterfaceAgent"))
                {
                    if (userAgentKey != null)
                    {
                        string purposeAsString = Convert.ToString(userAgentKey.GetValue("CloseMonitorPurpose"));
                        // A missing value gives an empty string and a failed parse leaves purpose
                        // at Unknown (0), so the dialog is shown. Numeric text such as "2" also
                        // parses, here to Exit.
                        Enum.TryParse(purposeAsString, true, out purpose);
                    }
                }

                switch (purpose)
                {
                    case CloseMonitorPurpose.Exit:
                        // 直接退出不询问，返回 Abort 值表示关闭监视器即完全退出
                        this.DialogResult = DialogResult.Abort;
                        this.Close();
                        break;
                    case CloseMonitorPurpose.RunAsServer:
                        // 直接后台运行不询问，返回 OK 值表示关闭监视器主窗口，使监视器对象继续生存
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                        break;
                    case CloseMonitorPurpose.Unknown:
                    default:
                        break;
                }
            }
            catch
            {
                // ignore
            }

        }

        private void FormConfirmExit_Load(object sender, EventArgs e)
        {
        }

        private void radioBkgrd_CheckedChanged(object sender, EventArgs e)
        {
            if (radioBkgrd.Checked)
            {
                iOK.Text = "后台运行";
                checkRemember.Enabled = true;
            }
        }

        /// <summary>
        /// Clearing and disabling the checkbox means that, from this dialog, only the background
        /// choice can be saved.
        /// </summary>
        private void radioStop_CheckedChanged(object sender, EventArgs e)
        {
            if (radioStop.Checked)
            {
                iOK.Text = "停止并退出";
                checkRemember.Checked = false;
                checkRemember.Enabled = false;
            }
        }

        private void iOK_Click(object sender, EventArgs e)
        {
            if( checkRemember.Checked )
            {
                try
                {
                    CloseMonitorPurpose purpose = CloseMonitorPurpose.Unknown;
                    if (radioStop.Checked)
                        purpose = CloseMonitorPurpose.Exit;
                    else if (radioBkgrd.Checked)
                        purpose = CloseMonitorPurpose.RunAsServer;

                    // Opened writable because SetValue follows; if the key does not exist it is
                    // created.
                    RegistryKey userAgentKey = Registry.CurrentUser.OpenSubKey(@"Software\MapGIS\FrameWork70\CityInterfaceAgent", true);
                    if( userAgentKey == null )
                    {
                        userAgentKey = Registry.CurrentUser.CreateSubKey(@"Software\MapGIS\FrameWork70\CityInterfaceAgent");
                    }

                    using( userAgentKey )
                    {
                        userAgentKey.SetValue("CloseMonitorPurpose", purpose.ToString());
                    }
                }
                catch
                {
                }
            }

            // Uses the same result mapping as the remembered path, so the caller gets the same
            // result either way.
            if (radioStop.Checked)
                DialogResult = DialogResult.Abort;
            else if ( radioBkgrd.Checked )
                DialogResult = DialogResult.OK;

            Close();
        }
    }
}
