/*
 * A background STA thread takes requests from FilePreviewQueue and converts each one by file type:
 * Office COM automation for Word, Excel and PowerPoint, System.Drawing thumbnails for images, and
 * the external pdf2swf and lame tools for PDF and WAV. Every attempt is logged through
 * FilePreviewLogManager and then reported to the queue with Done or Fail. Start and Stop toggle
 * _isRunning, and Stop also wakes the idle wait. A conversion counts as a success only if the
 * preview file exists afterwards.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Microsoft.VisualBasic;

namespace TaldaLor.CityInterfaceAgent
{
	//文件预览转换：依次取出预览队列中的请求，按文件类型生成预览文件，并记入预览日志
	public static class FilePreviewConverter
	{
		#region 属性和变量
		/// <summary>
		/// Lets Stop wake the loop out of its 200 ms idle wait at once.
		/// </summary>
		private static AutoResetEvent _kickIdle = new AutoResetEvent(false);
		private static Thread _thread;
		/// <summary>
		/// The loop checks this only between requests, so a conversion already in progress runs to
		/// the end.
		/// </summary>
		private static bool _isRunning = false;
		#endregion

		#region 静态公开方法
		public static void Start()
		{
			if (_isRunning)
				return;
			TraceManager.Info("正在启动 预览转换", "预览");
			_isRunning = true;
			_thread = new Thread(Run) { IsBackground = true, Name = "预览转换" };
			//Office 自动化需要 STA 线程
			_thread.SetApartmentState(ApartmentState.STA);
			_thread.Start();
		}
		public static void Stop()
		{
			if (!_isRunning)
				return;
			TraceManager.Info("正在停止 预览转换", "预览");
			_isRunning = false;
			_kickIdle.Set();
			// Waits up to 5 s. A longer conversion keeps running on its background thread, which
			// does not hold the process open.
			_thread.Join(5000);
		}
		#endregion

		#region 静态方法
		private static void Run()
		{
			while (_isRunning)
			{
				FilePreviewState fps = FilePreviewQueue.Begin();
				if (fps == null)
				{
					//队列为空，稍后再取
					_kickIdle.WaitOne(200);
					continue;
				}
				Convert(fps);
			}
		}
		private static void Convert(FilePreviewState fps)
		{
			FilePreviewType type = FilePreviewSupport.GetPreviewType(fps.FilePath);
			FilePreviewLog log = new FilePreviewLog() { Time = DateTime.Now, Type = FilePreviewSupport.GetPreviewTypeName(type), SourceFile = fps.FilePath, PreviewFile = fps.PreviewPath, Status = "正在转换" };
			// The log entry is written as 正在转换 before any work starts, so conversions in progress
			// are visible; it is updated by logId afterwards.
			long logId = FilePreviewLogManager.Append(log);
			TraceManager.Debug("开始转换: " + fps.FilePath, "预览");
			Stopwatch sw = Stopwatch.StartNew();
			Exception error = null;
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(fps.PreviewPath));
				//删除过期的预览文件，转换后不存在预览文件即为失败
				if (File.Exists(fps.PreviewPath))
					File.Delete(fps.PreviewPath);
				// Unknown matches no case, so no preview file appears and the request is recorded
				// as 失败.
				switch (type)
				{
					case FilePreviewType.Word:
						ConvertWord(fps.FilePath, fps.PreviewPath);
						break;
					case FilePreviewType.Excel:
						ConvertExcel(fps.FilePath, fps.PreviewPath);
						break;
					case FilePreviewType.PowerPoint:
						ConvertPowerPoint(fps.FilePath, fps.PreviewPath);
						break;
					case FilePreviewType.Image:
						ConvertImage(fps.FilePath, fps.PreviewPath);
						break;
					case FilePreviewType.Pdf:
						RunTool("pdf2swf", string.Format("\"{0}\" -o \"{1}\" -f -T 9 -q", fps.FilePath, fps.PreviewPath));
						break;
					case FilePreviewType.Wav:
						RunTool("lame", string.Format("--quiet \"{0}\" \"{1}\"", fps.FilePath, fps.PreviewPath));
						break;
				}
				log.Status = File.Exists(fps.PreviewPath) ? "成功" : "失败";
				if (!File.Exists(fps.PreviewPath))
					error = new Exception("转换失败，没有生成预览文件：" + fps.PreviewPath);
			}
			catch (Exception ex)
			{
				log.Status = "异常";
				error = ex;
			}
			//先更新日志，再通知等待预览的请求
			log.Cost = sw.Elapsed.TotalMilliseconds;
			if (error != null)
				log.Exception = error.Message;
			FilePreviewLogManager.Update(logId, log);
			if (error == null)
			{
				TraceManager.Info(string.Format("转换成功: {0}, 耗时 {1} ms", fps.FilePath, log.Cost), "预览");
				FilePreviewQueue.Done(fps);
			}
			else
			{
				TraceManager.Warn(string.Format("转换{0}: {1}, {2}", log.Status, fps.FilePath, error.Message), "预览");
				// The error is attached to the state before Fail is called.
				fps.Exception = error;
				FilePreviewQueue.Fail(fps);
			}
		}
		private static void ConvertWord(string filePath, string previewPath)
		{
			dynamic word = Interaction.CreateObject("Word.Application");
			try
			{
				word.Visible = false;
				// The positional arguments are the file, ConfirmConversions false and ReadOnly
				// true.
				dynamic document = word.Documents.Open(filePath, false, true);
				document.ExportAsFixedFormat(previewPath, 17); //wdExportFormatPDF
				document.Close(false);
			}
			finally
			{
				// Quitting inside finally means a failed open or export does not leave a hidden
				// Word instance running; false discards any changes.
				word.Quit(false);
			}
		}
		private static void ConvertExcel(string filePath, string previewPath)
		{
			dynamic excel = Interaction.CreateObject("Excel.Application");
			try
			{
				excel.Visible = false;
				// Suppresses prompts that would otherwise block the invisible Excel instance.
				excel.DisplayAlerts = false;
				dynamic workbook = excel.Workbooks.Open(filePath);
				workbook.SaveAs(previewPath, 44); //xlHtml
				workbook.Close(false);
			}
			finally
			{
				excel.Quit();
			}
		}
		private static void ConvertPowerPoint(string filePath, string previewPath)
		{
			dynamic powerPoint = Interaction.CreateObject("PowerPoint.Application");
			try
			{
				//只读、无标题、无窗口打开
				dynamic presentation = powerPoint.Presentations.Open(filePath, -1, 0, 0);
				presentation.SaveAs(previewPath, 32); //ppSaveAsPDF
				presentation.Close();
			}
			finally
			{
				powerPoint.Quit();
			}
		}
		private static void ConvertImage(string filePath, string previewPath)
		{
			//缩略图宽度不超过 1024，小图保持原宽度
			int width;
			using (Image image = Image.FromFile(filePath))
				width = Math.Min(image.Width, 1024);
			Thumbnail.MakeByWidth(filePath, previewPath, width);
		}
		private static void RunTool(string fileName, string arguments)
		{
			ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, CreateNoWindow = true, RedirectStandardError = true };
			using (Process process = Process.Start(psi))
			{
				// stderr is read to the end before WaitForExit. Waiting first could deadlock if
				// the tool filled the redirected pipe.
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
					throw new Exception(string.Format("{0} 返回 {1}: {2}", Path.GetFileName(fileName), process.ExitCode, error.Trim()));
			}
		}
		#endregion
	}
}
