using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    public class LogManagerTests
    {
        static readonly DateTime Time = new DateTime(2026, 1, 2, 3, 4, 5);

        // Reads the rows the SQL selects as "a|b|..." strings, then deletes them by the same condition.
        static List<string> ReadAndDelete(SQLiteConnection connection, string columns, string where, object value)
        {
            var rows = new List<string>();
            using (connection)
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT " + columns + " FROM MAIN WHERE " + where + " ORDER BY ID";
                command.Parameters.AddWithValue("@v", value);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var fields = new List<string>();
                        for (int i = 0; i < reader.FieldCount; i++)
                            fields.Add(reader.GetValue(i) is byte[] bytes ? BitConverter.ToString(bytes) : Convert.ToString(reader.GetValue(i)));
                        rows.Add(string.Join("|", fields));
                    }
                command.CommandText = "DELETE FROM MAIN WHERE " + where;
                command.ExecuteNonQuery();
            }
            return rows;
        }

        // LogManager can be stopped only once per domain, so it runs in a domain of its own.
        [Fact]
        public void LogManagerWritesQueuedRowsFromStartToStop()
        {
            var domain = AppDomain.CreateDomain("LogManagerTest", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("host", "host-" + Guid.NewGuid().ToString("N"));
                domain.DoCallBack(RunLogManager);
                Assert.Equal(new[] { Time.Ticks + "|started|7|10|" }, (string[])domain.GetData("rows"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static void RunLogManager()
        {
            var host = (string)AppDomain.CurrentDomain.GetData("host");
            LogManager.Append(Time, host, "before start", null, 1, 0, null, 0, 0, 0, 0, 0, null, null);
            LogManager.Start();
            LogManager.Append(Time, host, "started", "data", 7, 100, "ok", 1, 2, 3, 4, 10, "text", null);
            LogManager.Stop();
            AppDomain.CurrentDomain.SetData("rows", ReadAndDelete(LogManager.OpenDbConnection(), "请求时间, 请求指令, 处理线程, 返回耗时, 异常信息", "主机名称 = @v", host).ToArray());
        }

        [Fact]
        public void FilePreviewLogAppendThenUpdate()
        {
            var source = "/tmp/" + Guid.NewGuid().ToString("N") + ".docx";
            var log = new FilePreviewLog { Time = Time, Type = "Word", SourceFile = source, PreviewFile = "a.pdf", Status = "转换中" };
            long first = FilePreviewLogManager.Append(log);
            long second = FilePreviewLogManager.Append(log);
            Assert.True(first > 0 && second > first);
            log.Status = "完成";
            log.Cost = 12.5;
            log.Exception = "无";
            Assert.True(FilePreviewLogManager.Update(first, log));

            Assert.Equal(new[] { $"{first}|{Time.Ticks}|Word|a.pdf|完成|12.5|无", $"{second}|{Time.Ticks}|Word|a.pdf|转换中|0|" },
                ReadAndDelete(FilePreviewLogManager.OpenDbConnection(), "ID, 请求时间, 类型, 预览文件, 状态, 耗时, 异常信息", "原文件 = @v", source));
        }

        [Fact]
        public void TimerRequestLogAppendThenUpdate()
        {
            var name = "request-" + Guid.NewGuid().ToString("N");
            var log = new TimerRequestLog { Time = Time, SiteID = 1, SiteName = "Alpha", SiteBindings = ":80:", RequestName = name, RequestMethod = "GET",
                RequestUrl = "http://localhost:80/api/x", RequestStatus = "请求中", ResultData = new byte[] { 1, 2 } };
            long first = TimerRequestLogManager.Append(log);
            long second = TimerRequestLogManager.Append(log);
            Assert.True(first > 0 && second > first);
            log.RequestStatus = "完成";
            log.PostData = new byte[] { 9 };
            log.ResultData = null;
            log.ResultText = "OK";
            log.Cost = 3.5;
            Assert.True(TimerRequestLogManager.Update(first, log));

            // A missing body is stored as length 0 and an empty blob.
            Assert.Equal(new[] { $"{first}|{Time.Ticks}|完成|1|09|0||OK|3.5", $"{second}|{Time.Ticks}|请求中|0||2|01-02||0" },
                ReadAndDelete(TimerRequestLogManager.OpenDbConnection(), "ID, 请求时间, 请求状态, 请求字节, 请求数据, 返回字节, 返回数据, 返回结果, 耗时", "请求名称 = @v", name));
        }
    }
}
