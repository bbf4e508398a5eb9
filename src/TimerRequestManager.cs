using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 定时请求的发送者：每秒检查保存的定时请求，到时间的发出 HTTP 请求并记录日志。
    /// 保存的配置改变后，下一秒即按新的列表执行，无需重启服务。
    /// </summary>
    public static class TimerRequestManager
    {
        private static AutoResetEvent _kickIdle = new AutoResetEvent(false);

        private static bool _isRunning = false;
        private static bool _isStoped = true;

        private static string _storedText = null;
        private static TimerRequestInfo[] _requests = new TimerRequestInfo[0];

        private static readonly object _sync = new object();
        // 按请求的配置文本区分：正在执行的次数和上一次的返回数据（供 POST 使用）。
        private static readonly Dictionary<string, int> _running = new Dictionary<string, int>();
        private static readonly Dictionary<string, byte[]> _lastResults = new Dictionary<string, byte[]>();

        public static void Start()
        {
            if (_isRunning) return;
            _isRunning = true;
            _isStoped = false;
            TraceManager.Info("定时请求已启动", "定时");
            Task.Factory.StartNew(new Action(() =>
            {
                // 逐秒检查，不跳过也不重复任何一秒；时钟回拨或落后太多时从当前秒重新开始。
                DateTime last = TruncateToSecond(DateTime.Now).AddSeconds(-1);
                while (_isRunning)
                {
                    DateTime now = TruncateToSecond(DateTime.Now);
                    if (now < last || (now - last).TotalSeconds > 10) last = now.AddSeconds(-1);
                    if (now > last)
                    {
                        Reload();
                        for (DateTime t = last.AddSeconds(1); t <= now; t = t.AddSeconds(1))
                            Check(t);
                        last = now;
                    }
                    _kickIdle.WaitOne(1000 - DateTime.Now.Millisecond + 10, true);
                }
                _isStoped = true;
            }), TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// 停止检查，并等待正在执行的请求结束，最多 millisecondsTimeout 毫秒。
        /// </summary>
        public static bool Stop(int millisecondsTimeout)
        {
            if (!_isRunning) return true;
            _isRunning = false;
            _kickIdle.Set();
            bool stoped = SpinWait.SpinUntil(() => _isStoped && RunningCount == 0, millisecondsTimeout);
            TraceManager.Info("定时请求已停止", "定时");
            return stoped;
        }

        private static int RunningCount
        {
            get { lock (_sync) return _running.Values.Sum(); }
        }

        private static DateTime TruncateToSecond(DateTime time)
        {
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Kind);
        }

        /// <summary>
        /// 保存的配置改变时重新读取。
        /// </summary>
        internal static void Reload()
        {
            try
            {
                string text = TimerRequestConfig.StoredText;
                if (text == _storedText) return;
                _requests = TimerRequestConfig.Parse(text);
                _storedText = text;
                TraceManager.Info(string.Format("已加载 {0} 个定时请求", _requests.Length), "定时");
            }
            catch (Exception ex)
            {
                TraceManager.Warn("读取定时请求配置失败：" + ex.Message, "定时");
            }
        }

        /// <summary>
        /// 执行在 now 这一秒到时间的请求，每个请求在线程池中执行。
        /// </summary>
        internal static void Check(DateTime now)
        {
            foreach (TimerRequestInfo tri in _requests)
            {
                bool due = false;
                try
                {
                    due = tri.CheckTime(now);
                }
                catch (Exception ex)
                {
                    TraceManager.Warn(string.Format("定时请求 {0} 的计划有误：{1}", tri.FriendName, ex.Message), "定时");
                }
                if (!due) continue;
                TimerRequestInfo request = tri;
                DateTime time = now;
                ThreadPool.QueueUserWorkItem(state => Send(request, time));
            }
        }

        /// <summary>
        /// 发送一次请求，返回其日志。不允许重入的请求在上一次未结束时跳过，返回 null。
        /// </summary>
        internal static TimerRequestLog Send(TimerRequestInfo tri, DateTime time)
        {
            string key = JsonConvert.SerializeObject(tri);
            byte[] postData = null;
            lock (_sync)
            {
                int count;
                _running.TryGetValue(key, out count);
                if (count > 0 && !tri.AllowReentrant)
                {
                    TraceManager.Warn(string.Format("定时请求 {0} 的上一次请求尚未结束，本次跳过", tri.FriendName), "定时");
                    return null;
                }
                _running[key] = count + 1;
                if (tri.UsePostState)
                {
                    _lastResults.TryGetValue(key, out postData);
                    if (postData == null) postData = new byte[0];
                }
            }

            SiteInfo site = tri.SiteInfo ?? SiteInfo.LocalSite;
            TimerRequestLog log = new TimerRequestLog
            {
                Time = time,
                SiteID = site.ID,
                SiteName = site.Name,
                SiteBindings = site.Bindings,
                SiteSubfolder = site.VirtualPath,
                SiteSolution = site.PhysicalPath,
                RequestName = tri.FriendName,
                RequestMethod = tri.UsePostState ? "POST" : "GET",
                RequestStatus = "正在请求",
                PostData = postData,
            };
            long logId = 0;
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                log.RequestUrl = tri.GetRequestUrl();
                // 记录日志的选项说明“小于每分钟一次的请求不会记录”：秒级循环少于 60 秒的不写日志。
                bool allowLog = tri.AllowLog && !(tri.Mode == TimerRequestMode.ByLoop && tri.LoopUnit == TimerRequestLoopUnit.Second && tri.Interval < 60);
                if (allowLog) logId = TimerRequestLogManager.Append(log);
                TraceManager.Info(string.Format("开始定时请求 {0}：{1} {2}", tri.FriendName, log.RequestMethod, log.RequestUrl), "定时");

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(log.RequestUrl);
                request.Method = log.RequestMethod;
                request.Referer = tri.GetRequestUrlReferer();
                if (tri.MillisecondsTimeout > 0)
                {
                    request.Timeout = tri.MillisecondsTimeout;
                    request.ReadWriteTimeout = tri.MillisecondsTimeout;
                }
                SetCustomHeader(request, tri.GetCustomHeader());
                if (postData != null)
                {
                    request.ContentLength = postData.Length;
                    using (Stream stream = request.GetRequestStream())
                        stream.Write(postData, 0, postData.Length);
                }

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex) when (ex.Status == WebExceptionStatus.ProtocolError && ex.Response != null)
                {
                    // 4xx/5xx 也记录状态和返回内容。
                    response = (HttpWebResponse)ex.Response;
                }
                using (response)
                {
                    log.ResultData = ReadAll(response);
                    log.ResultText = DecodeText(response, log.ResultData);
                    log.RequestStatus = string.Format("{0} {1}", (int)response.StatusCode, response.StatusDescription);
                    if ((int)response.StatusCode < 300)
                    {
                        lock (_sync) _lastResults[key] = log.ResultData;
                    }
                }
                TraceManager.Info(string.Format("定时请求 {0} 完成：{1}，耗时 {2} 毫秒", tri.FriendName, log.RequestStatus, sw.ElapsedMilliseconds), "定时");
            }
            catch (Exception ex)
            {
                WebException wex = ex as WebException;
                log.RequestStatus = (wex != null && wex.Status == WebExceptionStatus.Timeout) ? "超时" : "异常";
                log.ResultText = ex.Message;
                TraceManager.Warn(string.Format("定时请求 {0} {1}：{2}", tri.FriendName, log.RequestStatus, ex.Message), "定时");
            }
            finally
            {
                log.Cost = sw.Elapsed.TotalMilliseconds;
                if (logId != 0) TimerRequestLogManager.Update(logId, log);
                lock (_sync)
                {
                    if (--_running[key] == 0) _running.Remove(key);
                }
            }
            return log;
        }

        /// <summary>
        /// 原样的请求头文本，每行“名称: 值”；受限的请求头通过对应属性设置。
        /// </summary>
        private static void SetCustomHeader(HttpWebRequest request, string customHeader)
        {
            if (string.IsNullOrWhiteSpace(customHeader)) return;
            foreach (string line in customHeader.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                if (colon <= 0) continue;
                string name = line.Substring(0, colon).Trim();
                string value = line.Substring(colon + 1).Trim();
                switch (name.ToLowerInvariant())
                {
                    case "accept": request.Accept = value; break;
                    case "content-type": request.ContentType = value; break;
                    case "user-agent": request.UserAgent = value; break;
                    case "referer": request.Referer = value; break;
                    case "connection": request.KeepAlive = !value.Equals("close", StringComparison.OrdinalIgnoreCase); break;
                    case "host": request.Host = value; break;
                    default: request.Headers[name] = value; break;
                }
            }
        }

        private static byte[] ReadAll(HttpWebResponse response)
        {
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static string DecodeText(HttpWebResponse response, byte[] data)
        {
            Encoding encoding = Encoding.UTF8;
            try
            {
                if (!string.IsNullOrWhiteSpace(response.CharacterSet)) encoding = Encoding.GetEncoding(response.CharacterSet);
            }
            catch { }
            return encoding.GetString(data);
        }
    }
}
