/*
 * Provides a desktop window that shows whether the agent host is reachable, lets the user start,
 * stop or restart it, and shows trace lines the host pushes back. A one-shot
 * System.Threading.Timer re-arms itself after each probe of AgentHostClient.TestAlive. A
 * successful probe switches the window to the running state and subscribes a WatcherClient whose
 * callbacks land on this form. A failed probe switches it back and drops the client. Trace
 * callbacks are queued in _traceTexts under a lock and drained on the UI thread. Stop and restart
 * launch this same executable with /stop or /restart away from the UI thread. _isServerRunning is
 * the flag that the buttons and the poller all consult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TaldaLor.CityInterfaceAgent.Client;

namespace TaldaLor.CityInterfaceAgent
{
    public partial class FormWatcher : Form, Client.IWatcherCallback
    {
        private List<string> _log = new List<string>();
        private int _maxLogLength = 1024 * 1024;
        /// <summary>
        /// Null means no live connection is known. The poller builds a fresh client when this is
        /// null, and any failed probe aborts it and nulls it again. iStart_Click also assigns it,
        /// which sends the poller's next tick into the probe-only branch.
        /// </summary>
        private AgentHostClient _agentHostClient = null;
        /// <summary>
        /// Callback subscription to the host. It is set by watcher_Register and nulled on a failed
        /// subscribe, on stop and on unregister, so the Welcome calls sit inside try/catch.
        /// </summary>
        private WatcherClient _watcherClient = null;
        /// <summary>
        /// Set only in onServerStarted and cleared only in onServerStoped. It guards the start,
        /// stop and restart handlers and decides whether the poller runs the start-up steps.
        /// </summary>
        private bool _isServerRunning = false;
        /// <summary>
        /// Holds the current one-shot timer. Each firing creates the next one instead of using a
        /// periodic timer, so probes never overlap even when TestAlive is slow.
        /// </summary>
        private System.Threading.Timer _timerCheckState;

        class TraceText
        {
            public Color Color;
            public string Text;
        }
        /// <summary>
        /// Queue shared between renderTraceText(Color, string), which any thread may call, and the
        /// UI-thread drain; it is always locked on itself.
        /// </summary>
        private List<TraceText> _traceTexts = new List<TraceText>();

        public FormWatcher(bool startImmediately)
        {
            InitializeComponent();
            // 微服务按钮按设置显示
            iCloud.Visible = iCloud.Enabled = FilePreviewConfig.EnableMicroService;
            // Invoke and BeginInvoke need a window handle, and the form is not shown until
            // Application.Run. Without this call, the Invoke below and renderTraceText's
            // BeginInvoke would throw.
            this.CreateHandle();

            if (startImmediately)
            {
                // Start blocks in a retry loop, so it is run synchronously here on the
                // constructor's thread, before Application.Run shows the window, and before
                // polling begins, so the two do not start the host together.
                this.Invoke(new Action(() =>
                {
                    iStart_Click(this, EventArgs.Empty);
                }));
            }
            // Starts polling; the first probe fires at once on a thread-pool thread.
            checkServerState();
        }

        private void timerStatus_Tick(object sender, EventArgs e)
        {
            checkServerState();
        }

        /// <summary>
        /// Due time 0 with period Timeout.Infinite fires once; onCheckServerState schedules every
        /// later probe itself.
        /// </summary>
        private void checkServerState()
        {
            _timerCheckState = new System.Threading.Timer(onCheckServerState, null, 0, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread. With no client, it connects, probes and, if the window
        /// still shows stopped, runs the start-up steps. With a client, it only probes. Any
        /// exception switches the window to stopped and discards the client, so the next tick
        /// reconnects and re-registers.
        /// </summary>
        private void onCheckServerState(object state)
        {
            // This timer has already fired; the next one is created at the end of this method. The
            // first one can fire before checkServerState has stored it.
            _timerCheckState?.Dispose();

            try
            {
                if (_agentHostClient == null)
                {
                    _agentHostClient = new AgentHostClient();
                    if (_agentHostClient == null) return;
                    _agentHostClient.TestAlive();
                    // This branch is taken when the host came up without iStart_Click, for example
                    // after a restart launched with /restart: the UI switches to running and the
                    // form subscribes again. It is skipped when the window already shows running.
                    if (!_isServerRunning)
                    {
                        onServerStarted();
                        watcher_Register();
                        // Welcome and StartFunction are remote calls, so they are sent off the
                        // polling thread. Errors are discarded; StartFunction is sent even when
                        // Welcome fails or _watcherClient is null because Subscribe failed.
                        Task.Factory.StartNew(() =>
                         {
                             try
                             {
                                 try { _watcherClient.Welcome(Process.GetCurrentProcess().Id); }
                                 catch { }
                                 _agentHostClient.StartFunction();
                             }
                             catch
                             {
                             }
                         });
                    }
                }
                else
                {
                    _agentHostClient.TestAlive();
                }
            }
            catch
            {
                // The stopped transition happens once per outage; repeated failures while stopped
                // only reset the client.
                if (_isServerRunning)
                {
                    onServerStoped();
                }
                // Abort throws when the channel never opened (Mono then tries to connect again).
                try { if (_agentHostClient != null) _agentHostClient.Abort(); }
                catch { }
                // Nulling here sends the next tick into the first branch, which builds a new
                // client.
                _agentHostClient = null;
            }

            // Waits 1000 ms after this probe finished, not after it started. A probe that takes 3
            // s therefore gives roughly 4 s between probe starts.
            _timerCheckState = new System.Threading.Timer(onCheckServerState, null, 1000, Timeout.Infinite);
        }

        /// <summary>
        /// Sets the flag, then updates the controls. From the timer thread, Invoke blocks until the
        /// UI thread has applied the change.
        /// </summary>
        private void onServerStarted()
        {
            _isServerRunning = true;
            Action action = () =>
            {
                this.Text = "MapGIS IIS Agent 服务监视器 - 正在运行";
                iStart.Enabled = false;
                iStop.Enabled = true;
                iRestart.Enabled = true;

                textBoxTrace.BackColor = Color.FromArgb(0, 0, 64);
                textBoxTrace.ForeColor = Color.Cyan;
            };
            if (this.InvokeRequired) this.Invoke(action); else action();
        }

        /// <summary>
        /// Clearing _watcherClient lets the next start subscribe again, since watcher_Register only
        /// creates a client when it is null. The two empty gray lines separate sessions in the
        /// trace box.
        /// </summary>
        private void onServerStoped()
        {
            if (!_isServerRunning) return;

            _isServerRunning = false;
            _watcherClient = null;

            Action action = () =>
            {
                this.Text = "MapGIS IIS Agent 服务监视器 - 未运行";
                iStart.Enabled = true;
                iStop.Enabled = false;
                iRestart.Enabled = false;

                textBoxTrace.BackColor = Color.DimGray;
                renderTraceText(Color.Gray, "");
                renderTraceText(Color.Gray, "");
            };
            if (this.InvokeRequired) this.Invoke(action); else action();
        }

        /// <summary>
        /// The InstanceContext wraps this form, so the host calls back into the IWatcherCallback
        /// members below. The process id identifies the subscriber. It does nothing if a client
        /// already exists, which prevents a second subscription. On failure the field stays null.
        /// </summary>
        private void watcher_Register()
        {
            try
            {
                if (_watcherClient == null)
                {
                    _watcherClient = new WatcherClient(new System.ServiceModel.InstanceContext(this));
                    _watcherClient.Subscribe(Process.GetCurrentProcess().Id);
                }
            }
            catch
            {
                _watcherClient = null;
            }
        }

        /// <summary>
        /// Errors are discarded; the field is nulled whether or not the host answered.
        /// </summary>
        private void watcher_Unregister()
        {
            try
            {
                if (_watcherClient != null)
                {
                    _watcherClient.Unsubscribe(Process.GetCurrentProcess().Id);
                }
            }
            catch
            {
            }
            _watcherClient = null;
        }

        /// <summary>
        /// Producer side: it queues the line and posts the drain with BeginInvoke, so the caller
        /// does not wait for the UI. Several posts may run after one drain has already emptied the
        /// queue; those later drains simply return.
        /// </summary>
        private void renderTraceText(Color color, string text)
        {
            lock (_traceTexts)
            {
                _traceTexts.Add(new TraceText { Color = color, Text = text });
            }

            this.BeginInvoke(new Action(renderTraceText));
        }

        /// <summary>
        /// Takes the whole queue under the lock and renders outside it, so producers are not
        /// blocked while the RichTextBox updates.
        /// </summary>
        private void renderTraceText()
        {
            TraceText[] traceTexts = null;
            lock (_traceTexts)
            {
                if(_traceTexts.Count<1) return;

                traceTexts = _traceTexts.ToArray();
                _traceTexts.Clear();
            }

            textBoxTrace.SuspendLayout();
            foreach (TraceText traceText in traceTexts)
            {
                // A character count; the box is emptied once it passes _maxLogLength
                // (1,048,576 characters).
                int textLength = textBoxTrace.TextLength;
                if (textLength > _maxLogLength) textBoxTrace.Clear();

                // The caret is placed at the end before SelectionColor is set, so only the
                // appended text gets the color. Reversing the order would recolor whatever was
                // selected.
                textBoxTrace.SelectionStart = textBoxTrace.TextLength;
                textBoxTrace.SelectionColor = traceText.Color;
                textBoxTrace.SelectedText = traceText.Text + "\r\n";
            }
            textBoxTrace.ResumeLayout();
            // Keeps the newest line in view.
            textBoxTrace.ScrollToCaret();
        }

        /// <summary>
        /// Installs the service if it is absent, starts it, then retries TestAlive on the calling
        /// thread for about 5 s. On success it runs the same start-up steps as the poller. Because
        /// _agentHostClient is now set, the poller's next tick only probes.
        /// </summary>
        private void iStart_Click(object sender, EventArgs e)
        {
            if (_isServerRunning) return;

            if (!ServiceToolEx.IsServiceExist(Properties.Resources.ServiceName))
                ServiceToolEx.InstallService(System.Reflection.Assembly.GetExecutingAssembly().Location,
                    Properties.Resources.ServiceName,
                    Properties.Resources.ServiceDisplayName,
                    Properties.Resources.ServiceDepend,
                    Properties.Resources.ServiceDescription);

            var service = ServiceToolEx.StartService(Properties.Resources.ServiceName);
            // A null result leaves the window in the stopped state with a message.
            if (service == null)
            {
                renderTraceText(Color.Fuchsia, "MapGIS IIS Agent 服务异常，请重启计算机。");
                return;
            }

            var watch = Stopwatch.StartNew();
            for (; ; )
            {
                try
                {
                    _agentHostClient = new AgentHostClient();
                    _agentHostClient.TestAlive();
                }
                catch (Exception ex)
                {
                    // For example, if the host still refuses after 5001 ms, the last exception's
                    // message and stack are shown and the method returns. The window stays
                    // stopped, and the poller can still notice the host later.
                    if (watch.ElapsedMilliseconds > 5000)
                    {
                        renderTraceText(Color.Red, ex.Message + ex.StackTrace);
                        return;
                    }

                    Thread.Sleep(1);
                    continue;
                }
                onServerStarted();
                watcher_Register();
                Task.Factory.StartNew(() =>
                 {
                     try
                     {
                         try { _watcherClient.Welcome(Process.GetCurrentProcess().Id); }
                         catch { }
                         _agentHostClient.StartFunction();
                     }
                     catch
                     {
                     }
                 });
                return;
            }
        }

        /// <summary>
        /// Launches this executable with /stop, which Program maps to Stop(). Both the launch and
        /// the wait for that process run on a thread-pool thread, so the UI stays responsive.
        /// </summary>
        private void iStop_Click(object sender, EventArgs e)
        {
            if (!_isServerRunning) return;
            if (MessageBox.Show(this, Properties.Resources.ConfirmStopService, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;


            Action stopCaller = new Action(() =>
            {
                Process process = Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location, "/stop");
                process.WaitForExit();
            });

            AsyncCallback complete = new AsyncCallback(ar =>
            {
                // EndInvoke rethrows any exception from stopCaller, so onServerStoped runs only
                // after the stop process was started and has exited.
                stopCaller.EndInvoke(ar);
                onServerStoped();
            });
            stopCaller.BeginInvoke(complete, null);
        }

        /// <summary>
        /// Launches /restart without waiting and without changing the UI. The poller sees the host
        /// go down and come back. A launch failure is shown on the UI thread through Invoke.
        /// </summary>
        private void iRestart_Click(object sender, EventArgs e)
        {
            if (!_isServerRunning) return;
            if (MessageBox.Show(this, Properties.Resources.ConfirmRestartService, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            Action asyncCaller = new Action(() =>
            {
                try
                {
                    Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location, "/restart");
                }
                catch (Exception ex)
                {
                    this.Invoke(new Action(() =>
                    {
                        MessageBox.Show(ex.Message);
                    }));
                }
            });
            asyncCaller.BeginInvoke(null, null);
        }

        private void iFilePreviewConfig_Click(object sender, EventArgs e)
        {
            using (FormFilePreviewConfig form = new FormFilePreviewConfig())
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Takes the restart path, which still asks the user to confirm.
                    if (_isServerRunning) iRestart_Click(this, EventArgs.Empty);
                }
            }
        }

        private void iFilePreviewLog_Click(object sender, EventArgs e)
        {
            using (FormFilePreviewLog form = new FormFilePreviewLog())
                form.ShowDialog(this);
        }

        private void iTimerRequestConfig_Click(object sender, EventArgs e)
        {
            using (FormTimerRequestConfig form = new FormTimerRequestConfig())
                form.ShowDialog(this);
        }

        private void iTimerRequestLog_Click(object sender, EventArgs e)
        {
            using (FormTimerRequestLog form = new FormTimerRequestLog())
                form.ShowDialog(this);
        }

        /// <summary>
        /// Only user-initiated closes are handled. Any other reason returns at once, which also
        /// skips the unregister at the end.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing) return;

            if (_isServerRunning)
            {
                FormConfirmExit form = new FormConfirmExit();
                switch (form.ShowDialog(this))
                {
                    // Abort stops the service and then exits, Cancel keeps the window open, and OK
                    // closes it while the service keeps running.
                    case DialogResult.Abort:
                        {
                            Action stopCaller = new Action(() =>
                            {
                                Process process = Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location, "/stop");
                                process.WaitForExit();
                            });
                            AsyncCallback complete = new AsyncCallback(ar =>
                            {
                                stopCaller.EndInvoke(ar);
                                this.Invoke(new Action(() =>
                                {
                                    this.DialogResult = DialogResult.Cancel;
                                    Application.Exit();
                                }));
                            });
                            stopCaller.BeginInvoke(complete, null);
                            // Keeps the form open while the stop process runs. The callback then
                            // calls Application.Exit, whose close reason is not UserClosing, so
                            // this handler returns at its first check instead of asking again.
                            e.Cancel = true;
                            return;
                        }
                    case DialogResult.Cancel:
                        {
                            e.Cancel = true;
                            return;
                        }
                    case DialogResult.OK:
                        {
                            break;
                        }
                }
            }

            try
            {
                // Reached only when the user closes the window and the close is not cancelled.
                watcher_Unregister();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Explorer's /select, argument opens the containing folder with the file highlighted.
        /// </summary>
        private static void ExploreFile(string filePath)
        {
            Process p = new Process();
            p.StartInfo.FileName = "explorer";
            p.StartInfo.Arguments = "/select," + filePath;
            p.Start();
        }

        /// <summary>
        ///指定打开一个文件夹  
        /// </summary>  
        private static void ExploreFolder(string folderPath)
        {
            Process p = new Process();
            p.StartInfo.FileName = "explorer";
            p.StartInfo.Arguments = folderPath;
            p.Start();
        }

        private void iClear_Click(object sender, EventArgs e)
        {
            // Clears the box directly; lines still queued are appended on the next drain.
            textBoxTrace.Clear();
        }

        private void FormMain_SizeChanged(object sender, EventArgs e)
        {
        }

        #region IWatcherCallback 成员

        /// <summary>
        /// Does nothing; the window tracks host state through its own probes.
        /// </summary>
        public void OnTestAlive()
        {

        }

        /// <summary>
        /// Maps the level to a color, and any unlisted level stays white. It builds a line such as
        /// "03-05 14:02:09 [level][category]: message" and queues it. Exceptions are discarded, so
        /// this call always returns normally to the host.
        /// </summary>
        public void OnTrace(Client.TraceItem item)
        {
            try
            {
                Color color = Color.White;
                switch (item.Level)
                {
                    case Client.TraceType.Fatal:
                        color = Color.Red;
                        break;
                    case Client.TraceType.Error:
                        color = Color.Fuchsia;
                        break;
                    case Client.TraceType.Warn:
                        color = Color.Yellow;
                        break;
                    case Client.TraceType.Notice:
                        color = Color.SkyBlue;
                        break;
                    case Client.TraceType.Info:
                        color = Color.Cyan;
                        break;
                    case Client.TraceType.Debug:
                        color = Color.Gray;
                        break;
                    case Client.TraceType.Verbose:
                        color = Color.DarkGray;
                        break;
                }
                var text = string.Format("{0} [{1}][{2}]: {3}", item.Time.ToString("MM-dd HH:mm:ss"), TraceManager.GetLevelName((TraceType)item.Level), item.Category, item.Message);

                renderTraceText(color, text);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing; a stopped host is detected by the poller's failing probe.
        /// </summary>
        public void OnStop()
        {
        }

        #endregion

        /// <summary>
        /// The button is visible and enabled only when FilePreviewConfig.EnableMicroService is set
        /// (see the constructor).
        /// </summary>
        private void iCloud_Click(object sender, EventArgs e)
        {
            var form = new MicroServiceForm("http://localhost:10086");
            form.ShowDialog();
        }


        #region 关于
        private void iAbout_Click(object sender, EventArgs e)
        {
            // The version comes from the running assembly; the notes below are fixed text.
            string text = "程序版本：\n" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\n\n";
            text += "更新内容： \n";
            text += "1.增加微服务部署支持-090130\n";
            text += "2.增加IIS站点一键发布-090130\n";
            text += "3.增加版本说明-090130\n";
            MessageBox.Show(text, "关于");
        }
        #endregion
    }
}
