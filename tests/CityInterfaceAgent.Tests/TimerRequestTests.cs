/*
 * Tests for timed HTTP requests. They drive the item editor, month picker, request list,
 * registry-backed storage, sender and log viewer, reaching private fields and click handlers
 * through reflection. A loopback HttpListener server records each incoming request, so tests can
 * check the method, path, body, X-Token header and referrer the sender produced. The storage test
 * saves the registry value and the IIS config environment variable first and restores both in a
 * finally block. The sender tests share TimerRequestManager's static state: the last test swaps
 * the private _requests array in and then replaces it with an empty one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    /// <summary>
    /// Timed HTTP requests: the editor and list dialogs with their storage, the sender, the log viewer.
    /// </summary>
    public class TimerRequestTests
    {
        /// <summary>
        /// Reads a non-public instance field by name. If the name does not exist, GetField returns
        /// null and the GetValue call throws NullReferenceException; a wrong T throws
        /// InvalidCastException.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Invokes a non-public instance method as if it were an event handler, passing the object
        /// itself as sender and EventArgs.Empty. The target must take (object, EventArgs) or Invoke
        /// throws.
        /// </summary>
        static void Call(object o, string name)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { o, EventArgs.Empty });
        }

        /// <summary>
        /// A loopback HTTP server on a free port in 20000..29999: "/slow..." answers after 600 ms, every
        /// answer is "answer-N", and each request's method, path, body and headers are recorded.
        /// </summary>
        internal sealed class Server : IDisposable
        {
            public readonly HttpListener Listener = new HttpListener();
            public readonly int Port;
            /// <summary>
            /// Holds one line per request, in the form "METHOD path [body] token referrer"; it is a
            /// concurrent queue because handlers run on thread-pool threads.
            /// </summary>
            public readonly ConcurrentQueue<string> Hits = new ConcurrentQueue<string>();
            /// <summary>
            /// Shared by all paths and increased with Interlocked, so the first answer of a new
            /// server is "answer-1".
            /// </summary>
            int _count;

            public Server()
            {
                var random = new Random();
                // Makes at most 21 attempts: the filter catches failures while i is 0..19 and lets
                // the exception escape at i = 20.
                for (int i = 0; ; i++)
                {
                    Port = random.Next(20000, 30000);
                    try
                    {
                        // Binding a TcpListener to the loopback port briefly shows whether the
                        // port is free before HttpListener claims it.
                        var probe = new TcpListener(IPAddress.Loopback, Port);
                        probe.Start();
                        probe.Stop();
                        Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
                        Listener.Start();
                        break;
                    }
                    catch (Exception) when (i < 20)
                    {
                        // Drops the failed prefix so the next attempt registers only the newly
                        // chosen port.
                        Listener.Prefixes.Clear();
                    }
                }
                // Runs as a background thread so the accept loop does not keep the test process
                // alive.
                new Thread(Loop) { IsBackground = true }.Start();
            }

            void Loop()
            {
                while (Listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext blocks until a request arrives; after Dispose closes the listener
                    // it throws, and the loop ends.
                    try { context = Listener.GetContext(); }
                    catch { return; }
                    // Each request is handled on the pool, so one "/slow" request does not hold up
                    // the others; the reentrancy test needs two slow requests to overlap.
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        var request = context.Request;
                        // Reads the whole body; a GET has an empty body, giving "[]" in the hit
                        // line.
                        string body = new StreamReader(request.InputStream).ReadToEnd();
                        Hits.Enqueue(string.Format("{0} {1} [{2}] {3} {4}", request.HttpMethod, request.Url.PathAndQuery, body, request.Headers["X-Token"], request.UrlReferrer));
                        // The 600 ms delay is longer than the tests' 200 ms pause and their 200 ms
                        // timeout.
                        if (request.Url.AbsolutePath.StartsWith("/slow")) Thread.Sleep(600);
                        // The counter is taken after any delay, so answer numbers follow the order
                        // in which handlers finish sleeping.
                        var data = Encoding.UTF8.GetBytes("answer-" + Interlocked.Increment(ref _count));
                        try
                        {
                            context.Response.ContentType = "text/plain; charset=utf-8";
                            context.Response.OutputStream.Write(data, 0, data.Length);
                            context.Response.Close();
                        }
                        catch { }
                    });
                }
            }

            public string Url(string path)
            {
                return string.Format("http://127.0.0.1:{0}/{1}", Port, path);
            }

            public void Dispose()
            {
                Listener.Close();
            }
        }

        /// <summary>
        /// Builds an absolute-URL request for the local site that starts at today's midnight and
        /// repeats every second; SenderRules relies on that one-second loop being under a minute.
        /// </summary>
        static TimerRequestInfo Request(string url, string name)
        {
            return new TimerRequestInfo { SiteInfo = SiteInfo.LocalSite, FriendName = name, Url = url, IsUrlAbsolute = true, StartFrom = DateTime.Now.Date, Interval = 1, LoopUnit = TimerRequestLoopUnit.Second };
        }

        [Fact]
        public void EditorListAndStorageRoundTrip()
        {
            // The editor gives back what it was given; 32 is the month's last day.
            var start = DateTime.Now.Date.AddHours(7).AddMinutes(30);
            var monthly = new TimerRequestInfo { FriendName = "月报", Url = "CityInterface/report.ashx", Mode = TimerRequestMode.ByMonth, DayOfMonth = new[] { 1, 32 }, HourOfDay = new[] { 8, 20 }, StartFrom = start, EndAt = start.AddYears(1), UsePostState = true, MillisecondsTimeout = 45000, CustomHeader = "X-Token: abc" };
            using (var form = new FormTimerRequestItem(monthly))
            {
                var back = form.TimerRequestInfo;
                Assert.Equal(new[] { 1, 32 }, back.DayOfMonth);
                Assert.Equal(new[] { 8, 20 }, back.HourOfDay);
                Assert.Equal(start, back.StartFrom);
                // The minutes come from StartFrom (07:30) and the hours from HourOfDay, giving
                // 08:30 and 20:30; day 32 is shown as the last day.
                Assert.Equal("每月的 (1 日, 最后一天) (08:30, 20:30)", back.GetPlanDescription());
                // From day 2, day 1 has passed, so the next run is the month's last day at 08:30,
                // e.g. the 30th in a 30-day month.
                Assert.Equal(new DateTime(start.Year, start.Month, DateTime.DaysInMonth(start.Year, start.Month), 8, 30, 0), back.GetNextTime(new DateTime(start.Year, start.Month, 2)));
                Assert.True(back.UsePostState && back.MillisecondsTimeout == 45000 && back.CustomHeader == "X-Token: abc" && back.EndAt == start.AddYears(1));
            }
            // The month picker takes months before it has a window.
            using (var months = new ControlTimerRequestSelectMonth())
            {
                // Set before the control has a window handle; Text must still reflect the
                // selection.
                months.SelectedMonths = new[] { 2, 11 };
                Assert.Equal("2月, 11月", months.Text);
            }
            // An empty name or URL is refused with the error marks.
            using (var form = new FormTimerRequestItem(null))
            {
                // Clicks OK on an empty editor; a DialogResult of None means the form stays open.
                Call(form, "iOK_Click");
                Assert.Equal(DialogResult.None, form.DialogResult);
                var errors = Field<ErrorProvider>(form, "errorProvider");
                Assert.Equal("请输入名称", errors.GetError(Field<TextBox>(form, "textBoxName")));
                Assert.Equal("请输入 URL", errors.GetError(Field<TextBox>(form, "textBoxUrl")));
            }

            // The list keeps each request's site; saving reaches the sender's next reload.
            string oldIis = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
            string oldStored;
            // CreateSubKey under HKLM needs write access there; the old value is kept so the
            // finally block can restore it.
            using (var key = Registry.LocalMachine.CreateSubKey(FilePreviewConfig.RootKey)) oldStored = key.GetValue(TimerRequestConfig.ValueName) as string;
            try
            {
                // Climbs five directories from the test output folder to the folder that holds
                // stubs/.
                var root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
                // Points site enumeration at the stub applicationHost.config so the site IDs,
                // names and bindings are fixed.
                Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", Path.Combine(root, "stubs/iis/applicationHost.config"));
                monthly.SiteInfo = Utilties.EnumSiteInfo().First(s => s.ID == 1);
                // Saves one request for stub site 1 and one for the local site.
                TimerRequestConfig.Save(new[] { monthly, Request("http://127.0.0.1:1/x", "本机") });
                using (var form = new FormTimerRequestConfig())
                {
                    var sites = Field<ComboBox>(form, "comboBoxSite");
                    var list = Field<ListView>(form, "listViewRequest");
                    Assert.Equal(SiteInfo.LocalSite, sites.Items.Cast<SiteInfo>().Last());
                    // Choosing the last combo entry filters the list to local-site requests only.
                    sites.SelectedIndex = sites.Items.Count - 1;
                    Assert.Equal("本机", list.Items.Cast<ListViewItem>().Single().Text);
                    sites.SelectedIndex = 0;
                    Assert.Equal(monthly.GetPlanDescription(), list.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
                    // Clicking OK saves the list, which Load then reads back.
                    Call(form, "iOK_Click");
                }
                var stored = TimerRequestConfig.Load();
                Assert.Equal(new[] { "月报", "本机" }, stored.Select(r => r.FriendName));
                // The relative URL is joined to the stub site's binding.
                Assert.Equal("http://localhost:8081/CityInterface/report.ashx", stored[0].GetRequestUrl());
                Assert.Equal(SiteInfo.LocalSite, stored[1].SiteInfo);
            }
            finally
            {
                Environment.SetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG", oldIis);
                using (var key = Registry.LocalMachine.CreateSubKey(FilePreviewConfig.RootKey))
                {
                    // The false argument stops DeleteValue from throwing when the value is already
                    // missing.
                    if (oldStored == null) key.DeleteValue(TimerRequestConfig.ValueName, false);
                    else key.SetValue(TimerRequestConfig.ValueName, oldStored);
                }
            }
        }

        // The schedule pickers' drop-down box: it follows its control's text, and DroppedDown takes the value set.
        [Fact]
        public void PopupComboBoxFollowsItsControl()
        {
            using (var form = new Form())
            using (var combo = new PopupControl.PopupComboBox())
            {
                // A TextBox refuses a transparent back colour.
                var box = new TextBox();
                // The drop-down text is taken from the hosted control.
                combo.DropDownControl = box;
                box.Text = "1 月";
                Assert.Equal("1 月", combo.Text);
                form.Controls.Add(combo);
                // Showing the form creates the window handles that opening the drop-down needs.
                form.Show();
                // A request within 0.1 s of the last close is ignored.
                Thread.Sleep(150);
                // Setting the same value twice must leave the box in that state rather than toggle
                // it.
                combo.DroppedDown = true;
                combo.DroppedDown = true;
                Assert.True(combo.DroppedDown);
                combo.DroppedDown = false;
                combo.DroppedDown = false;
                Assert.False(combo.DroppedDown);
            }
        }

        [Fact]
        public void SendLogsAndTheViewerListsIt()
        {
            using (var server = new Server())
            {
                // A unique name makes sure the log row and the DELETE below match only this run.
                var name = "job-" + Guid.NewGuid().ToString("N");
                var site = new SiteInfo { ID = 7, Name = "测试站点", Bindings = "127.0.0.1:" + server.Port + ":" };
                // CustomHeader holds several CRLF-separated lines; the server records only
                // X-Token.
                var tri = new TimerRequestInfo { SiteInfo = site, FriendName = name, Url = "ping?a=1", CustomHeader = "X-Token: t1\r\nAccept: text/plain" };
                var log = TimerRequestManager.Send(tri, DateTime.Now);
                Assert.Equal("200 OK", log.RequestStatus);
                Assert.Equal("answer-1", log.ResultText);
                // An empty body, token t1 and a Referer ending in /web4 are what the sender must
                // send for a plain GET.
                Assert.Equal(string.Format("GET /ping?a=1 [] t1 http://127.0.0.1:{0}/web4", server.Port), server.Hits.Single());

                using (var form = new FormTimerRequestLog())
                {
                    form.Show();
                    var list = Field<ListView>(form, "listViewLog");
                    // Pumps messages for up to 100 × 20 ms = 2 s until the viewer fills
                    // asynchronously and stores a List<int> in the list's Tag.
                    for (int i = 0; i < 100 && !(list.Tag is List<int>); i++) { Application.DoEvents(); Thread.Sleep(20); }
                    var ids = (List<int>)list.Tag;
                    var item = list.Items[0];
                    // Newest first: this request's row, with its status and cost.
                    Assert.Equal(name, item.SubItems[1].Text);
                    Assert.Equal(new[] { "GET", server.Url("ping?a=1"), "200 OK", "answer-1" }, new[] { item.SubItems[2].Text, item.SubItems[3].Text, item.SubItems[4].Text, item.SubItems[6].Text });
                    // The cost column must parse as a positive number.
                    Assert.True(double.Parse(item.SubItems[5].Text) > 0);
                    form.Close();
                    using (var db = TimerRequestLogManager.OpenDbConnection())
                    using (var cmd = db.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM MAIN WHERE 请求名称 = @name";
                        cmd.Parameters.AddWithValue("@name", name);
                        // Exactly one deleted row proves the send was logged once, and it keeps
                        // the log store from growing.
                        Assert.Equal(1, cmd.ExecuteNonQuery());
                    }
                }
            }
        }

        [Fact]
        public void SenderRules()
        {
            using (var server = new Server())
            {
                // No second run while one runs, unless reentrant.
                var slow = Request(server.Url("slow"), "slow");
                slow.AllowLog = false;
                // The first send occupies the slow request for 600 ms; after a 200 ms pause a
                // second Send returns null.
                var first = new Thread(() => TimerRequestManager.Send(slow, DateTime.Now));
                first.Start();
                Thread.Sleep(200);
                Assert.Null(TimerRequestManager.Send(slow, DateTime.Now));
                // With reentrancy allowed, an overlapping send goes through.
                slow.AllowReentrant = true;
                Assert.Equal("200 OK", TimerRequestManager.Send(slow, DateTime.Now).RequestStatus);
                first.Join();

                // POST sends the previous answer back; a loop of under a minute is not logged.
                var post = Request(server.Url("state"), "state-" + Guid.NewGuid().ToString("N"));
                post.UsePostState = true;
                var answer = TimerRequestManager.Send(post, DateTime.Now).ResultText;
                TimerRequestManager.Send(post, DateTime.Now);
                // Cutting each hit at its first ']' leaves the method, path and body; the second
                // body is the first answer.
                Assert.Equal(new[] { "POST /state []", "POST /state [" + answer + "]" }, server.Hits.Where(h => h.StartsWith("POST")).Select(h => h.Substring(0, h.IndexOf(']') + 1)));
                using (var db = TimerRequestLogManager.OpenDbConnection())
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(*) FROM MAIN WHERE 请求名称 = @name";
                    cmd.Parameters.AddWithValue("@name", post.FriendName);
                    // The one-second loop is under a minute, so nothing is logged; the cast to
                    // long must match the type the provider returns from the COUNT(*) query.
                    Assert.Equal(0L, (long)cmd.ExecuteScalar());
                }

                // A request that outlasts its timeout ends as 超时.
                var timeout = Request(server.Url("slow"), "timeout");
                timeout.AllowLog = false;
                // 200 ms is shorter than the server's 600 ms delay.
                timeout.MillisecondsTimeout = 200;
                Assert.Equal("超时", TimerRequestManager.Send(timeout, DateTime.Now).RequestStatus);

                // Only enabled, started and unexpired requests are sent when due.
                var now = DateTime.Now.Date.AddHours(12);
                var due = new[] { "enabled", "disabled", "expired", "future" }.Select(n => { var r = Request(server.Url(n), n); r.AllowLog = false; return r; }).ToArray();
                due[1].Enabled = false;
                // An EndAt equal to now already counts as expired.
                due[2].EndAt = now;
                // Starting one second after now means the request is not yet started.
                due[3].StartFrom = now.AddSeconds(1);
                // Replaces the private static list so Check sees only these four requests.
                typeof(TimerRequestManager).GetField("_requests", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, due);
                TimerRequestManager.Check(now);
                // Waits up to 2 s for the enabled hit, then another 300 ms so any wrongly sent
                // request would also arrive.
                for (int i = 0; i < 100 && !server.Hits.Any(h => h.StartsWith("GET /enabled")); i++) Thread.Sleep(20);
                Thread.Sleep(300);
                // Earlier hits from the slow and state requests are filtered out before comparing.
                Assert.Equal(new[] { "GET /enabled" }, server.Hits.Where(h => !h.Contains("/slow") && !h.Contains("/state")).Select(h => h.Substring(0, h.IndexOf(" ["))));
                // An empty array stops later checks from sending these requests again.
                typeof(TimerRequestManager).GetField("_requests", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new TimerRequestInfo[0]);
            }
        }
    }
}
