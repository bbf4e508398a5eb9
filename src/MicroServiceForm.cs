/*
 * A Windows Forms manager for the sites and services of a local service controller, reached over
 * HTTP at the host given to the constructor. Sites load into the tree through reloadMasters.
 * Selecting a site runs reloadSlaves, which fills the list with that site's services from the
 * controller, plus the applications of the same-named IIS site. The HTTP calls for these refreshes
 * run on background tasks, and their results come back through Invoke under a lock on the form.
 * The toolbar and context-menu commands send their requests on the UI thread and then call
 * afterCommand. afterCommand shortens timerSlave's polling for a set number of seconds after each
 * accepted command, so status changes show up sooner.
 */
using MyFaultServices;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    public partial class MicroServiceForm : Form
    {
        /// <summary>
        /// Each request in this form gets a WebClient of its own, since one WebClient takes no
        /// second request while the background refresh tasks or the command handlers run one.
        /// </summary>
        WebClient wc { get { return new WebClient() { Encoding = Encoding.UTF8 }; } }
        string host;
        /// <summary>
        /// Polling deadline: until this time passes, timerSlave ticks every 5 seconds, and after it
        /// every 30 seconds. It starts at construction time, so the first tick already switches to
        /// the slow rate unless a command has moved the deadline.
        /// </summary>
        DateTime slowdownTime = DateTime.Now;
        public MicroServiceForm():this("http://localhost:10086")
        {
        }
        public MicroServiceForm(string host)
        {
            InitializeComponent();

            VistaUI.SetDoubleBuffered(this.treeViewSites);
            VistaUI.SetVistaTheme(this.treeViewSites);

            VistaUI.SetDoubleBuffered(this.listViewPlan);
            VistaUI.SetVistaTheme(this.listViewPlan);
            this.host = host;
            // Stores the host in MyUtil.MSAgentHost before the form loads, so the IsMSAgentRun
            // checks made through MyUtil in this form happen after this assignment.
            MyUtil.MSAgentHost = host;
        }
        /// <summary>
        /// Loads the site list without blocking the UI. A failed download or a failed parse leaves
        /// data null, and reloadMasterControl then clears the tree and the list.
        /// </summary>
        void reloadMasters()
        {
            Task.Factory.StartNew(() =>
            {
                //先执行耗时计算
                ResultData<SiteBean> data = null;
                try
                {
                    string url = host + "/getExistSite";
                    string json = wc.DownloadString(url);
                    data = JsonConvert.DeserializeObject<ResultData<SiteBean>>(json);
                }
                catch (Exception ea)
                {
                    TraceManager.Debug(ea.Message, null);
                }
                finally
                {
                    // Runs in finally so the controls are rebuilt even after an error, and Invoke
                    // moves that work onto the UI thread that owns the controls.
                    this.Invoke(new Action(() =>
                    {
                        lock (this)
                        {
                            reloadMasterControl(data);
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// Rebuilds the tree from a site list on the UI thread. A null or empty result empties both
        /// views, because a stale service list would otherwise stay visible for a site that no
        /// longer shows.
        /// </summary>
        void reloadMasterControl(ResultData<SiteBean> data)
        {
            try
            {
                // Skips the update while the form is hidden, so results that arrive for a form
                // that is not shown are not applied.
                if (!this.Visible) return;
                if (data == null || data.dataList == null || data.dataList.Count == 0)
                {
                    this.listViewPlan.Items.Clear();
                    this.treeViewSites.Nodes.Clear();
                    return;
                }
                treeViewSites.BeginUpdate();
                treeViewSites.Nodes.Clear();
                foreach (var node in data.dataList)
                {
                    // Node text joins name and gateway port, e.g. name "demo" with port 8080 gives
                    // "demo[:8080]". The SiteBean in Tag is what siteBean later reads.
                    TreeNode tn = treeViewSites.Nodes.Add($"{node.name}[:{node.gatewayPort}]");
                    tn.SelectedImageKey = tn.ImageKey = node.getImageKey();
                    tn.Tag = node;
                }
                treeViewSites.EndUpdate();
                // Selecting the first node raises AfterSelect, so every master reload also starts
                // a service reload for that site.
                if (treeViewSites.Nodes.Count > 0) this.treeViewSites.SelectedNode = this.treeViewSites.Nodes[0];
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }
        /// <summary>
        /// The site behind the selected tree node, or null when nothing is selected or the node's
        /// Tag holds no SiteBean.
        /// </summary>
        SiteBean siteBean
        {
            get
            {
                TreeNode node = treeViewSites.SelectedNode;
                if (node == null) return null;
                return node.Tag as SiteBean;
            }
        }
        private void treeViewSites_AfterSelect(object sender, TreeViewEventArgs e)
        {
            reloadSlaves();
        }
        void reloadSlaves()
        {
            try
            {
                // The selected site is captured here. The background task and refreshSlaveControl
                // then use the site that was selected when the load started; a reply that arrives
                // after the selection changed is dropped.
                SiteBean siteBean = this.siteBean;
                if (siteBean == null) return;
                // The path label doubles as a link, and linkLabelPath_LinkClicked opens whatever
                // text it holds.
                linkLabelPath.Text = siteBean.path;
                Task.Factory.StartNew(() =>
                {
                    //先执行耗时计算
                    ResultData<ServiceBean> data = null;
                    try
                    {
                        string url = host + "/serverStatus?name=" + siteBean.name;
                        string json = wc.DownloadString(url);
                        data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                    }
                    catch (Exception ea)
                    {
                        TraceManager.Debug(ea.Message, null);
                    }
                    finally
                    {
                        this.Invoke(new Action(() =>
                        {
                            lock (this)
                            {
                                refreshSlaveControl(siteBean, data);
                            }
                        }));
                    }
                });
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        /// <summary>
        /// Fills the service list for one site and sets that site's tree icon from how many of its
        /// services run.
        /// </summary>
        private void refreshSlaveControl(SiteBean siteBean, ResultData<ServiceBean> data)
        {
            // This is a reference comparison. After reloadMasterControl rebuilds the nodes, each
            // holds a newly parsed SiteBean, so a reply for the old object is dropped even when
            // the site name is the same.
            if (siteBean != this.siteBean) return;
            //对于data==null这种情况无法区分到底是网络状态问题还是没有物理节点问题。因此全部的OnceAll操作前都必须加上运行状态的判断。
            if (data == null || data.dataList == null || data.dataList.Count == 0)
            {
                this.listViewPlan.Items.Clear();
            }
            else
            {
                listViewPlan.BeginUpdate();
                listViewPlan.Items.Clear();
                // Only a non-empty list reaches this point, so allStop and allStart cannot both be
                // true. For example, 3 services with 2 in state "运行中" leave both false and give
                // the "warn" icon.
                bool allStop = !data.dataList.Exists(b => b.state == "运行中");
                bool allStart = !data.dataList.Exists(b => b.state != "运行中");
                string key;
                if (allStart)
                {
                     // The keys "normal", "error" and "warn" match names set on imageListSiteTree.
                     // The icon is set only in this branch, so an empty reply leaves the node's
                     // previous icon in place.
                     treeViewSites.SelectedNode.ImageKey = treeViewSites.SelectedNode.SelectedImageKey = key = "normal";
                }else if (allStop)
                {
                    treeViewSites.SelectedNode.ImageKey = treeViewSites.SelectedNode.SelectedImageKey = key = "error";
                }
                else
                {
                    treeViewSites.SelectedNode.ImageKey = treeViewSites.SelectedNode.SelectedImageKey = key = "warn";
                }
               foreach (var info in data.dataList)
                {
                    ListViewItem lvi = listViewPlan.Items.Add(info.name);
                    lvi.SubItems.Add(info.port.ToString());
                    lvi.SubItems.Add(info.pid.ToString());
                    lvi.SubItems.Add(info.startTime);
                    lvi.SubItems.Add(info.state);
                    lvi.SubItems.Add(info.cpu);
                    lvi.SubItems.Add(info.memory);
                    lvi.Tag = info;
                    // The service listening on the site's gateway port goes into the gateway
                    // group, and every other service goes into the service group.
                    if (info.port == siteBean.gatewayPort)
                        lvi.Group = listViewPlan.Groups["gatewayGroup"];
                    else
                        lvi.Group = listViewPlan.Groups["serviceGroup"];
                }
                var siteName = siteBean.name;
                // Looks up the IIS site whose name equals the controller's site name. The
                // ServerManager is disposed when the using block ends.
                using (var serverManager = new Microsoft.Web.Administration.ServerManager())
                {
                    var site = serverManager.Sites.FirstOrDefault(s => s.Name == siteName);
                    if (site != null)
                    {
                        foreach (var app in site.Applications)
                        {
                            // IIS rows get no Tag, so selectedService returns null for them, and
                            // the once* loops skip them when they look for a ServiceBean.
                            ListViewItem lvi = listViewPlan.Items.Add(app.Path); 
                            // The port column shows the binding information of the site's first
                            // binding, and the PID, time, state, CPU and memory columns are filled
                            // with "-".
                            lvi.SubItems.Add(site.Bindings[0].BindingInformation);
                            lvi.SubItems.Add("-");
                            lvi.SubItems.Add("-");
                            lvi.SubItems.Add("-");
                            lvi.SubItems.Add("-");
                            lvi.SubItems.Add("-");
                            lvi.Group = listViewPlan.Groups["iisGroup"];
                            lvi.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
                        }
                    }
                }
                listViewPlan.EndUpdate();
            }
        }

        /// <summary>
        /// Opens the add-site dialog only while the controller runs. The view is reloaded after the
        /// dialog closes, whatever the dialog's result.
        /// </summary>
        private void btnAddSite_Click(object sender, EventArgs e)
        {
            try
            {
                if (!MyUtil.IsMSAgentRun)
                {
                    MessageBox.Show("抱歉，请先启动微服务控制器再尝试此操作");
                    return;
                }
                AddSiteForm form = new AddSiteForm(this.host);
                form.ShowDialog();
                reload();
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }


        /// <summary>
        /// Stops every service of the selected site. The request runs on the UI thread, and
        /// afterCommand keeps fast polling for 60 seconds if the controller accepts it.
        /// </summary>
        private void iStop_Click(object sender, EventArgs e)
        {
            try
            {
                if (!isSure) return;
                TreeNode node = this.treeViewSites.SelectedNode;
                SiteBean siteBean = node.Tag as SiteBean;
                string url = host + "/stopServer?name=" + siteBean.name;
                string json = wc.DownloadString(url);
                ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                afterCommand(data, 60);
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        private void linkLabelPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(this.linkLabelPath.Text);
            }
            catch (Exception ez)
            {
                TraceManager.Debug(ez.Message, null);
            }
        }

        /// <summary>
        /// Destroys the selected site on the controller. When resultCode is positive,
        /// MyUtil.RebindIIS gets the site's name and gateway port. The server's message is shown
        /// either way, and then the view reloads.
        /// </summary>
        private void toolStripButtonDestroy_Click(object sender, EventArgs e)
        {
            try
            {
                if (!isSure) return;
                TreeNode node = this.treeViewSites.SelectedNode;
                SiteBean siteBean = node.Tag as SiteBean;
                string url = host + "/destroyServer?name=" + siteBean.name;
                string json = wc.DownloadString(url);
                ResultData<SiteBean> data = JsonConvert.DeserializeObject<ResultData<SiteBean>>(json);
                if (data.resultCode > 0)
                {
                    MyUtil.RebindIIS(siteBean.name, siteBean.gatewayPort);
                }
                MessageBox.Show(data.resultMessage);
                reload();
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        /// <summary>
        /// Restarts the whole site and allows the longest fast-polling window of the commands, 150
        /// seconds.
        /// </summary>
        private void iRestart_Click(object sender, EventArgs e)
        {
            try
            {
                if (!isSure) return;
                TreeNode node = this.treeViewSites.SelectedNode;
                SiteBean siteBean = node.Tag as SiteBean;
                string url = host + "/restartServer?name=" + siteBean.name;
                string json = wc.DownloadString(url);
                ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                afterCommand(data, 150);
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        /// <summary>
        /// Reading this property shows dialogs. It is false when the controller is not running
        /// (after an error box) or when the user cancels the confirmation, so each read asks the
        /// user again.
        /// </summary>
        bool isSure
        {
            get
            {
                if (!MyUtil.IsMSAgentRun)
                {
                    MessageBox.Show("微服务控制器没有运行，无法继续操作");
                    return false;
                }
                var result = MessageBox.Show("是否确认继续操作？", "警告", MessageBoxButtons.OKCancel);
                return (result == DialogResult.OK);
            }
        }
        /// <summary>
        /// Starts every service of the selected site, with a 120-second fast-polling window when
        /// the command is accepted.
        /// </summary>
        private void iStart_Click(object sender, EventArgs e)
        {
            try
            {
                if (!isSure) return;
                TreeNode node = this.treeViewSites.SelectedNode;
                SiteBean siteBean = node.Tag as SiteBean;
                string url = host + "/startServer?name=" + siteBean.name;
                string json = wc.DownloadString(url);
                ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                afterCommand(data, 120);
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        /// <summary>
        /// Sends one stop request per selected row that carries a ServiceBean. Each reply goes
        /// through afterCommand, so selecting three services shows three message boxes.
        /// </summary>
        void onceStop()
        {
            try
            {
                if (this.listViewPlan.SelectedItems.Count <= 0) return;
                foreach (ListViewItem item in listViewPlan.SelectedItems)
                {
                    ServiceBean service = item.Tag as ServiceBean;
                    if (service == null) continue;
                    string url = host + "/stopSingleService?guid=" + service.guid;
                    string json = wc.DownloadString(url);
                    ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                    afterCommand(data, 60);
                }
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        void onceReboot()
        {
            try
            {
                if (this.listViewPlan.SelectedItems.Count <= 0) return;
                foreach (ListViewItem item in listViewPlan.SelectedItems)
                {
                    ServiceBean service = item.Tag as ServiceBean;
                    if (service == null) continue;
                    string url = host + "/restartSingleService?guid=" + service.guid;
                    string json = wc.DownloadString(url);
                    ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                    afterCommand(data, 120);
                }
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }
        /// <summary>
        /// Disables each selected service by guid. A disabled row later gets the enable-only menu
        /// in listViewPlan_MouseClick.
        /// </summary>
        void onceDisable()
        {
            try
            {
                if (this.listViewPlan.SelectedItems.Count <= 0) return;
                foreach (ListViewItem item in listViewPlan.SelectedItems)
                {
                    ServiceBean service = item.Tag as ServiceBean;
                    if (service == null) continue;
                    string url = host + "/disableSingleService?guid=" + service.guid;
                    string json = wc.DownloadString(url);
                    ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                    afterCommand(data, 60);
                }
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }
        void onceEnable()
        {
            try
            {
                if (this.listViewPlan.SelectedItems.Count <= 0) return;
                foreach (ListViewItem item in listViewPlan.SelectedItems)
                {
                    ServiceBean service = item.Tag as ServiceBean;
                    if (service == null) continue;
                    string url = host + "/enableSingleService?guid=" + service.guid;
                    string json = wc.DownloadString(url);
                    ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                    afterCommand(data, 60);
                }
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }

        private void iRefresh_Click(object sender, EventArgs e)
        {
            reloadSlaves();
        }

        private void MicroServiceForm_Load(object sender, EventArgs e)
        {
            reload();
        }

        /// <summary>
        /// Refreshes the controller status indicator first, then starts the background site reload.
        /// </summary>
        void reload()
        {
            reloadAgentStatus();
            reloadMasters();
        }
        /// <summary>
        /// Updates the status link and icon from MyUtil.IsMSAgentRun and returns the same flag,
        /// which timerSlave_Tick uses to decide whether to clear the views.
        /// </summary>
        bool reloadAgentStatus()
        {
            bool state = false;
            if (MyUtil.IsMSAgentRun)
            {
                this.linkAgentHost.Text = "控制器运行中";
                this.linkAgentHost.LinkColor = Color.Green;
                this.imgState.Image = Properties.Resources.normal;
                state = true;
            }
            else
            {
                this.linkAgentHost.Text = "控制器未运行";
                this.linkAgentHost.LinkColor = Color.Red;
                this.imgState.Image = Properties.Resources.error;
                state = false;
            }
            return state;
        }

        /// <summary>
        /// On a right click, picks the menu from the first selected service's state. A service in
        /// state "已禁用" gets cmsEnableOne, whose only entry is enable, and any other service gets
        /// lvMenu. IIS rows and empty clicks show no menu.
        /// </summary>
        private void listViewPlan_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var item = selectedService;
                if (item == null) return;
                if (item.state != "已禁用")
                    lvMenu.Show(this.listViewPlan, e.Location);
                else
                    cmsEnableOne.Show(this.listViewPlan, e.Location);
            }
        }

        /// <summary>
        /// The ServiceBean of the first selected row. It is null when nothing is selected or when
        /// that row is an IIS application.
        /// </summary>
        ServiceBean selectedService
        {
            get
            {
                if (listViewPlan.SelectedItems.Count <= 0) return null;
                return listViewPlan.SelectedItems[0].Tag as ServiceBean;
            }
        }
        private void listViewPlan_DoubleClick(object sender, EventArgs e)
        {
            showOneDetail();
        }

        void showOneDetail()
        {
            ServiceBean item = selectedService;
            if (item == null) return;
            ServiceDetailForm form = new ServiceDetailForm(item);
            form.ShowDialog();
        }

        private void menuDetail_Click(object sender, EventArgs e)
        {
            showOneDetail();
        }

        private void menuReboot_Click(object sender, EventArgs e)
        {
            if (!isSure) return;
            onceReboot();
        }
        private void menuStop_Click(object sender, EventArgs e)
        {
            if (!isSure) return;
            onceStop();
        }
        private void menuStart_Click(object sender, EventArgs e)
        {
            if (!isSure) return;
            onceStart();
        }
        /// <summary>
        /// Starts each selected service by guid, with a 90-second fast-polling window for every
        /// accepted request.
        /// </summary>
        void onceStart()
        {
            try
            {
                if (this.listViewPlan.SelectedItems.Count <= 0) return;
                foreach (ListViewItem item in listViewPlan.SelectedItems)
                {
                    ServiceBean service = item.Tag as ServiceBean;
                    if (service == null) continue;
                    string url = host + "/startSingleService?guid=" + service.guid;
                    string json = wc.DownloadString(url);
                    ResultData<ServiceBean> data = JsonConvert.DeserializeObject<ResultData<ServiceBean>>(json);
                    afterCommand(data, 90);
                }
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
            }
        }
        /// <summary>
        /// For a positive resultCode, moves slowdownTime sec seconds ahead and restarts timerSlave
        /// at 5 seconds. For example, sec = 150 gives about 30 quick ticks before the tick handler
        /// falls back to 30 seconds. Otherwise it only shows the server's message.
        /// </summary>
        void afterCommand(ResultData<ServiceBean> data, int sec = 60)
        {
            if (data.resultCode > 0)
            {
                this.slowdownTime = DateTime.Now.AddSeconds(sec);
                // Disabling and re-enabling the timer restarts its countdown, so the next tick
                // comes 5 seconds after the command and not at the end of a running 30-second
                // wait.
                timerSlave.Enabled = false;
                timerSlave.Interval = 5000;
                timerSlave.Enabled = true;
                MessageBox.Show("指令已发出，等待执行完成");
            }
            else
            {
                MessageBox.Show(data.resultMessage);
            }
        }

        private void menuLog_Click(object sender, EventArgs e)
        {
            ServiceBean service = this.selectedService;
            if (service == null) return;
            if (!File.Exists(service.path))
            {
                MessageBox.Show("jar文件不存在");
                return;
            }
            // Expects the log next to the jar in a logs folder, named after the service. A jar at
            // D:\svc\a.jar for service "a" gives D:\svc\logs\a.log.
            string logPath = Directory.GetParent(service.path) + $"\\logs\\{service.name}.log";
            if (!File.Exists(logPath))
            {
                MessageBox.Show("日志文件不存在");
                return;
            }
            Process.Start("notepad.exe", logPath);
        }

        /// <summary>
        /// Shows the controller host dialog and reloads only when the running state differs before
        /// and after it, so closing the dialog without a change costs no request.
        /// </summary>
        private void linkAgentHost_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bool preState = MyUtil.IsMSAgentRun;
            MsAgentHostForm form = new MsAgentHostForm();
            form.ShowDialog();
            if (MyUtil.IsMSAgentRun != preState)
                reload();
        }

        void clearAll()
        {
            treeViewSites.Nodes.Clear();
            listViewPlan.Items.Clear();
            linkLabelPath.Text = "";
        }
        /// <summary>
        /// Periodic refresh. It first picks the polling rate from slowdownTime and then checks the
        /// controller. A stopped controller empties every view. An empty tree, e.g. after a failed
        /// or cleared load, reloads the sites, and otherwise only the selected site's services
        /// refresh.
        /// </summary>
        private void timerSlave_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now > slowdownTime) timerSlave.Interval = 30000;
            bool agentRunning = reloadAgentStatus();
            if (!agentRunning)
            {
                clearAll();
                return;
            }
            if (treeViewSites.Nodes.Count == 0) reloadMasters();
            else if (siteBean != null)
                reloadSlaves();
        }

        private void MicroServiceForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the timer once the form closes, so no more ticks start refreshes for the
            // closed form.
            this.timerSlave.Enabled = false;
        }

        private void menuBrowser_Click(object sender, EventArgs e)
        {
            var item = selectedService;
            if (item == null) return;
            // Opens the service's port on the local machine through the shell's default handler
            // for http addresses.
            Process.Start("http://localhost:" + item.port);
        }

        private void menuDisable_Click(object sender, EventArgs e)
        {
            if (!isSure) return;
            onceDisable();
        }

        private void menuEnable_Click(object sender, EventArgs e)
        {
            if (!isSure) return;
            onceEnable();
        }
    }
}
