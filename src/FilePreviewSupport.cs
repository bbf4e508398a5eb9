/*
 * Decides which files get previews and of what kind. A fixed table maps lowercase extensions to
 * preview types, and the dotted extension list and "*.ext" filter patterns are derived from it on
 * each access. IsFileValid chains the single checks in order: supported, not temporary, not
 * locked, not empty. The watcher also calls the single checks on bare file names, where the file
 * may no longer exist.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;

namespace TaldaLor.CityInterfaceAgent
{
	public class FilePreviewSupport
	{
		public static readonly FilePreviewTypeExt[] SupportTypes = new[]
		{
			new FilePreviewTypeExt() { Type=FilePreviewType.Word, Extention = "rtf" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Word, Extention = "doc" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Word, Extention = "docx" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Excel, Extention = "csv" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Excel, Extention = "xls" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Excel, Extention = "xlsx" },
			new FilePreviewTypeExt() { Type=FilePreviewType.PowerPoint, Extention = "ppt" },
			new FilePreviewTypeExt() { Type=FilePreviewType.PowerPoint, Extention = "pptx" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Image, Extention = "bmp" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Image, Extention = "jpg" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Image, Extention = "jpeg" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Image, Extention = "png" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Image, Extention = "gif" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Pdf, Extention = "pdf" },
			new FilePreviewTypeExt() { Type=FilePreviewType.Wav, Extention = "wav" }
		};
		public static string[] SupportExtentions
		{
			get
			{
				// Builds a new array on every read; for example "docx" becomes ".docx", and
				// Filters then turns that into "*.docx".
				return SupportTypes.Select((s) => "." + s.Extention).ToArray();
			}
		}
		public static string[] Filters
		{
			get
			{
				return SupportExtentions.Select((s => "*" + s)).ToArray();
			}
		}
		#region 工具方法
		public static FilePreviewType GetPreviewType(string filePath)
		{
			string extention = Path.GetExtension(filePath).ToLower();
			// Matching is exact against the lowercase table entries: "A.DOCX" gives ".docx", then
			// "docx", then Word. A name with no extension yields an empty string and Unknown.
			FilePreviewTypeExt type = SupportTypes.FirstOrDefault((s) => s.Extention == extention.TrimStart(new char[] { '.' }));
			if (type == null)
				return FilePreviewType.Unknown;
			else
				return type.Type;
		}
		public static string GetPreviewTypeName(FilePreviewType type)
		{
			switch (type)
			{
				case FilePreviewType.Word:
					return "Word";
				case FilePreviewType.Excel:
					return "Excel";
				case FilePreviewType.PowerPoint:
					return "PPT";
				case FilePreviewType.Image:
					return "图片";
				case FilePreviewType.Pdf:
					return "PDF";
				case FilePreviewType.Wav:
					return "MP3";
				default:
					return "未知";
			}
		}
		/// <summary>
		/// Names starting with "~$", as Office owner files do, or with a dot count as temporary.
		/// Works on a bare name or a full path.
		/// </summary>
		public static bool IsFileTemporary(string filePath)
		{
			string name = Path.GetFileName(filePath);
			if (name.StartsWith("~$"))
				return true;
			if (name.StartsWith("."))
				return true;
			return false;
		}
		public static bool IsFileSupported(string filePath)
		{
			// A name ending in _civbak before its extension is rejected whatever the extension is.
			if (Path.GetFileNameWithoutExtension(filePath).EndsWith("_civbak"))
				return false;
			string extension = Path.GetExtension(filePath).ToLower();
			// When image compression is on and the watcher is off, only .jpg files pass, even
			// though other types are listed.
			if (FilePreviewConfig.EnableImageCompress && !FilePreviewConfig.EnableWatcher && extension != ".jpg")
				return false;
			return SupportExtentions.Contains(extension);
		}
		public static bool IsFileEmpty(string filePath)
		{
			FileInfo fi = new FileInfo(filePath);
			if (fi.Length < 1)
				return true;
			return false;
		}

		private const int OF_READWRITE = 2;
		private const int OF_SHARE_DENY_NONE = 64;
		private static readonly IntPtr HFILE_ERROR = new IntPtr(-1);
		[DllImport("kernel32.dll")]
		private static extern IntPtr _lopen(string lpPathName, int iReadWrite);
		[DllImport("kernel32.dll")]
		private static extern bool CloseHandle(IntPtr hObject);
		/// <summary>
		/// _lopen asks for read-write access with no sharing restriction. Any failure, including a
		/// missing file, counts as in use; on success the handle is closed at once.
		/// </summary>
		public static bool IsFileInUse(string filePath)
		{
			IntPtr ip = _lopen(filePath, OF_READWRITE | OF_SHARE_DENY_NONE);
			if (ip == HFILE_ERROR)
				return true;
			CloseHandle(ip);
			return false;
		}
		/// <summary>
		/// The in-use check runs before the size check, so a missing file is rejected there and
		/// never reaches FileInfo.Length, which throws for a missing file.
		/// </summary>
		public static bool IsFileValid(string filePath)
		{
			if (!IsFileSupported(filePath))
				return false;
			if (IsFileTemporary(filePath))
				return false;
			if (IsFileInUse(filePath))
				return false;
			if (IsFileEmpty(filePath))
				return false;
			return true;
		}
		#endregion
	}

	public class FilePreviewTypeExt
	{
		public FilePreviewType Type;
		public string Extention;
	}
}
