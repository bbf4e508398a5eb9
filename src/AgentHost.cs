/*
 * Serves file-preview, liveness and trace-subscription calls for a service host. GetPreview reuses
 * a preview file newer than its source; otherwise it queues a conversion in FilePreviewQueue,
 * moves the job forward and polls until the queue reports it done, the handle carries an
 * exception, or the timeout passes. Subscribers register a callback channel keyed by process ID in
 * a static dictionary shared by every instance. Welcome sends greeting traces to one subscriber.
 * PostTrace broadcasts a trace to all subscribers and drops those whose channel is not open or
 * whose call throws.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace TaldaLor.CityInterfaceAgent
{
    public class AgentHost
        : IFilePreview, IAgentHost, IWatcher
    {
        /// <summary>
        /// Static, so every AgentHost instance sees the same subscribers. Because it is keyed by
        /// process ID, a second Subscribe from the same ID replaces the earlier callback.
        /// </summary>
        public static readonly ConcurrentDictionary<int, SubscribeContext> _subscribers = new ConcurrentDictionary<int, SubscribeContext>();

        #region 预览-IFilePreview
        /// <summary>
        /// 获得预览文件
        /// </summary>
        /// <param name="filePath">被预览文件</param>
        /// <param name="previewPath">预览文件（如果文件已存在且文件修改时间不比filePath旧，直接返回预览文件）</param>
        /// <param name="millisecondsTimeout">预处理转换超时通知</param>
        /// <returns>预览文件</returns>
        public string GetPreview(string filePath, string previewPath, int millisecondsTimeout)
        {
            if (!File.Exists(filePath))
                throw new Exception("原始文件不存在：" + filePath);

            //0.首先查找预览文件，如果指定的预览文件已经存在，并且文件修改日期不比原始文件要老，则返回预览文件。
            if (File.Exists(previewPath))
                if (File.GetLastWriteTime(filePath) < File.GetLastWriteTime(previewPath))
                    return previewPath;


            // Reached when there is no preview file or its write time is not later than the
            // source's. Equal write times also lead to a new conversion, because the check above
            // is a strict comparison.
            TraceManager.Info("请求预览: " + filePath, "预览");

            //2.如果预览监视为更新，则立即更新
            var h = FilePreviewQueue.Add(filePath, previewPath);
            // A null handle means the queue did not accept the job, so the caller gets an
            // exception instead of waiting.
            if (h == null) throw new Exception("排队时发生内部错误。");

            FilePreviewQueue.Jump(h);

            //3.等待预览文件产生或者超时
            var st = Stopwatch.StartNew();
            // The timeout is checked first on each pass. With a timeout of 5000, the loop throws
            // on the first pass where more than 5000 ms have elapsed, even if the job finished in
            // the meantime. IsDone is checked before the handle's exception, so a completed job
            // wins over a recorded error.
            var sw = new SpinWait();
            while (true)
            {
                if (st.ElapsedMilliseconds > millisecondsTimeout)
                    throw new Exception("等待超时，请稍后再试。");

                if (FilePreviewQueue.IsDone(h))
                    return previewPath;//1.正常转换，返回预览文件

                if (h.Exception != null)
                    throw h.Exception;//2.转换异常，抛出异常

                // SpinWait spins at first and later yields the thread. The loop therefore polls
                // without a fixed sleep but keeps running until one of the exits above.
                sw.SpinOnce();
            }
        }
        #endregion

        #region IAgentHost
        /// <summary>
        /// The body is empty; a call that returns without a fault tells the client the host is
        /// reachable.
        /// </summary>
        public void TestAlive()
        {
            return;
        }
        public void StartFunction()
        {
            AgentService.StartFunction();
        }
        #endregion

        #region IWatcher
        /// <summary>
        /// 订阅通知
        /// </summary>
        /// <param name="processId">请求进程ID</param>
        public void Subscribe(int processId)
        {
            // This only works inside a duplex service operation, where OperationContext.Current is
            // set. The callback channel is the client endpoint that OnTrace messages are sent to.
            var callback = OperationContext.Current.GetCallbackChannel<IWatcherCallback>();
            _subscribers[processId] = new SubscribeContext { ProcessID = processId, Callback = callback };


            //当客户端关闭时，将自身移出订阅列表
            (callback as ICommunicationObject).Closing += new EventHandler((s, e) =>
                {
                    // The handler scans a snapshot of the dictionary for the closing channel. On a
                    // match, it removes the entry stored under the processId captured when
                    // Subscribe ran.
                    _subscribers.ToList()
                        .ForEach(pair =>
                        {
                            if (pair.Value.Callback == s)
                            {
                                SubscribeContext sc;
                                _subscribers.TryRemove(processId, out sc);
                            }
                        });
                });
        }
        /// <summary>
        /// 取消订阅通知
        /// </summary>
        /// <param name="processId">请求进程ID</param>
        public void Unsubscribe(int processId)
        {
            SubscribeContext sc;
            // TryRemove makes unsubscribing an unknown or already removed ID a no-op.
            _subscribers.TryRemove(processId, out sc);
        }

        /// <summary>
        /// 发送通知欢迎消息
        /// </summary>
        /// <param name="processId">请求进程ID</param>
        public void Welcome(int processId)
        {
            SubscribeContext context = null;
            // Unknown process IDs get nothing, so Subscribe must come before Welcome.
            if (!_subscribers.TryGetValue(processId, out context)) return;

            context.Callback.OnTrace(new TraceItem
            {
                Level = TraceType.Info,
                Category = "系统",
                Message = "欢迎使用 RalteTec IIS Agent 服务器",
                Time = DateTime.Now
            });
            context.Callback.OnTrace(new TraceItem
            {
                Level = TraceType.Info,
                Category = "系统",
                Message = "服务器已于 " + Process.GetCurrentProcess().StartTime + " 启动",
                Time = DateTime.Now
            });
            // Reads the HTTP GET metadata URL from the ServiceMetadataBehavior of the running
            // AgentService.ServiceHost.
            context.Callback.OnTrace(new TraceItem
            {
                Level = TraceType.Info,
                Category = "系统",
                Message = "WSDL 的访问地址为: " + AgentService.ServiceHost.Description.Behaviors.Find<System.ServiceModel.Description.ServiceMetadataBehavior>().HttpGetUrl,
                Time = DateTime.Now
            });
        }

        #endregion

        /// <summary>
        /// Callbacks run synchronously, one subscriber after another, over a ToList snapshot, so
        /// removals made during the loop do not disturb enumeration.
        /// </summary>
        public static void PostTrace(TraceItem traceItem)
        {
            _subscribers.ToList().ForEach(pair =>
                {
                    var channel = (pair.Value.Callback as ICommunicationObject);
                    // A channel in any state other than Opened is removed without a send attempt.
                    // A send that throws is removed too, and its exception is swallowed.
                    if (channel.State == CommunicationState.Opened)
                    {
                        try
                        {
                            pair.Value.Callback.OnTrace(traceItem);
                        }
                        catch
                        {
                            SubscribeContext sc;
                            _subscribers.TryRemove(pair.Key, out sc);
                        }
                    }
                    else
                    {
                        SubscribeContext sc;
                        _subscribers.TryRemove(pair.Key, out sc);
                    }
                });
        }
    }
}
