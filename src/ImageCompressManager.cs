/*
 * Shrinks a newly stored .jpg in place to a configured width, after keeping a copy of the original
 * as the configuration says. Compress reads the settings and checks the current width. It then
 * calls Backup, writes the scaled image to a throwaway file in the system temp folder, and copies
 * that file over the original. Any exception, including a failed backup, is logged and returns
 * false, leaving the original untouched.
 */
using System;
using System.Drawing;
using System.IO;

namespace TaldaLor.CityInterfaceAgent
{
    //新上传图片压缩（按“图片压缩高级配置”）
    public static class ImageCompressManager
    {
        /// <summary>
        /// 启用图片压缩时，将新的 .jpg 按配置宽度等比例压缩（原地覆盖），压缩前按配置备份原图。
        /// 尺寸为“不压缩”(-1) 或图片本就不宽于该尺寸时不处理；备份失败则不压缩。
        /// </summary>
        public static bool Compress(string filePath)
        {
            if (!FilePreviewConfig.EnableImageCompress)
                return false;
            // The extension is lower-cased before the check, so .JPG qualifies but .jpeg does not;
            // temporary files are skipped as well.
            if (Path.GetExtension(filePath).ToLower() != ".jpg" || FilePreviewSupport.IsFileTemporary(filePath))
                return false;
            int width, level;
            // Settings that do not parse fall back to width 480 and quality level 70.
            if (!int.TryParse(FilePreviewConfig.GetValue("ImageCompressSize"), out width))
                width = 480;
            if (!int.TryParse(FilePreviewConfig.GetValue("ImageCompressLevel"), out level))
                level = 70;
            // A zero or negative width, such as -1, stops here before any file is opened.
            if (width <= 0)
                return false;
            string tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            try
            {
                // The image is disposed before the overwrite, because Image.FromFile keeps the
                // file locked while the image is alive.
                using (Image image = Image.FromFile(filePath))
                {
                    if (image.Width <= width)
                        return false;
                }
                // If the backup throws, compression is skipped and control goes to the catch.
                if (FilePreviewConfig.GetValue("ImageCompressIsBackup") != "0")
                    Backup(filePath);
                Thumbnail.Make(filePath, tempPath, width, 0, "W", level);
                File.Copy(tempPath, filePath, true);
                TraceManager.Info("图片已压缩: " + filePath, "压缩");
                return true;
            }
            catch (Exception ex)
            {
                TraceManager.Warn(string.Format("压缩图片时发生异常: {0} {1}", filePath, ex.Message), "压缩");
                TraceManager.Debug(ex.StackTrace, "压缩");
                return false;
            }
            finally
            {
                // This runs on every exit path, including the early width return, so no temp file
                // is left behind.
                if (File.Exists(tempPath))
                    File.Delete(tempPath);
            }
        }

        /// <summary>
        /// 原地备份：同目录 ~$原文件名.jpg；指定磁盘：该盘下同样的目录中的 ~$原文件名.jpg（非 Windows 下“磁盘”填挂载目录）；
        /// 跨机共享：以 \目录\原文件名.jpg 为名上传到 MongoDB 共享。
        /// </summary>
        private static void Backup(string filePath)
        {
            string fullPath = Path.GetFullPath(filePath);
            string backupName = "~$" + Path.GetFileName(fullPath);
            // Removing the root gives the folder path relative to the drive, e.g.
            // C:\data\img\a.jpg gives data\img.
            string relativeDir = Path.GetDirectoryName(fullPath).Substring(Path.GetPathRoot(fullPath).Length).TrimStart('\\', '/');
            string disk = FilePreviewConfig.GetValue("ImageCompressBackupDisk");
            string backupPath;
            switch (FilePreviewConfig.GetValue("ImageCompressBackupStyle"))
            {
                case "指定磁盘":
                    // A single letter such as D becomes D:\, giving D:\data\img\~$a.jpg; a longer
                    // value is used as the root as it stands.
                    string diskRoot = disk.Length == 1 ? disk + @":\" : disk;
                    backupPath = Path.Combine(diskRoot, relativeDir, backupName);
                    break;
                case "跨机共享":
                    backupPath = "\\" + Path.Combine(relativeDir, Path.GetFileName(fullPath)).Replace('/', '\\');
                    // Here disk names the MongoDB share; a null upload result is turned into an
                    // exception so that Compress does not overwrite the original.
                    if (new MongoDBHelper(disk).UploadFile(fullPath, backupPath) == null)
                        throw new IOException("无法上传到 MongoDB 共享 " + disk);
                    TraceManager.Debug("原图已备份到 MongoDB: " + backupPath, "压缩");
                    return;
                default:
                    backupPath = Path.Combine(Path.GetDirectoryName(fullPath), backupName);
                    break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(backupPath));
            File.Copy(fullPath, backupPath, true);
            TraceManager.Debug("原图已备份: " + backupPath, "压缩");
        }
    }
}
