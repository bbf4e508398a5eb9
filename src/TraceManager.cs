/*
 * Collects trace messages from any thread in one unbounded queue and sends them out on a single
 * background consumer. Start launches ProcessQueue, which drains the queue and passes each item to
 * up to four outputs: the daily log file, the TraceHandler event, AgentHost and the console. Each
 * output has its own level threshold. Items traced before Start wait in the queue. Stop ends
 * adding, waits until the consumer has drained and released the queue, and then closes the file.
 * After that the queue field is null and later traces are dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using Newtonsoft.Json.Linq;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 提供跟踪调试功能
    /// </summary>
    public static class TraceManager
    {
        private static string logFolder;

        static TraceManager()
        {
            // The log folder sits next to the executing assembly. If it cannot be created, the
            // error is swallowed and WriteLogFile then fails silently too.
            logFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            logFolder = Path.Combine(logFolder, "CityInterfaceAgent_Log");

            // An output receives an item only when item.Level <= its flag. The file starts at
            // Verbose, the event and watcher at Debug, and the console at Off.
            EventLevelFlag = TraceType.Debug;
            WatcherLevelFlag = TraceType.Debug;
            FileLevelFlag = TraceType.Verbose;
            ConsoleLevelFlag = TraceType.Off;

            try
            {
                if (!Directory.Exists(logFolder))
                    Directory.CreateDirectory(logFolder);
            }
            catch { }
        }

        /// <summary>
        /// 启动跟踪管理
        /// </summary>
        public static void Start()
        {
            // Delegate BeginInvoke runs ProcessQueue on a thread-pool thread, which stays busy
            // until Stop. The returned handle is what Stop waits on, so Start must run before
            // Stop.
            Action<object> go = ProcessQueue;
            dequeueAsyncResult = go.BeginInvoke(null, null, null);
        }

        /// <summary>
        /// 停止跟踪管理
        /// </summary>
        public static void Stop()
        {
            // CompleteAdding lets GetConsumingEnumerable finish once the remaining items are
            // drained. WaitOne then blocks until ProcessQueue returns, so every queued item is
            // handled before the file is closed.
            traceQueue.CompleteAdding();
            dequeueAsyncResult.AsyncWaitHandle.WaitOne();
            // The log file is closed; a later WriteLogFile opens it again.
            lock (fileLock)
            {
                if (logFileWriter != null)
                    logFileWriter.Dispose();
                logFileWriter = null;
            }
        }

        /// <summary>
        /// 跟踪消息
        /// </summary>
        /// <param name="level">跟踪级别</param>
        /// <param name="category">分类标签</param>
        /// <param name="msg">消息内容</param>
        public static void Trace(TraceType level, string category, string msg)
        {
            // The time is stamped when the call is made, not when the item is processed, so queue
            // delay does not shift the logged time.
            var item = new TraceItem() { Time = DateTime.Now, Level = level, Category = category, Message = msg };
            EnqueueTrace(item);
        }

        /// <summary>
        /// 跟踪消息
        /// </summary>
        /// <param name="level">跟踪级别</param>
        /// <param name="category">分类标签</param>
        /// <param name="msg">消息内容</param>
        public static void Trace(TraceType level, string category, string msg, DateTime time)
        {
            // Uses the time the caller passes in instead of the current time.
            var item = new TraceItem() { Time = time, Level = level, Category = category, Message = msg };
            EnqueueTrace(item);
        }

        /// <summary>
        /// 输出调试消息
        /// </summary>
        /// <param name="msg"></param>
        public static void Debug(string msg, string category = null)
        {
            // A null category becomes "系统" in EnqueueTrace.
            Trace(TraceType.Debug, category, msg);
        }

        /// <summary>
        /// 跟踪错误消息
        /// </summary>
        public static void Error(string msg, string category = null)
        {
            Trace(TraceType.Error, category, msg);
        }

        /// <summary>
        /// 出现致命错误导致程序退出
        /// </summary>
        public static void Fatal(string msg, string category = null)
        {
            Trace(TraceType.Fatal, category, msg);
        }

        /// <summary>
        /// 警告,虽然可能存在某种错误，但仍无需要关注
        /// </summary>
        public static void Warn(string msg, string category = null)
        {
            Trace(TraceType.Warn, category, msg);
        }

        /// <summary>
        /// 提醒
        /// </summary>
        public static void Notice(string msg, string category = null)
        {
            Trace(TraceType.Notice, category, msg);
        }

        /// <summary>
        /// 显示消息
        /// </summary>
        public static void Info(string msg, string category = null)
        {
            Trace(TraceType.Info, category, msg);
        }

        /// <summary>
        /// 显示详细消息
        /// </summary>
        public static void Verbose(string msg, string category = null)
        {
            Trace(TraceType.Verbose, category, msg);
        }

        /// <summary>
        /// 获取日志目录
        /// </summary>
        public static string LogFolder
        {
            get { return logFolder; }
        }

        /// <summary>
        /// 获取跟踪级别显示
        /// </summary>
        public static string GetLevelName(TraceType level)
        {
            // Used by both the file format and the console format; any value not listed here falls
            // through to "未知".
            switch (level)
            {
                case TraceType.Fatal:
                    return "失败";

                case TraceType.Error:
                    return "错误";

                case TraceType.Warn:
                    return "警告";

                case TraceType.Notice:
                    return "注意";

                case TraceType.Info:
                    return "信息";

                case TraceType.Debug:
                    return "调试";

                case TraceType.Verbose:
                    return "细节";
            }

            return "未知";
        }

        //-------------------------------------------------------------

        private static object fileLock = new object();
        private static object consoleLock = new object();
        private static string logFileName;
        private static StreamWriter logFileWriter;

        // 跟踪队列
        private static BlockingCollection<TraceItem> traceQueue = new BlockingCollection<TraceItem>();

        // 是否启用
        static public bool Enabled = true;

        /// <summary>
        /// 将跟踪消息加入队列
        /// </summary>
        /// <param name="item"></param>
        public static void EnqueueTrace(TraceItem item)
        {
            // 停止跟踪时队列自动删除
            var queue = traceQueue;
            // Copies the field to a local first, because ProcessQueue sets it to null after Stop.
            // When Enabled is false, the item is dropped before it reaches any output.
            if (!Enabled || queue == null)
                return;

            if (queue.IsAddingCompleted)
                return;

            // 默认为系统消息
            if (String.IsNullOrWhiteSpace(item.Category))
                item.Category = "系统";

            // BlockingCollection is unbounded here, so Add never blocks. If the consumer is slow,
            // memory grows instead. Stop may complete or dispose the queue after the checks above.
            try { queue.Add(item); }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// 跟踪触发事件
        /// </summary>
        public static event Action<TraceItem> TraceHandler;

        // 出错跟踪
        public static TraceType EventLevelFlag;

        // 日志文件
        public static TraceType FileLevelFlag;

        // 界面显示
        public static TraceType ConsoleLevelFlag;

        // wcf更新
        public static TraceType WatcherLevelFlag;

        /// <summary>
        /// 将跟踪消息用于记录文件
        /// </summary>
        /// <param name="item"></param>
        public static void WriteLogFile(TraceItem item)
        {
            // Every IO error is swallowed, so a log disk that fails loses the message but never
            // breaks the consumer loop.
            try
            {
                lock (fileLock)
                {
                    // 检测日志文件，每日一个
                    string fileName = Path.Combine(logFolder, DateTime.Now.ToString("yyyy-MM-dd") + ".log");

                    // Opens a new file when there is no writer or the day has changed. The name
                    // comes from DateTime.Now, not item.Time, so an item queued just before
                    // midnight but written just after lands in the next day's file.
                    if (logFileWriter == null || fileName != logFileName)
                    {
                        if (logFileWriter != null)
                        {
                            logFileWriter.Flush();
                            logFileWriter.Close();
                            logFileWriter.Dispose();
                        }

                        // Opens in append mode. AutoFlush pushes each line to disk, so no buffered
                        // text waits on an explicit flush.
                        logFileWriter = new StreamWriter(fileName, true);
                        logFileWriter.AutoFlush = true;

                        // In append mode the stream starts at the end of the file, so a Position
                        // above 0 means earlier content is already there.
                        if (logFileWriter.BaseStream.Position > 0)
                            // 添加两个空行便于分时
                            logFileWriter.WriteLine(logFileWriter.NewLine + logFileWriter.NewLine);

                        logFileName = fileName;
                    }

                    // Each line shows the time as month-day hour:minute:second, then the level
                    // name, the category and the message.
                    logFileWriter.WriteLine("{0} [{1}][{2}]: {3}", item.Time.ToString("MM-dd HH:mm:ss"),
                        GetLevelName(item.Level), item.Category, item.Message);
                }
            }
            catch { }
        }

        /// <summary>
        /// 将跟踪消息用于界面显示
        /// </summary>
        /// <param name="item"></param>
        public static void WriteConsole(TraceItem item)
        {
            // The lock keeps setting the colour, writing and resetting together, so two callers of
            // this public method cannot mix their colours.
            lock (consoleLock)
            {
                switch (item.Level)
                {
                    case TraceType.Fatal:
                        // Only Fatal also sets a background colour; ResetColor below restores both
                        // colours.
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.BackgroundColor = ConsoleColor.Yellow;
                        break;

                    case TraceType.Error:
                        Console.ForegroundColor = ConsoleColor.Red;
                        break;

                    case TraceType.Warn:
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        break;

                    case TraceType.Notice:
                        Console.ForegroundColor = ConsoleColor.Blue;
                        break;

                    case TraceType.Info:
                        Console.ForegroundColor = ConsoleColor.Green;
                        break;

                    case TraceType.Debug:
                        Console.ForegroundColor = ConsoleColor.Gray;
                        break;

                    case TraceType.Verbose:
                        Console.ForegroundColor = ConsoleColor.DarkGray;
                        break;
                }

                Console.WriteLine("{0} [{1}][{2}]: {3}", item.Time.ToString("MM-dd HH:mm:ss"), GetLevelName(item.Level), item.Category, item.Message);
                Console.ResetColor();
            }
        }


        /// <summary>
        /// 将跟踪消息用于界面事件
        /// </summary>
        /// <param name="item"></param>
        public static void RaiseLogEvent(TraceItem item)
        {
            // Returns at once when there are no subscribers. A subscriber's exception is
            // swallowed, so it cannot stop the other outputs.
            if (TraceHandler == null)
                return;

            try
            {
                TraceHandler(item);
            }
            catch { }
        }

        /// <summary>
        /// 将跟踪消息用于界面WCF观察
        /// </summary>
        /// <param name="item"></param>
        public static void PostWatcher(TraceItem item)
        {
            try
            {
                // Any failure in posting is swallowed, so the item is still handled by the
                // remaining outputs.
                AgentHost.PostTrace(item);
            }
            catch { }
        }

        //-----------------------------------------------------------

        private static IAsyncResult dequeueAsyncResult;

        /// <summary>
        /// The state parameter is unused and exists only to match Action&lt;object&gt;. Because a
        /// single thread consumes the queue, each output receives items in queue order: file, then
        /// event, then watcher, then console.
        /// </summary>
        private static void ProcessQueue(object state)
        {
            // 从队列抓取数据，阻塞等待直到停止跟踪
            foreach (TraceItem item in traceQueue.GetConsumingEnumerable())
            {
                try
                {
                    // 写入磁盘文件
                    if (item.Level <= FileLevelFlag)
                        WriteLogFile(item);

                    // 写入事件
                    if (item.Level <= EventLevelFlag)
                        RaiseLogEvent(item);

                    // 写入监视器文件
                    if (item.Level <= WatcherLevelFlag)
                        PostWatcher(item);

                    // 写入控制台
                    if (item.Level <= ConsoleLevelFlag)
                        WriteConsole(item);
                }
                catch { }
            }

            // Runs only after CompleteAdding and a full drain. The queue is then disposed and set
            // to null, and EnqueueTrace returns early on null from then on.
            traceQueue.Dispose();
            traceQueue = null;
        }
    }
}
