/*
 * Dialog that shows whether the microservice controller answers on its address and lets the user
 * start or stop it. The constructor and both button handlers end in reloadState, which probes the
 * port and uses the result to set the label, the icon and which button is enabled. Starting
 * launches the controller as a hidden child process and keeps its handle in a static field. That
 * field outlives this form, so a later dialog can still stop the process.
 */
using MyFaultServices;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 微服务控制器的运行状态，以及启动、停止控制器。
    /// </summary>
    public partial class MsAgentHostForm : Form
    {
        /// <summary>
        /// 控制器程序：程序目录或 PATH 中的 msagent，参数为控制器地址中的端口。
        /// </summary>
        const string AgentCommand = "msagent";
        /// <summary>
        /// 由本程序启动的控制器进程，停止时只结束它。
        /// </summary>
        static Process agentProcess;

        public MsAgentHostForm()
        {
            InitializeComponent();
            reloadState();
        }

        void reloadState()
        {
            bool run = MyUtil.IsMSAgentRun;
            this.labelHost.Text = MyUtil.MSAgentHost;
            this.labelState.Text = run ? "控制器运行中" : "控制器未运行";
            this.labelState.ForeColor = run ? Color.Green : Color.Red;
            this.imgState.Image = run ? Properties.Resources.normal : Properties.Resources.error;
            this.iStart.Enabled = !run;
            this.iStop.Enabled = run;
        }

        private void iStart_Click(object sender, EventArgs e)
        {
            try
            {
                string port = new Uri(MyUtil.MSAgentHost).Port.ToString();
                agentProcess = Process.Start(new ProcessStartInfo(AgentCommand, port) { UseShellExecute = false, CreateNoWindow = true });
                TraceManager.Info("正在启动微服务控制器，端口 " + port, "微服务");
                // 等控制器开始监听，最多 10 秒
                for (int i = 0; i < 50 && !agentProcess.HasExited && !MyUtil.IsMSAgentRun; i++) Thread.Sleep(200);
                // This uses a fresh probe rather than the process state, because the loop may also
                // end when the process exits.
                if (!MyUtil.IsMSAgentRun) MessageBox.Show("微服务控制器未能启动");
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
                MessageBox.Show("启动微服务控制器失败：" + ea.Message);
            }
            reloadState();
        }

        private void iStop_Click(object sender, EventArgs e)
        {
            try
            {
                // A controller started elsewhere, or one that has already exited, is never killed
                // from here.
                if (agentProcess == null || agentProcess.HasExited)
                {
                    MessageBox.Show("该控制器不是由本程序启动的，请在控制器所在处停止");
                    return;
                }
                agentProcess.Kill();
                // Waits at most five seconds, then clears the handle either way.
                agentProcess.WaitForExit(5000);
                agentProcess = null;
                TraceManager.Info("微服务控制器已停止", "微服务");
            }
            catch (Exception ea)
            {
                TraceManager.Debug(ea.Message, null);
                MessageBox.Show("停止微服务控制器失败：" + ea.Message);
            }
            reloadState();
        }
    }
}
