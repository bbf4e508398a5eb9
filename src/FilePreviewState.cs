/*
 * One preview job: source path, preview path and any recorded exception.
 */
using System;

namespace TaldaLor.CityInterfaceAgent
{
	public class FilePreviewState
	{
		public string FilePath;
		public string PreviewPath;
		public Exception Exception;
	}
}
