/*
 * Stores records of timed requests in a SQLite file inside a CityInterfaceAgent_Log folder beside
 * the executing assembly. The static constructor fixes the path and creates the table and index if
 * they are missing. The outcome sets _avalible, which gates Append and Update, so a failed setup
 * turns them into no-ops returning 0 or false. Each call opens its own connection, runs one
 * parameterized command and disposes the connection, so no connection is shared between callers.
 * Append returns the new row ID, which a caller can later pass to Update to overwrite that row.
 */
using System;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;

namespace TaldaLor.CityInterfaceAgent
{
    public static class TimerRequestLogManager
    {
        static TimerRequestLogManager()
        {
            _avalible = false;
            string processDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string logRootDirectory = Path.Combine(processDirectory, "CityInterfaceAgent_Log");
            try
            {
                // A failure to create the folder is not reported here. If the folder is missing,
                // the failure appears when InitializeSqlite opens the database, which logs it and
                // returns false.
                if (!Directory.Exists(logRootDirectory))
                    Directory.CreateDirectory(logRootDirectory);
            }
            catch
            { }

            _dbPath = Path.Combine(logRootDirectory, "TimerRequestLog.db");
            InitializeSqlite();
        }

        public static string DbPath { get { return _dbPath; } }

        /// <summary>
        /// Public so setup can be retried later. It resets _avalible first, so a failed retry
        /// disables Append and Update even if an earlier attempt had succeeded.
        /// </summary>
        public static bool InitializeSqlite()
        {
            _avalible = false;

            try
            {
                _avalible = InitializeSqlite(_dbPath);
            }
            catch (Exception ex)
            {
                TraceManager.Warn(string.Format("初始化定时请求日志数据库失败: {0}", ex.Message), "定时");
            }

            return _avalible;
        }

