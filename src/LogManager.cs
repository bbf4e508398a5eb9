/*
 * Queues one record per handled request in memory and writes the records to a SQLite database on a
 * single background consumer. The static constructor fixes the database path in a log folder
 * beside the executing assembly. Start creates the MAIN table and its index if they are missing,
 * and launches the consumer only when that succeeded. Append enqueues rows while the logger is
 * available, and Stop closes the queue and waits for the consumer to finish. Setup, connection and
 * per-row insert failures are reported through TraceManager.WriteLogFile and are not thrown to the
 * caller.
 */
using System;
using System.Collections.Concurrent;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;

namespace TaldaLor.CityInterfaceAgent
{
    public static class LogManager
    {
        #region Private Fields
        /// <summary>
        /// Full path of Log.db, set once by the static constructor and used in every connection
        /// string built by CreateDbConnection.
        /// </summary>
        private static string _dbPath;
        /// <summary>
        /// Set to true only after Start has prepared the table, and back to false by Stop; Append
        /// and Stop check it first, so calls before Start or after a failed initialization do
        /// nothing.
        /// </summary>
        private static bool _avalible = false;
        /// <summary>
        /// Unbounded producer/consumer queue: Append adds rows and the RunSqlite loop removes them;
        /// Stop marks it complete, which ends the consumer's enumeration once it is empty.
        /// </summary>
        private static BlockingCollection<LoggerRow> loggerQueue = new BlockingCollection<LoggerRow>();
        /// <summary>
        /// Handle of the consumer delegate started by RunSqlite; Stop waits on its wait handle, and
        /// it stays null until Start has launched the consumer.
        /// </summary>
        private static IAsyncResult dequeueAsyncResult;
        #endregion

        #region Static Constructor
        static LogManager()
        {
            // The log folder is placed beside the assembly file rather than in the process working
            // directory.
            string applicationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string logFolder = Path.Combine(applicationPath, "CityInterfaceAgent_Log");

            // A failure to create the folder is swallowed and the path is still set; the error
            // shows up later when InitializeSqlite opens the database and reports it.
            try
            {
                if (!Directory.Exists(logFolder))
                    Directory.CreateDirectory(logFolder);
            }
            catch { }

            _dbPath = Path.Combine(logFolder, "Log.db");
        }
        #endregion

        #region Public Methods
        public static void Start()
        {
            try
            {
                // InitializeSqlite already reports its own errors and returns false; this catch
                // handles anything that escapes it, leaving _avalible false so Append ignores
                // rows.
                _avalible = InitializeSqlite(_dbPath);
            }
            catch (Exception ex)
            {
                TraceManager.WriteLogFile(new TraceItem()
                {
                    Level = TraceType.Error,
                    Message = "初始化日志数据库失败: " + ex.Message,
                    Time = DateTime.Now
                });

                return;
            }

            // The consumer is started only after the table exists, so Append accepts rows only
            // when a loop is running to drain them.
            if (_avalible)
                RunSqlite();
        }

        public static void Stop()
        {
            if (!_avalible)
                return;

            // CompleteAdding lets the consumer write the rows still queued and then leave its
            // loop, and WaitOne blocks until it has. Append after this is a no-op.
            _avalible = false;
            loggerQueue.CompleteAdding();
            dequeueAsyncResult.AsyncWaitHandle.WaitOne();
        }

        /// <summary>
        /// Copies the arguments into a LoggerRow and queues it without touching the database, so
        /// the caller's cost is one queue insert.
        /// </summary>
        public static void Append(DateTime time, string hostName, string requestCode, string data, int sessionId, int responseLength, string processResult, double recieveCost, double waitCost, double processCost, double sendCost, double totalCost, string requestText, string errorMessage)
        {
            if (!_avalible)
                return;

            // The rejected row is discarded and not reported anywhere; with 4097 rows already
            // pending, the call returns without queuing.
            if (loggerQueue.Count > 4096)
                return; //丢弃日志以免阻塞Fcgi进程

            loggerQueue.Add(new LoggerRow()
            {
                Time = time,
                HostName = hostName,
                RequestCode = requestCode,
                Data = data,
                SessionId = sessionId,
                ResponseLength = responseLength,
                ProcessResult = processResult,
                RecieveCost = recieveCost,
                WaitCost = waitCost,
                ProcessCost = processCost,
                SendCost = sendCost,
                TotalCost = totalCost,
                RequestText = requestText,
                ErrorMessage = errorMessage
            });
        }

        /// <summary>
        /// Returns an unopened connection that the caller owns and must dispose; OpenDbConnection
        /// is the variant that also opens it.
        /// </summary>
        public static SQLiteConnection CreateDbConnection()
        {
            // Enlist=False: under Mono a WCF call leaves an ambient transaction on its thread, which would hold the database locked.
            return new SQLiteConnection(String.Format("Data Source={0};Enlist=False", _dbPath));
        }

