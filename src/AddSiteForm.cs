/*
 * Collects a site name, a gateway port and a disk path, and sends them as query parameters to the
 * host's addSite endpoint. The dialog closes with OK only when the reply's resultCode is positive.
 * The constructor fills the name list from the local IIS sites, and picking one copies the port of
 * its first binding into the port box. Failures in either IIS lookup are only logged, so the name
 * can still be typed by hand.
 */
using Microsoft.Web.Administration;
using MyFaultServices;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 把一个站点附加到微服务控制器：站点名称、API网关端口和站点的磁盘路径。
    /// </summary>
    public partial class AddSiteForm : Form
    {
        string host;

        public AddSiteForm(string host)
        {
            InitializeComponent();
            this.host = host;
            try
            {
                // 同名的 IIS 站点可直接选取
                var serverManager = new ServerManager();
                // If IIS management is unavailable this throws, and the list stays empty; the
                // combo box is still editable.
                this.comboSiteName.Items.AddRange(serverManager.Sites.Select(s => s.Name).ToArray());
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        private void comboSiteName_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // 网关默认接管 IIS 站点第一个绑定的端口，如 "*:8081:" 取 8081
                var site = new ServerManager().Sites[this.comboSiteName.Text];
                if (site != null && site.Bindings.Count > 0)
                    this.numericPort.Value = int.Parse(site.Bindings[0].BindingInformation.Split(':')[1]);
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        private void iBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // The folder dialog opens at whatever path is already typed, and the text changes
                // only when the user confirms with OK.
                dialog.SelectedPath = this.textPath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK) this.textPath.Text = dialog.SelectedPath;
            }
        }

        private void iOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the name and the path are checked here, because the port box always holds a
                // value between 1 and 65535.
                if (this.comboSiteName.Text.Trim() == "" || this.textPath.Text.Trim() == "")
                {
                    MessageBox.Show("请填写站点名称和磁盘路径");
                    return;
                }
                // EscapeDataString keeps spaces, '&' and non-ASCII characters in the name and path
                // from breaking the query. The decimal port is appended as plain digits, for
                // example 8081.
                string url = host + "/addSite?name=" + Uri.EscapeDataString(this.comboSiteName.Text.Trim())
                    + "&gatewayPort=" + this.numericPort.Value + "&path=" + Uri.EscapeDataString(this.textPath.Text.Trim());
                using (var wc = new WebClient() { Encoding = Encoding.UTF8 })
                {
                    // The reply is decoded as UTF-8 and its message is shown whatever the outcome.
                    // Only a resultCode above zero counts as success.
                    var data = JsonConvert.DeserializeObject<ResultData<SiteBean>>(wc.DownloadString(url));
                    MessageBox.Show(data.resultMessage);
                    if (data.resultCode > 0)
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
            catch (Exception ea)
            {
                // Network, JSON and null-reply errors all land here, and the dialog stays open so
                // the user can retry.
                TraceManager.Debug(ea.Message, null);
                MessageBox.Show("附加站点失败：" + ea.Message);
            }
        }
    }
}
