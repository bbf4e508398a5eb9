// Stand-in for Microsoft Office automation (Word.Application, Excel.Application, PowerPoint.Application):
// only the late-bound members FilePreviewConverter calls. Opening reads the source file; saving writes a
// small valid file of the asked format naming the source and its size: a one-page PDF for Word
// (ExportAsFixedFormat 17) and PowerPoint (SaveAs 32), an HTML page for Excel (SaveAs 44).
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace OfficeStandIn
{
    [ProgId("Word.Application"), ComVisible(true)]
    public class WordApplication
    {
        public bool Visible { get; set; }
        public WordDocuments Documents { get; } = new WordDocuments();
        /// <summary>
        /// SaveChanges is ignored and nothing is closed, unlike Word, where Quit ends the process.
        /// </summary>
        public void Quit(object SaveChanges) { }
    }

    [ComVisible(true)]
    public class WordDocuments
    {
        public WordDocument Open(object FileName, object ConfirmConversions, object ReadOnly)
        {
            return new WordDocument { Source = new SourceFile((string)FileName) };
        }
    }

    [ComVisible(true)]
    public class WordDocument
    {
        internal SourceFile Source;
        public void ExportAsFixedFormat(string OutputFileName, int ExportFormat)
        {
            // Only format 17 is accepted here. Word's ExportAsFixedFormat also writes XPS, which
            // this stub refuses with a COMException.
            if (ExportFormat != 17) throw new COMException("不支持的导出格式: " + ExportFormat);
            Pdf.Write(OutputFileName, "Word document", Source);
        }
        public void Close(object SaveChanges) { }
    }

    [ProgId("Excel.Application"), ComVisible(true)]
    public class ExcelApplication
    {
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public ExcelWorkbooks Workbooks { get; } = new ExcelWorkbooks();
        public void Quit() { }
    }

    [ComVisible(true)]
    public class ExcelWorkbooks
    {
        public ExcelWorkbook Open(string Filename)
        {
            return new ExcelWorkbook { Source = new SourceFile(Filename) };
        }
    }

    [ComVisible(true)]
    public class ExcelWorkbook
    {
        internal SourceFile Source;
        public void SaveAs(string Filename, object FileFormat)
        {
            // Only format 44 is written here. Excel's SaveAs also saves workbooks in many other
            // formats, all of which this stub rejects.
            if (Convert.ToInt32(FileFormat) != 44) throw new COMException("不支持的保存格式: " + FileFormat);
            string name = WebUtility.HtmlEncode(Source.Name);
            File.WriteAllText(Filename, "<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"><title>" + name + "</title></head>\r\n<body><table border=\"1\">"
                + "<tr><th>Workbook</th><th>Size (bytes)</th></tr><tr><td>" + name + "</td><td>" + Source.Length + "</td></tr></table></body></html>\r\n", new UTF8Encoding(false));
        }
        public void Close(object SaveChanges) { }
    }

    [ProgId("PowerPoint.Application"), ComVisible(true)]
    public class PowerPointApplication
    {
        public PowerPointPresentations Presentations { get; } = new PowerPointPresentations();
        public void Quit() { }
    }

    [ComVisible(true)]
    public class PowerPointPresentations
    {
        public PowerPointPresentation Open(string FileName, int ReadOnly, int Untitled, int WithWindow)
        {
            return new PowerPointPresentation { Source = new SourceFile(FileName) };
        }
    }

    [ComVisible(true)]
    public class PowerPointPresentation
    {
        internal SourceFile Source;
        public void SaveAs(string FileName, int FileFormat)
        {
            if (FileFormat != 32) throw new COMException("不支持的保存格式: " + FileFormat);
            Pdf.Write(FileName, "PowerPoint presentation", Source);
        }
        public void Close() { }
    }

    internal class SourceFile
    {
        public readonly string Name;
        public readonly long Length;
        public SourceFile(string path)
        {
            if (!File.Exists(path)) throw new COMException("找不到文件: " + path);
            Name = Path.GetFileName(path);
            Length = new FileInfo(path).Length;
        }
    }

    internal static class Pdf
    {
        // One A4 page in Helvetica; characters outside printable ASCII are written as '?'.
        public static void Write(string path, string kind, SourceFile source)
        {
            string text = Escape(kind + ": " + source.Name);
            string content = "BT /F1 16 Tf 72 760 Td (" + text + ") Tj 0 -24 Td (" + source.Length + " bytes) Tj ET";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes(pdf.ToString()));
        }

        private static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c < 32 || c > 126) sb.Append('?');
                else if (c == '(' || c == ')' || c == '\\') sb.Append('\\').Append(c);
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
