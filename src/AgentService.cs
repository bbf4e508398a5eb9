/*
 * Starts and stops the agent for both the Windows service host and the console host. Start opens
 * the WCF ServiceHost for AgentHost and then starts the background workers; a failed open is
 * logged, and the workers start anyway. Stop halts the workers, tells every subscriber with
 * OnStop, closes the host, and shuts down tracing last so that the earlier steps can still log.
 */
using System;
using System.ServiceModel;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 服务的启动和停止，Windows 服务和控制台共用。
    /// </summary>
    public static class AgentService
    {
        private static readonly object _sync = new object();
        /// <summary>
        /// Read and written only under _sync. It makes repeated or concurrent StartFunction calls
        /// start the workers once, and Stop clears it so that a later start works again.
        /// </summary>
        private static bool _functionStarted = false;

        public static ServiceHost ServiceHost { get; private set; }

        public static void Start(string[] args)
        {
            TraceManager.Start();
            TraceManager.Info("正在启动服务", "系统");
            try
            {
                ServiceHost = new ServiceHost(typeof(AgentHost));
                ServiceHost.Open();
            }
            catch (Exception ex)
            {
                TraceManager.Error("启动 WCF 服务失败：" + ex.Message, "系统");
            }
            StartFunction();
        }

        /// <summary>
        /// 启动服务的各项功能，只执行一次。
        /// </summary>
        public static void StartFunction()
        {
            lock (_sync)
            {
                if (_functionStarted) return;
                _functionStarted = true;
            }
            // The watch manager is started only when the watcher or image compression is enabled.
            if (FilePreviewConfig.EnableWatcher || FilePreviewConfig.EnableImageCompress)
                FilePreviewWatchManager.Start();
            FilePreviewConverter.Start();
            TimerInvokeMamanger.Start();
            TimerRequestManager.Start();
        }

        public static void Stop()
        {
            TraceManager.Info("正在停止服务", "系统");
            lock (_sync)
            {
                if (_functionStarted)
                {
                    FilePreviewWatchManager.Stop();
                    FilePreviewConverter.Stop();
                    TimerInvokeMamanger.Stop(5000);
                    TimerRequestManager.Stop(5000);
                    _functionStarted = false;
                }
            }
            // Each callback is wrapped separately, so one dead or disconnected client cannot keep
            // the others from being told.
            foreach (var subscriber in AgentHost._subscribers.Values)
            {
                try
                {
                    subscriber.Callback.OnStop();
                }
                catch { }
            }
            try
            {
                if (ServiceHost != null) ServiceHost.Close();
            }
            catch
            {
                // If a graceful Close throws, Abort tears the host down at once so shutdown can
                // continue.
                ServiceHost.Abort();
            }
            TraceManager.Stop();
        }
    }
}
