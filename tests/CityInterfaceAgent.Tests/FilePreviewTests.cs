/*
 * Runs the preview pipeline end to end. AgentHost.GetPreview hands a source to the running
 * FilePreviewConverter, waits for the preview, and the result is checked through its leading bytes
 * and its row in the SQLite log. FilePreviewWatcher turns files dropped in a watched folder into
 * previews and removes them again. Each test starts the converter itself; Dispose stops it and
 * then deletes the temporary folder. LogOf reads the newest log row for a source straight from the
 * log database.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    public class FilePreviewTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cia-preview-" + Guid.NewGuid().ToString("N"));

        public FilePreviewTests() { Directory.CreateDirectory(_dir); }

        public void Dispose()
        {
            FilePreviewConverter.Stop();
            Directory.Delete(_dir, true);
        }

        private static void WriteSample(string path)
        {
            switch (Path.GetExtension(path))
            {
                case ".png":
                    // A real 40 by 20 bitmap, so the image conversion has something it can decode.
                    using (var bitmap = new Bitmap(40, 20)) bitmap.Save(path);
                    break;
                case ".pdf":
                    // Minimal PDF-shaped text with a single page object.
                    File.WriteAllText(path, "%PDF-1.4\n1 0 obj << /Type /Page /MediaBox [0 0 612 792] >> endobj\n%%EOF\n");
                    break;
                case ".wav":
                    using (var w = new BinaryWriter(File.Create(path)))
                    {
                        int samples = 8000;
                        // A RIFF WAV header as the format defines it: 36 plus the data size, then
                        // 16-bit mono PCM at 8000 Hz with a byte rate of 16000. The 8000 sine
                        // samples that follow make one second of sound.
                        w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                        w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2);
                        for (int i = 0; i < samples; i++) w.Write((short)(8000 * Math.Sin(i * 0.3)));
                    }
                    break;
                default:
                    // Office extensions get a small text file that begins with "PK".
                    File.WriteAllText(path, "PK sample document");
                    break;
            }
        }

        private static (string Status, double Cost, string Type, string Exception) LogOf(string source)
        {
            using (var connection = FilePreviewLogManager.OpenDbConnection())
            using (var cmd = connection.CreateCommand())
            {
                // ID DESC with LIMIT 1 reads the latest row, so earlier runs against the same
                // source do not interfere.
                cmd.CommandText = "SELECT 状态, 耗时, 类型, 异常信息 FROM MAIN WHERE 原文件 = @f ORDER BY ID DESC LIMIT 1";
                cmd.Parameters.AddWithValue("@f", source);
                using (var dr = cmd.ExecuteReader())
                {
                    Assert.True(dr.Read(), "no log row for " + source);
                    // dr[3] as string turns a DBNull exception column into null.
                    return (dr.GetString(0), dr.GetDouble(1), dr.GetString(2), dr[3] as string);
                }
            }
        }

        // The job: AgentHost.GetPreview queues a file, the worker converts it by type and logs it.
        [Theory]
        [InlineData("a.docx", ".pdf", "Word", "%PDF-")]
        [InlineData("b.xlsx", ".htm", "Excel", "<!DOCTYPE html")]
        [InlineData("c.pptx", ".pdf", "PPT", "%PDF-")]
        [InlineData("d.png", ".png", "图片", "\u0089PNG")]
        [InlineData("e.pdf", ".swf", "PDF", "FWS")]
        [InlineData("f.wav", ".mp3", "MP3", "\u00ff")]
        public void GetPreviewConvertsByType(string name, string ext, string typeName, string magic)
        {
            string source = Path.Combine(_dir, name), preview = Path.Combine(_dir, "Preview", name + ext);
            WriteSample(source);
            FilePreviewConverter.Start();

            // GetPreview returns the preview path once the conversion has finished.
            Assert.Equal(preview, new AgentHost().GetPreview(source, preview, 20000));

            var head = File.ReadAllBytes(preview);
            // Only the first magic.Length bytes are compared with the signature of the format each
            // source type should produce.
            Assert.Equal(magic, Encoding.GetEncoding(28591).GetString(head, 0, magic.Length));
            var log = LogOf(source);
            Assert.Equal(("成功", typeName), (log.Status, log.Type));
            Assert.True(log.Cost > 0);
        }

        // A conversion that throws, or a tool that exits with an error (pdf2swf refuses a .pdf that
        // is not a PDF), is logged 异常 with its message; GetPreview throws for both.
        [Fact]
        public void FailedConversionsThrowAndAreLogged()
        {
            string badImage = Path.Combine(_dir, "bad.png"), badPdf = Path.Combine(_dir, "g.pdf");
            File.WriteAllText(badImage, "not an image");
            File.WriteAllText(badPdf, "not a pdf");
            FilePreviewConverter.Start();
            var host = new AgentHost();

            // An image that cannot be decoded makes the conversion throw. GetPreview passes the
            // failure on, and the log row gets status 异常 with a message.
            Assert.ThrowsAny<Exception>(() => host.GetPreview(badImage, badImage + ".png", 20000));
            Assert.Equal("异常", LogOf(badImage).Status);
            Assert.False(string.IsNullOrEmpty(LogOf(badImage).Exception));

            // pdf2swf exits with code 1. That exit code becomes the exception message, and the
            // same text is stored as the log row's exception.
            var ex = Assert.ThrowsAny<Exception>(() => host.GetPreview(badPdf, badPdf + ".swf", 20000));
            Assert.Contains("pdf2swf 返回 1", ex.Message);
            Assert.Equal(("异常", ex.Message), (LogOf(badPdf).Status, LogOf(badPdf).Exception));
        }

        // The log viewer lists a logged conversion, and each refresh closes the connection it opened.
        [Fact]
        public void LogViewerListsRowsAndClosesItsConnections()
        {
            // Append returns the new row's ID, which the list must then contain.
            var id = FilePreviewLogManager.Append(new FilePreviewLog { Time = DateTime.Now, Type = "Word", SourceFile = Path.Combine(_dir, "v.docx"), PreviewFile = "v.pdf", Status = "成功" });
            // Open connections are counted as opens minus closes before the form exists, and the
            // count must match again after it closes.
            long open = SQLiteConnection.OpenCount - SQLiteConnection.CloseCount;
            using (var form = new FormFilePreviewLog())
            {
                form.Show();
                var list = (ListView)typeof(FormFilePreviewLog).GetField("listViewLog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // The list's Tag becomes a List<int> of row IDs when loading finishes, possibly
                // later. The loop pumps messages for up to 100 times 20 ms.
                for (int i = 0; i < 100 && !(list.Tag is List<int>); i++) { Application.DoEvents(); Thread.Sleep(20); }
                Assert.Contains((int)id, (List<int>)list.Tag);
                // Tag is cleared so the next wait sees the refresh's result and not the first
                // load's.
                list.Tag = null;
                typeof(FormFilePreviewLog).GetMethod("OnRefresh", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                for (int i = 0; i < 100 && !(list.Tag is List<int>); i++) { Application.DoEvents(); Thread.Sleep(20); }
                Assert.Contains((int)id, (List<int>)list.Tag);
                form.Close();
            }
            Assert.Equal(open, SQLiteConnection.OpenCount - SQLiteConnection.CloseCount);
        }

        // The watching job in both modes: a folder keeps one Preview folder (Preview/x/a.docx.pdf
        // beside x/a.docx), a CityTemp folder one per site (CityTemp/site/Preview/x/a.docx.pdf).
        // The start scan drops orphan previews but keeps Excel's .files folders; a dropped file
        // becomes its preview (which is not itself converted); deleting the source removes it.
        [Theory]
        [InlineData("watch", "")]
        [InlineData("CityTemp", "site")]
        public void WatchedFileBecomesItsPreview(string watchName, string site)
        {
            // folder is the watched folder itself when site is empty, and the site's subfolder
            // under CityTemp otherwise.
            string watch = Path.Combine(_dir, watchName), folder = Path.Combine(watch, site);
            string kept = Path.Combine(folder, "x", "keep.docx"), keptPreview = Path.Combine(folder, "Preview", "x", "keep.docx.pdf");
            string orphan = Path.Combine(folder, "Preview", "x", "gone.docx.pdf");
            string companion = Path.Combine(folder, "Preview", "x", "b.xlsx.files", "sheet001.htm");
            Directory.CreateDirectory(Path.GetDirectoryName(kept));
            Directory.CreateDirectory(Path.GetDirectoryName(companion));
            File.WriteAllText(kept, "PK sample document");
            // Dated an hour back, so it is older than the preview written just below.
            File.SetLastWriteTime(kept, DateTime.Now.AddHours(-1));
            foreach (var f in new[] { keptPreview, orphan, companion }) File.WriteAllText(f, "preview");
            string source = Path.Combine(folder, "x", "a.docx"), preview = Path.Combine(folder, "Preview", "x", "a.docx.pdf");

            using (var watcher = FilePreviewWatcher.Start(watch))
            {
                watcher.Scan(false);
                // The orphan preview has no source and is removed. The kept preview and the file
                // inside the .files folder stay.
                Assert.Equal((true, false, true), (File.Exists(keptPreview), File.Exists(orphan), File.Exists(companion)));

                FilePreviewConverter.Start();
                WriteSample(source);
                Assert.True(SpinWait.SpinUntil(() => File.Exists(preview), 5000), "no preview: " + preview);
                // The pause gives any conversion of the preview itself time to create
                // Preview/Preview before the check.
                Thread.Sleep(500);
                Assert.False(Directory.Exists(Path.Combine(folder, "Preview", "Preview")), "a preview was converted as a source");

                File.Delete(source);
                // Deleting the source must remove its preview within 5 seconds.
                Assert.True(SpinWait.SpinUntil(() => !File.Exists(preview), 5000), "preview not removed: " + preview);
            }
        }
    }
}
