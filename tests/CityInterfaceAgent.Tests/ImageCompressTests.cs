/*
 * Tests ImageCompressManager, the watcher's handling of new .jpg files, the settings dialog and
 * MongoDBHelper's share backup. All of them run under the machine-wide registry values in
 * FilePreviewConfig.RootKey. The constructor records the six values and points
 * MONGODB_STANDIN_ROOT at a temporary folder that has a localhost_27917 subfolder. It then turns
 * compression on with size 480, level 70 and backup style 原地备份. Dispose puts back the variable and
 * deletes the folder. Jpg writes a blank JPEG of a given width at half that height; Width reads
 * the width back.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    /// <summary>
    /// Image compression of new .jpg files and its backups (原地备份, 指定磁盘, 跨机共享 through
    /// MongoDBHelper on the MongoDB stand-in). Restores every registry value it sets.
    /// </summary>
    public class ImageCompressTests : IDisposable
    {
        /// <summary>
        /// The order matters: saved[i] holds the earlier value of Keys[i].
        /// </summary>
        static readonly string[] Keys = { "EnableImageCompress", "ImageCompressSize", "ImageCompressLevel",
            "ImageCompressIsBackup", "ImageCompressBackupStyle", "ImageCompressBackupDisk" };
        readonly object[] saved = new object[Keys.Length];
        readonly string savedMongoRoot = Environment.GetEnvironmentVariable("MONGODB_STANDIN_ROOT");
        readonly string dir = Path.Combine(Path.GetTempPath(), "i5b-compress-" + Guid.NewGuid().ToString("N"));

        public ImageCompressTests()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(FilePreviewConfig.RootKey))
                for (int i = 0; i < Keys.Length; i++) saved[i] = key.GetValue(Keys[i]);
            Directory.CreateDirectory(Path.Combine(dir, "watch"));
            // Only a localhost_27917 folder exists. The share test shows that localhost:27917
            // connects and localhost:27918 does not.
            Directory.CreateDirectory(Path.Combine(dir, "mongo", "localhost_27917"));
            Environment.SetEnvironmentVariable("MONGODB_STANDIN_ROOT", Path.Combine(dir, "mongo"));
            FilePreviewConfig.EnableImageCompress = true;
            FilePreviewConfig.SetValue("ImageCompressSize", "480");
            FilePreviewConfig.SetValue("ImageCompressLevel", "70");
            FilePreviewConfig.SetValue("ImageCompressIsBackup", "1");
            FilePreviewConfig.SetValue("ImageCompressBackupStyle", "原地备份");
            FilePreviewConfig.SetValue("ImageCompressBackupDisk", "");
        }

        public void Dispose()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(FilePreviewConfig.RootKey))
                for (int i = 0; i < Keys.Length; i++)
                    if (saved[i] == null) key.DeleteValue(Keys[i], false); else key.SetValue(Keys[i], saved[i]);
            Environment.SetEnvironmentVariable("MONGODB_STANDIN_ROOT", savedMongoRoot);
            Directory.Delete(dir, true);
        }

        string Jpg(string path, int width)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The height is half the width, so a width of 1000 gives a 1000 by 500 image.
            using (var bmp = new Bitmap(width, width / 2)) bmp.Save(path, ImageFormat.Jpeg);
            return path;
        }

        static int Width(string path)
        {
            // The using releases the image's lock on the file, so later compression, moves and
            // deletes can reach it.
            using (var img = Image.FromFile(path)) return img.Width;
        }

        [Fact]
        public void NewJpgInWatchedFolderIsCompressedWithBackupAndQueued()
        {
            string watch = Path.Combine(dir, "watch"), file = Path.Combine(watch, "sub", "g.jpg");
            // The file is written outside the watched folder and moved in, so the watcher sees a
            // complete file appear at once.
            string staged = Jpg(Path.Combine(dir, "g.jpg"), 1000);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var watcher = FilePreviewWatcher.Start(watch);
            try
            {
                File.Move(staged, file);
                // The in-place backup is the original at full width, named "~$" plus the file name
                // beside it. The loop waits up to 100 times 50 ms for it and for the 480 width.
                string backup = Path.Combine(watch, "sub", "~$g.jpg");
                for (int i = 0; i < 100 && !(File.Exists(backup) && Width(file) == 480); i++) Thread.Sleep(50);
                Assert.Equal(480, Width(file));
                Assert.Equal(1000, Width(backup));
                // Its "~$" prefix keeps the backup from being previewed.
                Assert.False(FilePreviewSupport.IsFileValid(backup));
            }
            finally
            {
                watcher.Stop();
            }
            // After the watcher stops and a short pause, the loop drains the queue through Fail,
            // so nothing is left for other tests. The compressed file must be among the items it
            // drains.
            Thread.Sleep(200);
            bool queued = false;
            for (FilePreviewState s; (s = FilePreviewQueue.Begin()) != null; FilePreviewQueue.Fail(s))
                queued |= s.FilePath == file;
            Assert.True(queued);
        }

        // The settings dialog saves 不压缩 as -1 and keeps a share's address in the share box.
        [Fact]
        public void SettingsDialogSavesNoCompressionAndTheShare()
        {
            FilePreviewConfig.SetValue("ImageCompressBackupStyle", "跨机共享");
            FilePreviewConfig.SetValue("ImageCompressBackupDisk", "localhost:27917");
            bool refused = false;
            using (var form = new FormImageCompressConfig())
            using (var answerer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                answerer.Tick += (s, e) =>
                {
                    // Message boxes are found by their type name. Any box sets refused, and the
                    // test asserts that none appeared.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        refused = true;
                        box.DialogResult = DialogResult.OK;
                    }
                };
                answerer.Start();
                form.Show();
                var size = (ComboBox)typeof(FormImageCompressConfig).GetField("cmbSize", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Choosing 不压缩 and pressing OK saves size -1; the 跨机共享 address stays in the backup
                // setting.
                size.SelectedItem = "不压缩";
                typeof(FormImageCompressConfig).GetMethod("iOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            Assert.False(refused);
            Assert.Equal("-1", FilePreviewConfig.GetValue("ImageCompressSize"));
            Assert.Equal("localhost:27917", FilePreviewConfig.GetValue("ImageCompressBackupDisk"));
        }

        [Fact]
        public void SkipsUncompressedSizeNarrowImagesAndBackupFiles()
        {
            string wide = Jpg(Path.Combine(dir, "w.jpg"), 800);
            string narrow = Jpg(Path.Combine(dir, "n.jpg"), 400);
            string backup = Jpg(Path.Combine(dir, "~$b.jpg"), 800);
            // The 400 width is under the 480 limit, and the "~$" name marks a backup. Both are
            // refused.
            Assert.False(ImageCompressManager.Compress(narrow));
            Assert.False(ImageCompressManager.Compress(backup));
            FilePreviewConfig.SetValue("ImageCompressSize", "-1");
            // Size -1 turns compression off, and so does EnableImageCompress false. Neither case
            // writes a file or a backup.
            Assert.False(ImageCompressManager.Compress(wide));
            FilePreviewConfig.SetValue("ImageCompressSize", "480");
            FilePreviewConfig.EnableImageCompress = false;
            Assert.False(ImageCompressManager.Compress(wide));
            Assert.Equal(new[] { 800, 400, 800 }, new[] { Width(wide), Width(narrow), Width(backup) });
            Assert.False(File.Exists(Path.Combine(dir, "~$w.jpg")) || File.Exists(Path.Combine(dir, "~$n.jpg")));
        }

        [Fact]
        public void BackupToDiskFolder()
        {
            string file = Jpg(Path.Combine(dir, "a", "d.jpg"), 800), disk = Path.Combine(dir, "disk");
            FilePreviewConfig.SetValue("ImageCompressBackupStyle", "指定磁盘");
            FilePreviewConfig.SetValue("ImageCompressBackupDisk", disk);
            Assert.True(ImageCompressManager.Compress(file));
            string full = Path.GetFullPath(file);
            // The backup mirrors the source folder under the disk folder without its root. A
            // source at C:\t\a\d.jpg backs up to disk\t\a\~$d.jpg.
            string backup = Path.Combine(disk, Path.GetDirectoryName(full).Substring(Path.GetPathRoot(full).Length), "~$d.jpg");
            Assert.Equal(800, Width(backup));
            Assert.Equal(480, Width(file));
        }

        [Fact]
        public void MongoShareConnectsOnlyToConfiguredServerAndBacksUp()
        {
            Assert.True(new MongoDBHelper("localhost:27917").Test());
            Assert.False(new MongoDBHelper("localhost:27918").Test());
            Assert.False(new MongoDBHelper("otherhost").Test());

            string file = Jpg(Path.Combine(dir, "m.jpg"), 800);
            FilePreviewConfig.SetValue("ImageCompressBackupStyle", "跨机共享");
            FilePreviewConfig.SetValue("ImageCompressBackupDisk", "localhost:27918");
            // When the share cannot be reached, Compress returns false and the file keeps its 800
            // width, so no compression happens without a backup.
            Assert.False(ImageCompressManager.Compress(file));
            Assert.Equal(800, Width(file));

            // The length before compression must equal the length of the stored backup.
            long length = new FileInfo(file).Length;
            FilePreviewConfig.SetValue("ImageCompressBackupDisk", "localhost:27917");
            Assert.True(ImageCompressManager.Compress(file));
            Assert.Equal(480, Width(file));
            string full = Path.GetFullPath(file);
            // The remote name is the path without its root, with backslashes and a leading "\", so
            // C:\t\m.jpg is stored as \t\m.jpg.
            string remote = "\\" + full.Substring(Path.GetPathRoot(full).Length).Replace('/', '\\');
            // The shared helper opens the configured share.
            var stored = MongoDBHelper.Instance.FindOne(remote);
            Assert.NotNull(stored);
            Assert.Equal(length, stored.Length);

            // The listing takes a file over 2 GB (the stand-in keeps its length in the info file's third line).
            string info = Directory.GetFiles(Path.Combine(dir, "mongo", "localhost_27917"), "*", SearchOption.AllDirectories).Single(p => Path.GetFileName(Path.GetDirectoryName(p)) == "fs.files");
            var lines = File.ReadAllLines(info);
            // Index 2 is the third line. 3000000000 is above int.MaxValue, so the listing must
            // read the length as a long.
            lines[2] = "3000000000";
            File.WriteAllLines(info, lines);
            Assert.Equal(3000000000L, new MongoDBHelper("localhost:27917").GetMongoFilesList(null, null, null, null, out _, out _, out _).Single().fileLength);
        }
    }
}
