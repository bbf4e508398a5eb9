using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    public class FilePreviewSupportTests : IDisposable
    {
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cia-fps-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Theory]
        [InlineData("a.DOCX", FilePreviewType.Word)]
        [InlineData("a.rtf", FilePreviewType.Word)]
        [InlineData("a.csv", FilePreviewType.Excel)]
        [InlineData("a.pptx", FilePreviewType.PowerPoint)]
        [InlineData("a.Jpeg", FilePreviewType.Image)]
        [InlineData("a.pdf", FilePreviewType.Pdf)]
        [InlineData("a.wav", FilePreviewType.Wav)]
        [InlineData("a.txt", FilePreviewType.Unknown)]
        [InlineData("docx", FilePreviewType.Unknown)]
        public void GetPreviewTypeByExtension(string file, FilePreviewType expected)
        {
            Assert.Equal(expected, FilePreviewSupport.GetPreviewType(Path.Combine(_dir, file)));
        }

        [Fact]
        public void TemporaryAndSupportedFiles()
        {
            Assert.True(FilePreviewSupport.IsFileTemporary("/x/~$a.docx"));
            Assert.True(FilePreviewSupport.IsFileTemporary("/x/.a.docx"));
            Assert.False(FilePreviewSupport.IsFileTemporary("/.x/a~$.docx"));
            Assert.False(FilePreviewSupport.IsFileSupported("/x/a_civbak.jpg"));
            Assert.False(FilePreviewSupport.IsFileSupported("/x/a.txt"));

            // Image compression without the watcher supports .jpg only (registry values restored after).
            object compress, watcher;
            using (var key = Registry.LocalMachine.CreateSubKey(FilePreviewConfig.RootKey))
            {
                compress = key.GetValue("EnableImageCompress");
                watcher = key.GetValue("EnableWatcher");
            }
            try
            {
                FilePreviewConfig.EnableImageCompress = false;
                Assert.True(FilePreviewSupport.IsFileSupported("/x/a.DOCX"));
                FilePreviewConfig.EnableImageCompress = true;
                FilePreviewConfig.EnableWatcher = false;
                Assert.False(FilePreviewSupport.IsFileSupported("/x/a.docx"));
                Assert.True(FilePreviewSupport.IsFileSupported("/x/a.JPG"));
            }
            finally
            {
                using (var key = Registry.LocalMachine.CreateSubKey(FilePreviewConfig.RootKey))
                {
                    if (compress == null) key.DeleteValue("EnableImageCompress", false); else key.SetValue("EnableImageCompress", compress);
                    if (watcher == null) key.DeleteValue("EnableWatcher", false); else key.SetValue("EnableWatcher", watcher);
                }
            }
        }

        [Fact]
        public void InUseEmptyAndValidFiles()
        {
            string full = Path.Combine(_dir, "a.docx"), empty = Path.Combine(_dir, "b.docx"), missing = Path.Combine(_dir, "c.docx");
            File.WriteAllText(full, "x");
            File.WriteAllText(empty, "");

            Assert.False(FilePreviewSupport.IsFileInUse(full));
            Assert.True(FilePreviewSupport.IsFileInUse(missing));
            Assert.True(FilePreviewSupport.IsFileEmpty(empty));
            Assert.False(FilePreviewSupport.IsFileEmpty(full));
            Assert.Throws<FileNotFoundException>(() => FilePreviewSupport.IsFileEmpty(missing));

            Assert.True(FilePreviewSupport.IsFileValid(full));
            Assert.False(FilePreviewSupport.IsFileValid(empty));
            // A missing file counts as in use, before its length would be read.
            Assert.False(FilePreviewSupport.IsFileValid(missing));
            File.WriteAllText(Path.Combine(_dir, "~$a.docx"), "x");
            Assert.False(FilePreviewSupport.IsFileValid(Path.Combine(_dir, "~$a.docx")));
        }
    }

    public class FilePreviewQueueTests
    {
        // The queue is static: each test holds its lock and first takes out whatever is left.
        static void Drain()
        {
            FilePreviewState s;
            while ((s = FilePreviewQueue.Begin()) != null) FilePreviewQueue.Fail(s);
        }

        static string Name(string name) => "/tmp/cia-queue-" + Guid.NewGuid().ToString("N") + "/" + name;

        [Fact]
        public void PriorityItemsRunFirst()
        {
            lock (FilePreviewQueue.SyncRoot)
            {
                Drain();
                var a = FilePreviewQueue.Add(Name("a.doc"), Name("a.pdf"));
                var b = FilePreviewQueue.Add(Name("b.doc"), Name("b.pdf"));
                var c = FilePreviewQueue.Add(Name("c.doc"), Name("c.pdf"));
                Assert.True(FilePreviewQueue.Jump(c));
                Assert.False(FilePreviewQueue.Jump(c));
                Assert.Same(c, FilePreviewQueue.Begin());
                Assert.False(FilePreviewQueue.Jump(c));
                Assert.Same(a, FilePreviewQueue.Begin());
                Assert.Same(b, FilePreviewQueue.Begin());
                Assert.Null(FilePreviewQueue.Begin());
            }
        }

        [Fact]
        public void DedupeDoneAndFail()
        {
            lock (FilePreviewQueue.SyncRoot)
            {
                Drain();
                string file = Name("a.docx"), preview = file + ".pdf";
                Assert.True(FilePreviewQueue.AddNew(file, preview));
                bool isNew;
                var a = FilePreviewQueue.Add(file.ToUpper(), preview.ToUpper(), out isNew);
                Assert.False(isNew);
                Assert.True(FilePreviewQueue.AddNew(file, file + ".png"));
                Assert.Same(a, FilePreviewQueue.Begin());
                Assert.Same(a, FilePreviewQueue.Add(file, preview));
                FilePreviewQueue.Done(a);
                Assert.True(FilePreviewQueue.IsDone(a));
                // Done items are not deduplicated against.
                FilePreviewQueue.Add(file, preview, out isNew);
                Assert.True(isNew);

                Drain();
                var b = FilePreviewQueue.Add(file, preview);
                Assert.Same(b, FilePreviewQueue.Begin());
                FilePreviewQueue.Fail(b);
                FilePreviewQueue.Done(b);
                Assert.False(FilePreviewQueue.IsDone(b));
                Assert.NotSame(b, FilePreviewQueue.Add(file, preview, out isNew));
                Assert.True(isNew);
                Drain();
            }
        }
    }
}