        /// <summary>
        /// 往数据库里插入一行
        /// </summary>
        /// <param name="log"></param>
        /// <returns></returns>
        public static long Append(TimerRequestLog log)
        {
            // Returns 0 when logging is unavailable or the insert fails. AUTOINCREMENT row IDs
            // start at 1, so 0 never names a stored row.
            if (!_avalible) return 0;

            try
            {
                using (SQLiteConnection db = OpenDbConnection())
                {
                    using (SQLiteCommand cmd = db.CreateCommand())
                    {
                        // The INSERT and SELECT last_insert_rowid() run as one command on the same
                        // connection, so the scalar read below is the ID of the row just inserted.
                        cmd.CommandText = string.Format(@"INSERT INTO MAIN (
	请求时间,
	站点ID,
	站点名称,
	站点端口,
	站点子目录, 
	站点方案, 
	请求名称, 
	请求方法, 
	请求URL, 
	请求状态, 
	请求字节, 
	请求数据, 
	返回字节, 
	返回数据, 
	返回结果, 
	耗时
)
VALUES
	(
		@请求时间, 
		@站点ID, 
		@站点名称, 
		@站点端口, 
		@站点子目录, 
		@站点方案, 
		@请求名称, 
		@请求方法, 
		@请求URL, 
		@请求状态, 
		@请求字节, 
		@请求数据, 
		@返回字节, 
		@返回数据, 
		@返回结果, 
		@耗时
	);
SELECT
	last_insert_rowid();");

                        // Time is stored as raw DateTime.Ticks (100 ns units), an integer that
                        // sorts in time order and matches the descending index built in
                        // InitializeSqlite.
                        cmd.Parameters.AddWithValue("@请求时间", log.Time.Ticks);
                        cmd.Parameters.AddWithValue("@站点ID", log.SiteID);
                        cmd.Parameters.AddWithValue("@站点名称", log.SiteName);
                        cmd.Parameters.AddWithValue("@站点端口", log.SiteBindings);
                        cmd.Parameters.AddWithValue("@站点子目录", log.SiteSubfolder);
                        cmd.Parameters.AddWithValue("@站点方案", log.SiteSolution);
                        cmd.Parameters.AddWithValue("@请求名称", log.RequestName);
                        cmd.Parameters.AddWithValue("@请求方法", log.RequestMethod);
                        cmd.Parameters.AddWithValue("@请求URL", log.RequestUrl);
                        cmd.Parameters.AddWithValue("@请求状态", log.RequestStatus);
                        // A null payload is stored as a length of 0 and an empty blob rather than
                        // NULL, so each byte-count column agrees with its data column.
                        cmd.Parameters.AddWithValue("@请求字节", log.PostData != null ? log.PostData.Length : 0);
                        cmd.Parameters.AddWithValue("@请求数据", log.PostData != null ? log.PostData : new byte[0]);
                        cmd.Parameters.AddWithValue("@返回字节", log.ResultData != null ? log.ResultData.Length : 0);
                        cmd.Parameters.AddWithValue("@返回数据", log.ResultData != null ? log.ResultData : new byte[0]);
                        cmd.Parameters.AddWithValue("@返回结果", log.ResultText);
                        cmd.Parameters.AddWithValue("@耗时", log.Cost);

                        // Convert.ToInt64 turns the boxed scalar from ExecuteScalar into the row
                        // ID.
                        return Convert.ToInt64(cmd.ExecuteScalar());
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceManager.Warn(string.Format("在定时请求日志数据库 {0} 中插入日志时发生异常: {1}", _dbPath, ex.Message), "定时");
                return 0;
            }
        }

        /// <summary>
        /// 更新数据库中的指定行
        /// </summary>
        /// <param name="log"></param>
        /// <returns></returns>
        public static bool Update(long id, TimerRequestLog log)
        {
            // Returns true once the statement runs, even when no row has the given ID, since the
            // affected-row count from ExecuteNonQuery is not checked.
            if (!_avalible) return false;

            try
            {
                using (SQLiteConnection db = OpenDbConnection())
                {
                    using (SQLiteCommand cmd = db.CreateCommand())
                    {
                        // Each SET entry pairs a column with the parameter of the same name, bound
                        // with the same values Append uses, plus @ID for the WHERE clause.
                        cmd.CommandText = "UPDATE MAIN\n";
                        cmd.CommandText += "set 请求时间 = @请求时间\n";
                        cmd.CommandText += ", 站点ID = @站点ID\n";
                        cmd.CommandText += ", 站点名称 = @站点名称\n";
                        cmd.CommandText += ", 站点端口 = @站点端口\n";
                        cmd.CommandText += ", 站点子目录 = @站点子目录\n";
                        cmd.CommandText += ", 站点方案 = @站点方案\n";
                        cmd.CommandText += ", 请求名称 = @请求名称\n";
                        cmd.CommandText += ", 请求方法 = @请求方法\n";
                        cmd.CommandText += ", 请求URL = @请求URL\n";
                        cmd.CommandText += ", 请求状态 = @请求状态\n";
                        cmd.CommandText += ", 请求字节 = @请求字节\n";
                        cmd.CommandText += ", 请求数据 = @请求数据\n";
                        cmd.CommandText += ", 返回字节 = @返回字节\n";
                        cmd.CommandText += ", 返回数据 = @返回数据\n";
                        cmd.CommandText += ", 返回结果 = @返回结果\n";
                        cmd.CommandText += ", 耗时 = @耗时\n";
                        cmd.CommandText += "where ID = @ID";

                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.Parameters.AddWithValue("@请求时间", log.Time.Ticks);
                        cmd.Parameters.AddWithValue("@站点ID", log.SiteID);
                        cmd.Parameters.AddWithValue("@站点名称", log.SiteName);
                        cmd.Parameters.AddWithValue("@站点端口", log.SiteBindings);
                        cmd.Parameters.AddWithValue("@站点子目录", log.SiteSubfolder);
                        cmd.Parameters.AddWithValue("@站点方案", log.SiteSolution);
                        cmd.Parameters.AddWithValue("@请求名称", log.RequestName);
                        cmd.Parameters.AddWithValue("@请求方法", log.RequestMethod);
                        cmd.Parameters.AddWithValue("@请求URL", log.RequestUrl);
                        cmd.Parameters.AddWithValue("@请求状态", log.RequestStatus);
                        cmd.Parameters.AddWithValue("@请求字节", log.PostData != null ? log.PostData.Length : 0);
                        cmd.Parameters.AddWithValue("@请求数据", log.PostData != null ? log.PostData : new byte[0]);
                        cmd.Parameters.AddWithValue("@返回字节", log.ResultData != null ? log.ResultData.Length : 0);
                        cmd.Parameters.AddWithValue("@返回数据", log.ResultData != null ? log.ResultData : new byte[0]);
                        cmd.Parameters.AddWithValue("@返回结果", log.ResultText);
                        cmd.Parameters.AddWithValue("@耗时", log.Cost);

                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceManager.Warn(string.Format("在定时请求日志数据库 {0} 中更新日志时发生异常: {1}", _dbPath, ex.Message), "定时");
                return false;
            }
        }

        private static string _dbPath;
        private static bool _avalible;

        /// <summary>
        /// Returns an unopened connection; the caller owns it and must dispose it.
        /// </summary>
        public static SQLiteConnection CreateDbConnection()
        {
            // Enlist=False: under Mono a WCF call leaves an ambient transaction on its thread, which would hold the database locked.
            return new SQLiteConnection(string.Format("Data Source={0};Enlist=False", _dbPath));
        }

        /// <summary>
        /// Hands back an open connection that the caller must dispose; Append and Update wrap it in
        /// using.
        /// </summary>
        public static SQLiteConnection OpenDbConnection()
        {
            SQLiteConnection conn = CreateDbConnection();
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Creates the MAIN table and its index only when sqlite_master lists no table of that
        /// name; an existing table is left as it is, whatever its columns.
        /// </summary>
        private static bool InitializeSqlite(string dbPath)
        {
            try
            {
                using (SQLiteConnection conn = CreateDbConnection())
                {
                    conn.Open();

                    bool exists = false;
                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {
                        // ExecuteScalar gives null when the query returns no row, meaning the
                        // table is absent.
                        cmd.CommandText = "SELECT NAME FROM sqlite_master WHERE type='table' AND NAME = 'MAIN'";
                        exists = cmd.ExecuteScalar() != null;
                    }

                    if (!exists)
                    {
                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            // ID is an AUTOINCREMENT key, so IDs are not reused after deletes and
                            // the value Append returns keeps pointing at one row for Update.
                            cmd.CommandText = "CREATE TABLE 'MAIN' ('ID' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,'请求时间'  BIGINT,'站点ID'   INTEGER,'站点名称'  TEXT,'站点端口'  TEXT,'站点子目录' TEXT,'站点方案'  TEXT,'请求名称'   TEXT,'请求方法'   TEXT,'请求URL'   TEXT,'请求状态'  TEXT,'请求字节'  INTEGER,'请求数据'  BLOB,'返回字节'  INTEGER,'返回数据'  BLOB,'返回结果'  TEXT,'是否异常'  BOOLEAN,'耗时'      REAL)";
                            cmd.ExecuteNonQuery();
                        }

                        using (SQLiteCommand cmd = conn.CreateCommand())
                        {
                            // Descending index on the tick column, for queries ordered by request
                            // time.
                            cmd.CommandText = "CREATE INDEX 'IDX_REQUEST_TIME' ON 'MAIN' ('请求时间' DESC)";
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // Any failure, including opening the file, returns false, so the public overload
                // leaves _avalible false.
                TraceManager.Warn(string.Format("初始化定时请求日志数据库失败: {0}", ex.Message), "定时");
                return false;
            }
        }
    }
}
