using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Diagnostics;

namespace TaldaLor.CityInterfaceAgent
{
	//单目录文件监视
	public class FilePreviewWatcher : IDisposable
	{
		#region 属性和变量
		private string _watchPath;
		private bool _v3Mode;
		public string WatchPath { get { return _watchPath; } }
		private Dictionary<string, FileSystemWatcher> _watchers = new Dictionary<string, FileSystemWatcher>();
		#endregion

		#region 构造和工厂方法
		public FilePreviewWatcher(string path)
		{
			_watchPath = path;
			// A watched folder named CityTemp holds one subfolder per site, each with its own
			// Preview folder; other folders keep a single Preview folder at the root.
			_v3Mode = (Path.GetFileName(path).ToLower() == "citytemp");
		}
		public static FilePreviewWatcher Start(string path)
		{
			FilePreviewWatcher fpw = new FilePreviewWatcher(path);
			fpw.Start();
			return fpw;
		}
		#endregion

		#region 公开方法
		public void Start()
		{
			// One FileSystemWatcher per extension filter, each covering subdirectories, so a
			// single file can raise events from exactly one watcher.
			foreach (string filter in FilePreviewSupport.Filters)
			{
				FileSystemWatcher fsw = new FileSystemWatcher();
				fsw.Path = _watchPath;
				fsw.Filter = filter;
				fsw.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
				fsw.IncludeSubdirectories = true;
				fsw.EnableRaisingEvents = true;
				fsw.Created += OnFileCreated;
				fsw.Changed += OnFileChanged;
				fsw.Renamed += OnFileRenamed;
				fsw.Deleted += OnFileDeleted;
				fsw.Error += OnWatcherError;
				_watchers.Add(filter, fsw);
			}
		}
		public void Stop()
		{
			foreach (FileSystemWatcher fsw in _watchers.Values)
			{
				fsw.EnableRaisingEvents = false;
				fsw.Dispose();
			}
			_watchers.Clear();
		}
		/// <summary>
		/// First deletes previews whose source file is gone, then queues sources whose preview is
		/// missing (only with pre-conversion on) or is not newer than the source.
		/// </summary>
		public void Scan(bool allowPreconversion)
		{
			if (!Directory.Exists(_watchPath))
				return;
			Stopwatch sw = Stopwatch.StartNew();
			string[] folders = null;
			//遍历 WatchFolder，查找符合要求的文件，并建立预览需求
			if (_v3Mode)
				folders = Directory.GetDirectories(_watchPath);
			else
				folders = new string[] { _watchPath };
			foreach (string folder in folders)
			{
				//首先清理预览缓存
				string previewRoot = Path.Combine(folder, @"Preview");
				if (Directory.Exists(previewRoot))
				{
					foreach (string previewFile in Directory.GetFiles(previewRoot, "*.*", SearchOption.AllDirectories))
					{
						// Excel's ".files" companion folders have no matching source file and are
						// skipped so they aren't deleted.
						if (previewFile.ToLower().Contains(@".files\"))
						{
							continue;
						}
						// Maps a preview back to its source by stripping the added extension, e.g.
						// Preview\a\b.docx.pdf -> a\b.docx.
						string sourceFile = previewFile.Replace(previewRoot, folder);
						sourceFile = Path.ChangeExtension(sourceFile, null);
						if (File.Exists(sourceFile))
							continue;
						//预览缓存不存在源文件，属于无效缓存，删除
						TraceManager.Debug("无效缓存: " + sourceFile, "预览");
						try
						{
							File.Delete(previewFile);
						}
						catch { }
					}
				}
				//处理文件预览
				if (allowPreconversion || Directory.Exists(previewRoot))
				{
					foreach (string filter in FilePreviewSupport.Filters)
					{
						foreach (string filePath in Directory.GetFiles(folder, filter, SearchOption.AllDirectories))
						{
							try
							{
								if (!FilePreviewSupport.IsFileValid(filePath))
									continue;
								if (IsPathInPreview(filePath))
									continue;
								string previewPath = GetPreviewPath(filePath);
								if (string.IsNullOrWhiteSpace(previewPath))
									continue;
								if (allowPreconversion && !File.Exists(previewPath))
								{
									//预转换允许，预览文件还不存在，则排队执行预览
									if (FilePreviewQueue.AddNew(filePath, previewPath))
										TraceManager.Debug("请求预转: " + filePath, "预览");
									continue;
								}
								else if (File.Exists(previewPath) && File.GetLastWriteTime(previewPath) <= File.GetLastWriteTime(filePath))
								{
									//源文件比预览文件时间新（更改），则排队执行重新预览
									if (FilePreviewQueue.AddNew(filePath, previewPath))
										TraceManager.Debug("缓存过期: " + filePath, "预览");
									continue;
								}
							}
							catch (Exception ex)
							{
								TraceManager.Warn(string.Format("检查缓存时发生异常: {0}", ex.Message), "预览");
								TraceManager.Debug(ex.StackTrace, "预览");
								continue;
							}
						}
					}
				}
			}
		}
		#endregion

		#region 内部方法
		/// <summary>
		/// Mirrors the source under a Preview folder and appends the preview extension, e.g.
		/// root\x\y.doc -&gt; root\Preview\x\y.doc.pdf. Returns "" for unknown types.
		/// </summary>
		private string GetPreviewPath(string fullPath)
		{
			if (_v3Mode)
				return GetPreviewPathV3(fullPath);
			string relativePath = fullPath.Replace(_watchPath, "").TrimStart(new char[] { '\\' });
			string previewRoot = Path.Combine(fullPath.Replace(relativePath, ""), @"Preview");
			string previewPath = Path.Combine(previewRoot, relativePath);
			switch (FilePreviewSupport.GetPreviewType(fullPath))
			{
				case FilePreviewType.Word:
					previewPath += ".pdf";
					break;
				case FilePreviewType.Excel:
					previewPath += ".htm";
					break;
				case FilePreviewType.PowerPoint:
					previewPath += ".pdf";
					break;
				case FilePreviewType.Image:
					previewPath += ".png";
					break;
				case FilePreviewType.Pdf:
					previewPath += ".swf";
					break;
				case FilePreviewType.Wav:
					previewPath += ".mp3";
					break;
				default:
					return "";
			}
			return previewPath;
		}
		/// <summary>
		/// Returns null when the file sits directly in the watch root with no site subfolder;
		/// callers check for null or whitespace.
		/// </summary>
		private string GetPreviewPathV3(string fullPath)
		{
			string relativeFullPath = fullPath.Replace(_watchPath, "").TrimStart(new char[] { '\\' });
			int index = relativeFullPath.IndexOf('\\');
			if (index < 1)
				return null;
			string subFolder = relativeFullPath.Substring(0, index);
			string relativePath = relativeFullPath.Substring(index + 1);
			string previewRoot = Path.Combine(fullPath.Replace(relativeFullPath, ""), subFolder, @"Preview");
			string previewPath = Path.Combine(previewRoot, relativePath);
			switch (FilePreviewSupport.GetPreviewType(fullPath))
			{
				case FilePreviewType.Word:
					previewPath += ".pdf";
					break;
				case FilePreviewType.Excel:
					previewPath += ".htm";
					break;
				case FilePreviewType.PowerPoint:
					previewPath += ".pdf";
					break;
				case FilePreviewType.Image:
					previewPath += ".png";
					break;
				case FilePreviewType.Pdf:
					previewPath += ".swf";
					break;
				case FilePreviewType.Wav:
					previewPath += ".mp3";
					break;
				default:
					return "";
			}
			return previewPath;
		}
		/// <summary>
		/// Stops previews written under Preview from being queued as new sources.
		/// </summary>
		private bool IsPathInPreview(string fullPath)
		{
			if (_v3Mode)
				return IsPathInPreviewV3(fullPath);
			string relativePath = fullPath.Replace(_watchPath, "").TrimStart(new char[] { '\\' });
			return relativePath.ToLower().StartsWith("preview\\");
		}
		private bool IsPathInPreviewV3(string fullPath)
		{
			string relativeFullPath = fullPath.Replace(_watchPath, "").TrimStart(new char[] { '\\' });
			int index = relativeFullPath.IndexOf('\\');
			if (index < 1)
				return false;
			string relativePath = relativeFullPath.Substring(index + 1);
			return relativePath.ToLower().StartsWith("preview\\");
		}
		#endregion

		#region 事件处理
		private void OnFileCreated(object sender, FileSystemEventArgs e)
		{
			if (!FilePreviewSupport.IsFileValid(e.FullPath))
				return;
			if (IsPathInPreview(e.FullPath))
				return;
			ImageCompressManager.Compress(e.FullPath);
			if (FilePreviewQueue.AddNew(e.FullPath, GetPreviewPath(e.FullPath)))
				TraceManager.Info("侦测到新文件: " + e.FullPath, "预览");
		}
		private void OnFileChanged(object sender, FileSystemEventArgs e)
		{
			if (!FilePreviewSupport.IsFileValid(e.FullPath))
				return;
			if (IsPathInPreview(e.FullPath))
				return;
			if (FilePreviewQueue.AddNew(e.FullPath, GetPreviewPath(e.FullPath)))
				TraceManager.Info("侦测到文件修改: " + e.FullPath, "预览");
		}
		/// <summary>
		/// Tries to move the existing preview so it need not be reconverted; on any failure it
		/// falls back to deleting the old preview and treating the new name as a new file.
		/// </summary>
		private void OnFileRenamed(object sender, RenamedEventArgs e)
		{
			if (IsPathInPreview(e.FullPath) || IsPathInPreview(e.OldFullPath))
				return;
			string oldFileName = Path.GetFileName(e.OldFullPath);
			string newFileName = Path.GetFileName(e.FullPath);
			if (FilePreviewSupport.IsFileTemporary(oldFileName) || FilePreviewSupport.IsFileTemporary(newFileName))
				return;
			bool renameSucceed = false;
			if (FilePreviewSupport.IsFileSupported(oldFileName) && FilePreviewSupport.IsFileSupported(newFileName))
			{
				string previewPath = GetPreviewPath(e.FullPath);
				string oldPreviewPath = GetPreviewPath(e.OldFullPath);
				if (File.Exists(oldPreviewPath))
				{
					TraceManager.Debug(string.Format("侦测到文件改名: {0} -> {1}", e.OldFullPath, e.FullPath), "预览");
					try
					{
						switch (Path.GetExtension(previewPath).ToLower())
						{
							// Excel previews come with a ".files" folder, so they are deleted and
							// regenerated rather than moved.
							case ".html":
							case ".htm":
								//文件和文件夹
								File.Delete(oldPreviewPath);
								string oldPreviewFolder = Path.ChangeExtension(oldPreviewPath, ".files");
								if (Directory.Exists(oldPreviewFolder))
									Directory.Delete(oldPreviewFolder, true);
								//不测试改名后的文件夹是否存在，直接加入对新文件的预览
								FilePreviewQueue.AddNew(e.FullPath, previewPath);
								renameSucceed = true;
								break;
							// A PDF preview may have a sibling .swf that must move along with it.
							case ".pdf":
								File.Move(oldPreviewPath, previewPath);
								string oldPreviewSwfFile = Path.ChangeExtension(oldPreviewPath, ".swf");
								string newPreviewSwfFile = Path.ChangeExtension(previewPath, ".swf");
								if (File.Exists(oldPreviewSwfFile))
									File.Move(oldPreviewSwfFile, newPreviewSwfFile);
								renameSucceed = true;
								break;
							default:
								File.Move(oldPreviewPath, previewPath);
								renameSucceed = true;
								break;
						}
					}
					catch
					{
					}
				}
			}
			if (!renameSucceed)
			{
				//改名失败，采用删增方式改名
				OnFileDeleted(sender, new FileSystemEventArgs(WatcherChangeTypes.Deleted, e.OldFullPath, e.OldName));
				OnFileCreated(sender, e);
			}
		}
		/// <summary>
		/// Removes the preview and its companion .files folder or .swf file. Errors are swallowed
		/// so a locked preview does not stop the watcher.
		/// </summary>
		private void OnFileDeleted(object sender, FileSystemEventArgs e)
		{
			if (IsPathInPreview(e.FullPath))
				return;
			string fileName = Path.GetFileName(e.FullPath);
			if (!FilePreviewSupport.IsFileSupported(fileName))
				return;
			if (FilePreviewSupport.IsFileTemporary(fileName))
				return;
			TraceManager.Debug("侦测到文件删除: " + e.FullPath, "预览");
			try
			{
				string previewPath = GetPreviewPath(e.FullPath);
				if (File.Exists(previewPath))
					File.Delete(previewPath);
				switch (Path.GetExtension(previewPath).ToLower())
				{
					case ".html":
					case ".htm":
						//还需要删除Excel预览时的附属文件夹
						string previewFolder = Path.ChangeExtension(previewPath, ".files");
						if (Directory.Exists(previewFolder))
							Directory.Delete(previewFolder, true);
						break;
					case ".pdf":
						string previewSwfPath = Path.ChangeExtension(previewPath, ".swf");
						if (File.Exists(previewSwfPath))
							File.Delete(previewSwfPath);
						break;
					default:
						break;
				}
			}
			catch
			{ }
		}
		private void OnWatcherError(object sender, ErrorEventArgs e)
		{
			TraceManager.Warn(e.GetException().Message, "预览");
			TraceManager.Debug(e.GetException().StackTrace, "预览");
		}
		#endregion

		#region IDisposable 成员
		public void Dispose()
		{
			Stop();
		}
		#endregion
	}
}
