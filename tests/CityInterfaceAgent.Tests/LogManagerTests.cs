/*
 * Tests the three SQLite-backed logs: LogManager, FilePreviewLogManager and
 * TimerRequestLogManager. Every test marks its rows with a unique or fixed value in one column.
 * ReadAndDelete reads the rows with that value back as text and then deletes them, so the shared
 * databases keep no test rows. ReadAndDelete takes ownership of the connection it is given and
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests;

public class LogManagerTests
{
    /// <summary>
    /// A fixed time; the expected rows show its Ticks, which is how the time is stored.
    /// </summary>
    static readonly DateTime Time = new DateTime(2026, 1, 2, 3, 4, 5);

    // The rows where column = value as "a|b|..." (NULL for null, blobs in hex); they are then deleted.
    static string[] ReadAndDelete(SQLiteConnection connection, string columns, string column, object value)
    {
        var rows = new List<string>();
        using (connection)
        using (var command = connection.CreateCommand())
        {
            // The column names are put into the SQL text and the value is bound as a parameter;
            // every caller here passes constant column names.
            command.CommandText = $"SELECT {columns} FROM MAIN WHERE {column} = @v ORDER BY ID";
            command.Parameters.AddWithValue("@v", value);
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var fields = new object[reader.FieldCount];
                    reader.GetValues(fields);
                    // DBNull becomes NULL. A byte[] becomes dashed hex, so {1, 2} reads "01-02".
                    // Everything else goes through Convert.ToString.
                    rows.Add(string.Join("|", Array.ConvertAll(fields, f => f is DBNull ? "NULL" : f is byte[] b ? BitConverter.ToString(b) : Convert.ToString(f))));
                }
            command.CommandText = $"DELETE FROM MAIN WHERE {column} = @v";
            command.ExecuteNonQuery();
        }
        return rows.ToArray();
    }

    // LogManager can be stopped only once per domain, so it runs in a domain of its own.
    [Fact]
    public void LogManagerWritesRowsQueuedFromStartToStop()
    {
        // The new domain reuses this domain's setup, so it can load the same assemblies.
        var domain = AppDomain.CreateDomain("LogManagerTest", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.DoCallBack(() =>
            {
                // An append made before Start is never written: only the "started" row comes back.
                LogManager.Append(Time, "LogManagerTests", "before start", null, 1, 0, null, 0, 0, 0, 0, 0, null, null);
                LogManager.Start();
                LogManager.Append(Time, "LogManagerTests", "started", "data", 7, 100, "ok", 1, 2, 3, 4, 10, "text", null);
                // Stop comes before the read, so the row queued after Start is already in the
                // table.
                LogManager.Stop();
                // The lambda runs in the other domain, so SetData is how the rows get back to the
                // test, which reads them with GetData.
                AppDomain.CurrentDomain.SetData("rows", ReadAndDelete(LogManager.OpenDbConnection(), "请求时间, 请求指令, 处理线程, 返回耗时, 异常信息", "主机名称", "LogManagerTests"));
            });
            // The exception column reads back empty rather than NULL.
            Assert.Equal(new[] { Time.Ticks + "|started|7|10|" }, (string[])domain.GetData("rows"));
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void FilePreviewLogAppendThenUpdate()
    {
        var log = new FilePreviewLog { Time = Time, Type = "Word", SourceFile = Guid.NewGuid().ToString(), PreviewFile = "a.pdf", Status = "转换中" };
        // Appending the same object twice inserts two rows with increasing IDs.
        long first = FilePreviewLogManager.Append(log), second = FilePreviewLogManager.Append(log);
        Assert.True(first > 0 && second > first);
        log.Status = "完成";
        log.Cost = 12.5;
        log.Exception = "无";
        Assert.True(FilePreviewLogManager.Update(first, log));
        // Only the first row changes. The second keeps its original status, a cost of 0 and a NULL
        // exception.
        Assert.Equal(new[] { $"{first}|{Time.Ticks}|完成|12.5|无", $"{second}|{Time.Ticks}|转换中|0|NULL" },
            ReadAndDelete(FilePreviewLogManager.OpenDbConnection(), "ID, 请求时间, 状态, 耗时, 异常信息", "原文件", log.SourceFile));
    }

    [Fact]
    public void TimerRequestLogAppendThenUpdate()
    {
        var log = new TimerRequestLog { Time = Time, RequestName = Guid.NewGuid().ToString(), RequestStatus = "请求中", ResultData = new byte[] { 1, 2 } };
        long first = TimerRequestLogManager.Append(log), second = TimerRequestLogManager.Append(log);
        Assert.True(first > 0 && second > first);
        log.RequestStatus = "完成";
        log.PostData = new byte[] { 9 };
        log.ResultData = null;
        log.ResultText = "OK";
        Assert.True(TimerRequestLogManager.Update(first, log));
        // A missing body is stored as length 0 and an empty blob.
        Assert.Equal(new[] { $"{first}|完成|1|09|0||OK", $"{second}|请求中|0||2|01-02|NULL" },
            ReadAndDelete(TimerRequestLogManager.OpenDbConnection(), "ID, 请求状态, 请求字节, 请求数据, 返回字节, 返回数据, 返回结果", "请求名称", log.RequestName));
    }
}
