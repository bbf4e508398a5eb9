/*
 * Keeps one FilePreviewWatcher for each folder that should be watched for previews. Start builds
 * the set, scans each watched folder once, then arms a one-shot timer that rebuilds the set every
 * five minutes. The set is the CityTemp and BufFile folders found under every enumerated site plus
 * the configured include folders, minus excluded ones. Watchers are added and removed to match it,
 * with paths compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace TaldaLor.CityInterfaceAgent
{
	//多目录文件监视管理器
	public static class FilePreviewWatchManager
	{
		#region 属性和变量
		private static List<FilePreviewWatcher> _watchers = new List<FilePreviewWatcher>();
		#endregion

		#region 静态公开方法
		public static void Start()
		{
			TraceManager.Info("正在启动 文件监视", "预览");
			Stopwatch sw = Stopwatch.StartNew();
			try
			{
				UpdateWatchers();
			}
			catch (Exception ex)
			{
				TraceManager.Warn("启动 文件监视 时发生异常：" + ex.Message, "预览");
				TraceManager.Debug(ex.StackTrace, "预览");
				// Logged after any startup failure; they point at the IIS 6 compatibility features
				// to check on those Windows versions.
				TraceManager.Warn("Win 7 请检查 “控制面板”->“程序和功能”->面板左侧“打开或关闭windows功能”->“Internet信息服务”->“Web管理工具”->“IIS 6管理兼容性”->“IIS 元数据库和IIS 6配置兼容性” 是否已安装。", "预览");
				TraceManager.Warn("Windows Server 2008 R2 请检查 “控制面板”->“程序和功能”->面板左侧“打开或关闭windows功能”->面板左侧“角色”->“Web服务器(IIS)”栏->“添加角色服务”->“管理工具”->“IIS 6管理兼容性”->“IIS 元数据库和IIS 6配置兼容性” 是否已安装。", "预览");
			}
			TraceManager.Debug(string.Format("启动成功, 耗时 {0} ms", sw.Elapsed.TotalMilliseconds), "预览");
			// The scan runs only here at startup; watchers added by later rebuilds get live events
			// but no initial scan.
			foreach (FilePreviewWatcher fpw in _watchers)
			{
				fpw.Scan(FilePreviewConfig.EnablePreconversion);
			}
			// 5000 * 60 ms is 300,000 ms, or five minutes. The period is Infinite, so the timer
			// fires once and OnUpdate re-arms it.
			_timerUpdate = new Timer(OnUpdate, null, 5000 * 60, Timeout.Infinite);
		}
		public static void Stop()
		{
			if (_timerUpdate != null)
				_timerUpdate.Dispose();
			foreach (FilePreviewWatcher fpw in _watchers)
				fpw.Dispose();
			_watchers.Clear();
		}
		private static Timer _timerUpdate;
		/// <summary>
		/// Because the timer is disposed and re-created each round, the next update is scheduled
		/// only after this one ends, so rebuilds never overlap.
		/// </summary>
		private static void OnUpdate(object state)
		{
			_timerUpdate.Dispose();
			try
			{
				UpdateWatchers();
			}
			catch (Exception ex)
			{
				TraceManager.Warn("更新 文件监视 时发生异常：" + ex.Message, "预览");
			}
			_timerUpdate = new Timer(OnUpdate, null, 5000 * 60, Timeout.Infinite);
		}
		#endregion

		#region 静态方法
		private static void UpdateWatchers()
		{
			List<string> joins = new List<string>();
			//搜集必须加入侦测的站点目录
			foreach (SiteInfo si in Utilties.EnumSiteInfo())
			{
				// Only folders that exist at rebuild time are added; a folder created later is
				// picked up at the next five-minute rebuild.
				string cityTemp = Path.Combine(si.PhysicalPath, @"CityTemp");
				if (Directory.Exists(cityTemp))
					joins.Add(cityTemp);
				string bufFile = Path.Combine(si.PhysicalPath, @"BufFile");
				if (Directory.Exists(bufFile))
					joins.Add(bufFile);
			}
			//排除不需要预览侦测的站点目录
			List<string> watchFolders = new List<string>();
			// watchFolders collects the folders that are kept, meaning those not
			// excluded by configuration.
			foreach (string folder in joins.Concat(FilePreviewConfig.IncludeFolders))
			{
				if (FilePreviewConfig.IsFolderExcluded(folder))
					continue;
				watchFolders.Add(folder);
			}
			//停止不再需要侦测的站点目录
			foreach (FilePreviewWatcher fpw in _watchers.ToArray())
			{
				if (watchFolders.Any((s) => string.Compare(s, fpw.WatchPath, true) == 0))
					continue;
				_watchers.Remove(fpw);
				TraceManager.Info("停止监视文件夹：" + fpw.WatchPath, "预览");
				fpw.Dispose();
			}
			//启动需要侦测的站点目录
			foreach (string folder in watchFolders)
			{
				// The addition pass compares paths case-insensitively too.
				if (_watchers.Any((fpw) => string.Compare(fpw.WatchPath, folder, true) == 0))
					continue;
				_watchers.Add(FilePreviewWatcher.Start(folder));
				TraceManager.Info("开始监视文件夹：" + folder, "预览");
			}
		}
		#endregion
	}
}
