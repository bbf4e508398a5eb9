/*
 * Keeps a SQLite log of file preview requests in a MAIN table, stored in a CityInterfaceAgent_Log
 * folder beside the running assembly. The static constructor fixes the database path and creates
 * the table and its index if they are missing; the result sets a flag that Append and Update check
 * before touching the database. Append inserts a row and returns its new ID, which Update later
 * uses to overwrite that same row. Each call opens and disposes its own connection, and failures
 * are logged as warnings instead of thrown.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Data.Common;

namespace TaldaLor.CityInterfaceAgent
{
	public static class FilePreviewLogManager
	{
		private static string _dbPath;
		/// <summary>
		/// Set only by InitializeSqlite; while it is false, Append returns 0 and Update returns
		/// false without opening the database.
		/// </summary>
		private static bool _avalible;
		public static string DbPath { get { return _dbPath; } }
		static FilePreviewLogManager()
		{
			_avalible = false;
			// The log folder sits next to the executing assembly's file. Errors while creating it
			// are swallowed here; if the folder is still missing, opening the database fails
			// during initialization and the flag stays false.
			string dataDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			string dbDir = Path.Combine(dataDir, "CityInterfaceAgent_Log");
			try
			{
				if (!Directory.Exists(dbDir))
					Directory.CreateDirectory(dbDir);
			}
			catch { }
			_dbPath = Path.Combine(dbDir, "FilePreviewLog.db");
			InitializeSqlite();
		}
		/// <summary>
		/// Can be called again to retry. The flag is cleared first, so writes are skipped until
		/// initialization succeeds.
		/// </summary>
		public static bool InitializeSqlite()
		{
			_avalible = false;
			try
			{
				_avalible = InitializeSqlite(_dbPath);
			}
			catch(Exception ex)
			{
				TraceManager.Warn(string.Format("初始化文件预览日志数据库失败: {0}", ex.Message), "定时");
			}
			return _avalible;
		}

		public static long Append(FilePreviewLog log)
		{
			if (!_avalible)
				return 0;
			try
			{
				using(var connection = OpenDbConnection())
				{
					using (var command = connection.CreateCommand())
					{
						// The insert and last_insert_rowid() run in one command on the same
						// connection, so the scalar is the ID of this row. AUTOINCREMENT IDs start
						// at 1, so the 0 returned when unavailable or on failure never matches a
						// real row.
						command.CommandText = string.Format(@"INSERT INTO MAIN (请求时间, 类型, 原文件, 预览文件, 状态, 耗时, 异常信息)"
							+ @"VALUES (@请求时间, @类型, @原文件, @预览文件, @状态, @耗时, @异常信息);"
							+ @"SELECT last_insert_rowid();");
						// Time is stored as DateTime ticks in the BIGINT column, so readers must
						// rebuild it with new DateTime(ticks).
						command.Parameters.AddWithValue("@请求时间", log.Time.Ticks);
						command.Parameters.AddWithValue("@类型", log.Type);
						command.Parameters.AddWithValue("@原文件", log.SourceFile);
						command.Parameters.AddWithValue("@预览文件", log.PreviewFile);
						command.Parameters.AddWithValue("@状态", log.Status);
						command.Parameters.AddWithValue("@耗时", log.Cost);
						command.Parameters.AddWithValue("@异常信息", log.Exception);
						return Convert.ToInt64(command.ExecuteScalar());
					}
				}
			}
			catch (Exception ex)
			{
				TraceManager.Warn(string.Format(@"在文件预览日志数据库 {0} 中插入日志时发生异常: {1}", _dbPath, ex.Message), "定时");
				return 0;
			}
		}
		/// <summary>
		/// Overwrites every column of the row with the given ID. The affected-row count is not
		/// checked, so it returns true even when no row has that ID.
		/// </summary>
		public static bool Update(long id, FilePreviewLog log)
		{
			if (!_avalible)
				return false;
			try
			{
				using (var connection = OpenDbConnection())
				{
					using (var command = connection.CreateCommand())
					{
						command.CommandText = @"UPDATE MAIN";
						command.CommandText += "\n" + @"set 请求时间 = @请求时间";
						command.CommandText += "\n" + @", 类型 = @类型";
						command.CommandText += "\n" + @", 原文件 = @原文件";
						command.CommandText += "\n" + @", 预览文件 = @预览文件";
						command.CommandText += "\n" + @", 状态 = @状态";
						command.CommandText += "\n" + @", 耗时 = @耗时";
						command.CommandText += "\n" + @", 异常信息 = @异常信息";
						command.CommandText += "\n" + @"where ID = @ID";
						command.Parameters.AddWithValue("@ID", id);
						command.Parameters.AddWithValue("@请求时间", log.Time.Ticks);
						command.Parameters.AddWithValue("@类型", log.Type);
						command.Parameters.AddWithValue("@原文件", log.SourceFile);
						command.Parameters.AddWithValue("@预览文件", log.PreviewFile);
						command.Parameters.AddWithValue("@状态", log.Status);
						command.Parameters.AddWithValue("@耗时", log.Cost);
						command.Parameters.AddWithValue("@异常信息", log.Exception);
						command.ExecuteNonQuery();
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				TraceManager.Warn(string.Format(@"在文件预览日志数据库 {0} 中更新日志时发生异常: {1}", _dbPath, ex.Message), "定时");
				return false;
			}
		}

		public static SQLiteConnection CreateDbConnection()
		{
			// Enlist=False: under Mono a WCF call leaves an ambient transaction on its thread, which would hold the database locked.
			return new SQLiteConnection(string.Format(@"Data Source={0};Enlist=False", _dbPath));
		}
		/// <summary>
		/// The caller owns the returned open connection and must dispose it.
		/// </summary>
		public static SQLiteConnection OpenDbConnection()
		{
			SQLiteConnection connection = CreateDbConnection();
			connection.Open();
			return connection;
		}

		private static bool InitializeSqlite(string dbPath)
		{
			try
			{
				using (var connection = CreateDbConnection())
				{
					connection.Open();
					//检查和创建表结构
					bool exist = false;
					using (var command = connection.CreateCommand())
					{
						// sqlite_master lists the database's tables; a non-null scalar means MAIN
						// already exists.
						command.CommandText = @"SELECT NAME FROM sqlite_master WHERE type='table' AND NAME = 'MAIN'";
						exist = command.ExecuteScalar() != null;
					}
					// The table and its index are created together, and only when MAIN is absent,
					// so an existing table is never altered here.
					if (!exist)
					{
						//创建主表
						using (var command = connection.CreateCommand())
						{
							command.CommandText = @"CREATE TABLE 'MAIN' ('ID' INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,"
										+ @"'请求时间'  BIGINT,"
										+ @"'类型'     TEXT,"
										+ @"'原文件'   TEXT,"
										+ @"'预览文件'  TEXT,"
										+ @"'状态'     TEXT,"
										+ @"'耗时'     REAL,"
										+ @"'异常信息'  TEXT)";
							command.ExecuteNonQuery();
						}
						//创建 请求时间 的索引
						using (var command = connection.CreateCommand())
						{
							command.CommandText = "CREATE INDEX 'IDX_REQUEST_TIME' ON 'MAIN' ('请求时间' DESC)";
							command.ExecuteNonQuery();
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				TraceManager.Warn(string.Format(@"初始化文件预览日志数据库失败: {0}", ex.Message), "定时");
				return false;
			}
		}
	}
}
