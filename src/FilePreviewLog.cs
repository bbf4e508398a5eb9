/*
 * Holds one preview request's time, type, source file, preview file, status, cost and exception
 * text as public fields.
 */
using System;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 文档预览日志。
    /// </summary>
    public class FilePreviewLog
    {
        public DateTime Time;

        public string Type;

        public string SourceFile;

        public string PreviewFile;

        public string Status;

        public double Cost;

        public string Exception;
    }
}