        /// <summary>
        /// The caller must dispose the returned open connection.
        /// </summary>
        public static SQLiteConnection OpenDbConnection()
        {
            var connection = CreateDbConnection();
            connection.Open();
            return connection;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Plain carrier for one queued row; the INSERT binds each field to its column by named
        /// parameter, so field order does not matter.
        /// </summary>
        private class LoggerRow
        {
            public DateTime Time;
            public string HostName;
            public string RequestCode;
            public string Data;
            public int SessionId;
            public string ProcessResult;
            public int ResponseLength;
            public double RecieveCost;
            public double WaitCost;
            public double ProcessCost;
            public double SendCost;
            public double TotalCost;
            public string RequestText;
            public string ErrorMessage;
        }

        /// <summary>
        /// Opens the database, which creates the file if it does not exist. It then looks up a
        /// table named MAIN in sqlite_master and creates the table and its index only when the
        /// table is missing. It returns true on success and reports the error and returns false on
        /// any exception.
        /// </summary>
        private static bool InitializeSqlite(string dbPath)
        {
            try
            {
                using (var connection = CreateDbConnection())
                {
                    connection.Open();

                    var exists = false;
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT NAME FROM sqlite_master WHERE type='table' AND NAME = 'MAIN'";
                        // ExecuteScalar gives null when no row matches, so a non-null result means
                        // the table is already there.
                        exists = command.ExecuteScalar() != null;
                    }

                    if (!exists)
                    {
                        using (var command = connection.CreateCommand())
                        {
                            // An existing MAIN table is never altered, so a column added here only
                            // reaches newly created database files.
                            command.CommandText = "CREATE TABLE 'MAIN' ('ID' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,'请求时间'  INT64,'主机名称'  TEXT,'请求指令'  TEXT,'请求数据'  TEXT,'处理线程'  INTEGER,'返回结果'  TEXT,'返回字节'  INTEGER,'接收耗时'  REAL,'等待耗时'  REAL,'处理耗时'  REAL,'回传耗时'  REAL,'返回耗时'  REAL,'请求文本'  TEXT,'异常信息'  TEXT)";
                            command.ExecuteNonQuery();
                        }

                        using (var command = connection.CreateCommand())
                        {
                            // The index is created only together with the table, so an existing
                            // database keeps whatever indexes it already has.
                            command.CommandText = "CREATE INDEX 'IDX_REQUEST_TIME' ON 'MAIN' ('请求时间' DESC)";
                            command.ExecuteNonQuery();
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                TraceManager.WriteLogFile(new TraceItem()
                {
                    Level = TraceType.Error,
                    Message = "初始化日志数据库失败: " + ex.Message,
                    Time = DateTime.Now
                });

                return false;
            }
        }

        /// <summary>
        /// Runs the consumer loop asynchronously through the delegate's BeginInvoke and keeps the
        /// IAsyncResult so that Stop can wait for it.
        /// </summary>
        private static void RunSqlite()
        {
            var task = new Action(() =>
            {
                try
                {
                    // A single connection stays open for the whole life of the consumer and is
                    // disposed when the loop ends.
                    using (var connection = CreateDbConnection())
                    {
                        connection.Open();

                        // The enumeration blocks while the queue is empty and ends only after
                        // CompleteAdding has been called and every queued row has been taken.
                        foreach (var row in loggerQueue.GetConsumingEnumerable())
                        {
                            // A failed insert is reported and the loop moves on to the next row,
                            // so one bad row does not stop logging.
                            try
                            {
                                using (var command = connection.CreateCommand())
                                {
                                    command.CommandText = String.Format("INSERT INTO MAIN (请求时间, 主机名称, 请求指令, 请求数据, 处理线程, 返回结果, 返回字节, 接收耗时, 等待耗时, 处理耗时, 回传耗时, 返回耗时, 请求文本, 异常信息)VALUES (@请求时间, @主机名称, @请求指令, @请求数据, @处理线程, @返回结果, @返回字节, @接收耗时, @等待耗时, @处理耗时, @回传耗时, @返回耗时, @请求文本, @异常信息)");

                                    // The time is stored as DateTime ticks in 100-nanosecond
                                    // units, so a reader restores it with new DateTime(ticks).
                                    command.Parameters.AddWithValue("@请求时间", row.Time.Ticks);
                                    // HostName is passed as given, while the other text fields
                                    // below replace null with an empty string.
                                    command.Parameters.AddWithValue("@主机名称", row.HostName);
                                    command.Parameters.AddWithValue("@请求指令", row.RequestCode ?? "");
                                    command.Parameters.AddWithValue("@请求数据", row.Data ?? "");
                                    command.Parameters.AddWithValue("@处理线程", row.SessionId);
                                    command.Parameters.AddWithValue("@返回结果", row.ProcessResult ?? "");
                                    command.Parameters.AddWithValue("@返回字节", row.ResponseLength);
                                    command.Parameters.AddWithValue("@接收耗时", row.RecieveCost);
                                    command.Parameters.AddWithValue("@等待耗时", row.WaitCost);
                                    command.Parameters.AddWithValue("@处理耗时", row.ProcessCost);
                                    command.Parameters.AddWithValue("@回传耗时", row.SendCost);
                                    command.Parameters.AddWithValue("@返回耗时", row.TotalCost);
                                    command.Parameters.AddWithValue("@请求文本", row.RequestText ?? "");
                                    command.Parameters.AddWithValue("@异常信息", row.ErrorMessage ?? "");

                                    command.ExecuteNonQuery();
                                }
                            }
                            catch (Exception ex)
                            {
                                TraceManager.WriteLogFile(new TraceItem()
                                {
                                    Level = TraceType.Error,
                                    Message = "在日志数据库 " + _dbPath + " 中插入日志时发生异常: " + ex.Message,
                                    Time = DateTime.Now
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // If the connection cannot be opened, the delegate returns after reporting the
                    // error, so the wait in Stop still completes.
                    TraceManager.WriteLogFile(new TraceItem()
                    {
                        Level = TraceType.Error,
                        Message = "连接日志数据库 " + _dbPath + " 时发生异常: " + ex.Message,
                        Time = DateTime.Now
                    });
                }
            });

            dequeueAsyncResult = task.BeginInvoke(null, null);
        }
        #endregion
    }
}
