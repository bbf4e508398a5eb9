/*
 * Wraps a MongoDB database and one GridFS bucket for uploading, downloading, deleting and listing
 * stored files. A constructor turns a bare host into a full connection string, opens the database
 * and selects the "fs" bucket or a named one. On any failure it leaves the database null and
 * prints the message to the console. Instance provides a lazily created shared helper configured
 * from FilePreviewConfig. The single-file methods use the selected bucket, while DeleteAll,
 * FindAll, the two listing methods and DownloadMongoFile query the default bucket directly; the
 * listing methods treat backslash-separated file names as folder paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MongoDB.Driver.GridFS;
using MongoDB.Driver;
using MongoDB.Bson;
using MongoDB.Driver.Builders;

namespace TaldaLor.CityInterfaceAgent
{
    public class MongoDBHelper
    {
        /// <summary>
        /// Null when no connection string was given or connecting failed; every member that reads
        /// it then fails.
        /// </summary>
        private MongoDatabase repository = null;
        /// <summary>
        /// Bucket used by the single-file methods: "fs" by default, or the one named in the
        /// two-argument constructor.
        /// </summary>
        private MongoGridFS gridFS = null;


        /// <summary>
        /// Shared instance handed out by Instance, created at most once under syncRoot.
        /// </summary>
        private static MongoDBHelper dbHelper = null;
        private static object syncRoot = new object();


        /// <summary>
        /// Creates one shared helper on first use, locking only while it is still null. That
        /// instance comes from the parameterless constructor, which opens the configured backup share.
        /// </summary>
        public static MongoDBHelper Instance
        {
            get
            {
                if (dbHelper != null)
                    return dbHelper;
                else
                {
                    lock (syncRoot)
                    {
                        if (dbHelper == null)
                            dbHelper = new MongoDBHelper();
                        return dbHelper;
                    }
                }
            }
        }


        /// <summary>
        /// The backup disk setting is used as the connection string only when
        /// ImageCompressBackupStyle equals the literal 跨机共享; otherwise null is passed and the
        /// helper is created with no database.
        /// </summary>
        private MongoDBHelper()
            : this(FilePreviewConfig.GetValue("ImageCompressBackupStyle") == "跨机共享" ? FilePreviewConfig.GetValue("ImageCompressBackupDisk") : null)
        {
        }

        public MongoDBHelper(string connStr)
        {
            try
            {
                // Null or empty input leaves both repository and gridFS null; callers should check
                // Database before using the file methods.
                if (string.IsNullOrEmpty(connStr)) return;
                if (!connStr.StartsWith("mongodb://"))
                {
                    connStr = "mongodb://" + connStr + "/filecenter";
                }
                if (!connStr.Contains("?")) connStr += "?connectTimeoutMS=5000;socketTimeoutMS=300000";
                MongoUrl url = MongoUrl.Create(connStr);
                MongoClient client = new MongoClient(url);
                MongoServer server = client.GetServer();
                this.repository = server.GetDatabase(url.DatabaseName);
                gridFS = GetGridFS("fs");
            }
            catch (Exception ex)
            {
                // gridFS is assigned last, so after a failure both fields are null.
                repository = null;
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs the one-argument constructor first and then switches the bucket only if the
        /// database opened and a name was given; a failure here keeps the "fs" bucket.
        /// </summary>
        public MongoDBHelper(string connStr, string gridfsName)
            : this(connStr)
        {
            try
            {
                if (repository != null && !string.IsNullOrEmpty(gridfsName)) gridFS = GetGridFS(gridfsName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// MongoDatabase
        /// </summary>
        public MongoDatabase Database
        {
            get
            {
                return repository;
            }
        }
        /// <summary>
        /// MongoGridFS
        /// </summary>
        public MongoGridFS GridFS
        {
            get
            {
                return gridFS;
            }
        }
        /// <summary>
        /// The root names the bucket's collection prefix, so root "fs" uses fs.files and fs.chunks;
        /// this requires a non-null repository.
        /// </summary>
        public MongoGridFS GetGridFS(string root)
        {
            return repository.GetGridFS(new MongoGridFSSettings { Root = root });
        }




        /// <summary>
        /// 根据本地文件全路径上传文件
        /// </summary>
        /// <param name="filePath">全路径的文件名和文件扩展名：D:\Code\bb.jpg</param>
        /// <returns></returns>
        public MongoGridFSFileInfo UploadFile(string filePath)
        {
            try
            {
                // The stored name is the bare file name without its directory; any exception
                // becomes null, so callers cannot tell why an upload failed.
                return this.GridFS.Upload(filePath, new FileInfo(filePath).Name);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 根据本地文件全路径上传文件
        /// </summary>
        /// <param name="localFileName">全路径的文件名和文件扩展名：D:\Code\bb.jpg</param>
        /// <param name="remoteFileName">上传后的文件名</param>
        /// <returns></returns>
        public MongoGridFSFileInfo UploadFile(string localFileName, string remoteFileName)
        {
            try
            {
                // Any exception becomes null, as in the single-argument overload.
                return this.GridFS.Upload(localFileName, remoteFileName);
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 根据文件名下载文件到当前运行目录
        /// </summary>
        /// <param name="fileName"></param>
        public void DownloadFile(string fileName)
        {
            this.GridFS.Download(fileName);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName"></param>
        public void DeleteFile(string fileName)
        {
            this.GridFS.Delete(fileName);
        }

        /// <summary>
        /// 根据文件ID删除文件
        /// </summary>
        /// <param name="id"></param>
        public void DeleteFileById(BsonValue id)
        {
            this.GridFS.DeleteById(id);
        }

        /// <summary>
        /// 删除默认GridFS中的所有文件，请谨慎操作
        /// </summary>
        public void DeleteAll()
        {
            // Uses the default bucket settings, not the bucket held in GridFS, so a helper built
            // with another bucket name still empties "fs".
            foreach (MongoGridFSFileInfo file in this.repository.GetGridFS(MongoGridFSSettings.Defaults).FindAll())
            {
                file.Delete();
            }
        }

        /// <summary>
        /// 返回光标，可直接用foreach遍历所有的文件
        /// </summary>
        /// <returns></returns>
        public MongoCursor<MongoGridFSFileInfo> FindAll()
        {
            // Like DeleteAll, this reads the default bucket regardless of which bucket GridFS
            // selects.
            return this.repository.GetGridFS(MongoGridFSSettings.Defaults).FindAll();
        }

        /// <summary>
        /// 根据文件名查找一个文件
        /// </summary>
        /// <param name="remoteFileName"></param>
        /// <returns></returns>
        public MongoGridFSFileInfo FindOne(string remoteFileName)
        {
            //这里返回一个文件信息（没有用IQueryable参考MongoDB GridFS大容量存储技术，只能有这一种办法获得文件流了
            return this.GridFS.FindOne(remoteFileName);
        }
        /// <summary>
        /// 测试数据库连接是否正常
        /// </summary>
        /// <returns></returns>
        public bool Test()
        {
            // Any exception, including one from a null repository, yields false; the result of
            // Exists is discarded, so only whether the server answered matters.
            try
            {
                ///尝试获取有没有omsoperlog这个集合（表）
                MongoCollection collect = repository.GetCollection("omsoperlog");
                //判断集合是否存在
                collect.Exists();
                return true;
            }
            catch
            {
                return false;
            }
        }




        /// <summary>
        /// Scans every file in the default bucket on the client and filters in memory. errMsg and
        /// statusCode always come back as "" and "0000". fileTypes is a comma-joined list of the
        /// distinct type labels, in the order they were first seen.
        /// </summary>
        public List<MongoFileInfo> GetMongoFilesList(string timeFrom, string timeTo, string queryKey, string sortBy, out string errMsg, out string statusCode, out string fileTypes)
        {
            errMsg = "";
            statusCode = "0000";
            fileTypes = "";
            List<MongoFileInfo> result = new List<MongoFileInfo>();
            List<string> lstFileType = new List<string>();
            var files = repository.GetGridFS(MongoGridFSSettings.Defaults).FindAll();

            foreach (var f in files)
            {

                MongoFileInfo singleFile = new MongoFileInfo();
                singleFile.fileName = f.Name.ToString();
                var arr = singleFile.fileName.Split(new char[] { '\\' });
                // The short name is the last backslash segment, so "\a\b\c.jpg" gives "c.jpg".
                singleFile.fileShortName = arr[arr.Length - 1];

                if (!string.IsNullOrEmpty(queryKey))
                {
                    // The name filter is a culture-sensitive, case-sensitive substring match on
                    // the short name.
                    if (singleFile.fileShortName.IndexOf(queryKey) < 0) continue;
                }
                singleFile.uploadTime = f.UploadDate.ToString();
                // The upload time is cut to the text before its first space, so the date range is
                // compared by day; this relies on the current culture writing the date before the
                // time.
                var snTime = singleFile.uploadTime.Split(new char[] { ' ' })[0];
                bool inTimeRange = true;
                DateTime ctime = Convert.ToDateTime(snTime);
                if (!string.IsNullOrEmpty(timeFrom))
                {
                    DateTime ctimeFrom = Convert.ToDateTime(timeFrom);
                    if (DateTime.Compare(ctime, ctimeFrom) < 0)
                    {
                        inTimeRange = false;
                    }
                }
                if (!string.IsNullOrEmpty(timeTo))
                {
                    DateTime ctimeTo = Convert.ToDateTime(timeTo);
                    // Both bounds are inclusive: with a date-only timeTo, a file uploaded at any
                    // hour of that day passes, because ctime is that day's midnight.
                    if (DateTime.Compare(ctimeTo, ctime) < 0)
                    {
                        inTimeRange = false;
                    }
                }
                if (!inTimeRange) continue;
                singleFile.fileID = f.Id.ToString();
                // Length and chunk size are converted through their string form into long and int.
                singleFile.fileLength = long.Parse(f.Length.ToString());
                singleFile.filemd5 = f.MD5.ToString();
                singleFile.chunkSize = int.Parse(f.ChunkSize.ToString());


                var arrFileName = singleFile.fileShortName.Split(new char[] { '.' });
                // The type label is the uppercased last dot segment plus 文件, so "c.jpg" gives
                // "JPG文件"; a name without a dot is uppercased whole.
                var singleFileType = arrFileName[arrFileName.Length - 1].ToUpper() + "文件";

                if (lstFileType.IndexOf(singleFileType) < 0) lstFileType.Add(singleFileType);
                singleFile.fileType = singleFileType;
                singleFile.fileSize = this.getFileSize(f.Length.ToString());
                result.Add(singleFile);
            }
            fileTypes = string.Join(",", lstFileType);
            return result;
        }

        /// <summary>
        /// Returns a list holding a single node for the requested folder, filled with its direct
        /// files and direct subfolders only. For folderFullName "\a\b" the split gives ["", "a",
        /// "b"] and index 2, so children sit at segment 3. An empty name means the root, with index
        /// 0 and children at segment 1.
        /// </summary>
        public List<MongoFileFolders> GetMongoFilesFolders(string timeFrom, string timeTo, string folderFullName, out string errMsg, out string statusCode)
        {
            List<MongoFileFolders> result = new List<MongoFileFolders>();
            errMsg = "";
            statusCode = "0000";
            var fileFolders = new MongoFileFolders();
            if (!string.IsNullOrEmpty(folderFullName))
            {
                fileFolders.folderFullName = folderFullName;
                var arr2 = folderFullName.Split(new char[] { '\\' });
                fileFolders.folderName = arr2[arr2.Length - 1];
                fileFolders.index = arr2.Length - 1;
            }
            else
            {
                fileFolders.index = 0;
            }
            var nowIndex = fileFolders.index + 1;
            var moFiles = repository.GetGridFS(MongoGridFSSettings.Defaults).FindAll();
            foreach (var singleFile in moFiles)
            {
                bool inTimeRange = true;
                DateTime ctime = Convert.ToDateTime(singleFile.UploadDate.ToString().Split(new char[] { ' ' })[0]);

                if (!string.IsNullOrEmpty(timeFrom))
                {
                    DateTime ctimeFrom = Convert.ToDateTime(timeFrom);
                    if (DateTime.Compare(ctime, ctimeFrom) < 0)
                    {
                        inTimeRange = false;
                    }
                }
                if (!string.IsNullOrEmpty(timeTo))
                {
                    DateTime ctimeTo = Convert.ToDateTime(timeTo);
                    if (DateTime.Compare(ctimeTo, ctime) < 0)
                    {
                        inTimeRange = false;
                    }
                }
                if (!inTimeRange) continue;

                var routeName = singleFile.Name.ToString();
                var arr = routeName.Split(new char[] { '\\' });
                //当前节点文件
                if (nowIndex == arr.Length - 1)
                {
                    MongoFileInfo newFile = new MongoFileInfo();
                    newFile.fileID = singleFile.Id.ToString();
                    newFile.fileName = singleFile.Name.ToString();
                    var arr2 = newFile.fileName.Split(new char[] { '\\' });
                    newFile.fileShortName = arr2[arr2.Length - 1];

                    // Skips files at the right depth but under another folder; for the root,
                    // folderFullName is null, so the expected name is "\" plus the short name.
                    if (newFile.fileName != fileFolders.folderFullName + "\\" + newFile.fileShortName) continue;

                    newFile.fileLength = long.Parse(singleFile.Length.ToString());
                    newFile.filemd5 = singleFile.MD5.ToString();
                    newFile.chunkSize = int.Parse(singleFile.ChunkSize.ToString());
                    newFile.uploadTime = singleFile.UploadDate.ToString();

                    newFile.fileSize = this.getFileSize(singleFile.Length.ToString());
                    var arr3 = newFile.fileShortName.Split(new char[] { '.' });
                    var singleFileType = arr3[arr3.Length - 1].ToUpper() + "文件";
                    newFile.fileType = singleFileType;
                    fileFolders.files.Add(newFile);
                }
                //当前节点下的子节点
                else if (nowIndex < arr.Length - 1)
                {
                    // A deeper file contributes only its folder segment at the next depth, which
                    // becomes a child folder.
                    var flodersName = arr[nowIndex];

                    if (!hasFolderByName(fileFolders.childFolders, flodersName))
                    {
                        MongoFileFolders newFolder = new MongoFileFolders();
                        string[] childFolders = new string[nowIndex];
                        // Joins segments 1 through nowIndex into the child path: "\a\b\x\y.jpg"
                        // with nowIndex 3 gives "\a\b\x".
                        for (int i = 1; i < nowIndex + 1; i++)
                        {
                            childFolders[i - 1] = arr[i];
                        }
                        newFolder.folderFullName = "\\" + string.Join("\\", childFolders);
                        newFolder.folderName = flodersName;
                        // Drops same-depth folders that belong to another parent, so only children
                        // of the requested folder are added.
                        if (newFolder.folderFullName != fileFolders.folderFullName + "\\" + newFolder.folderName) continue;
                        newFolder.index = nowIndex;
                        fileFolders.childFolders.Add(newFolder);
                    }

                }
            }
            result.Add(fileFolders);
            return result;
        }


        /// <summary>
        /// Matches on folderName alone, which is enough because every folder in the list shares the
        /// same parent.
        /// </summary>
        private bool hasFolderByName(List<MongoFileFolders> list, string folderName)
        {
            bool result = false;
            int index = list.FindIndex(o => o.folderName == folderName);
            if (index > -1)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Formats a byte count. 500 gives "500B" and 2048 gives "2KB", with B and KB truncated.
        /// 1572864 gives 1536 KB and then "1.5MB", and 3221225472 gives "3GB". MB and GB are
        /// rounded to one decimal, and the decimal separator follows the current culture.
        /// </summary>
        private string getFileSize(string filelength)
        {
            string result = "";
            float flenth = float.Parse(filelength);
            if (flenth < 1024)
            {
                result = (int)flenth + "B";
            }
            else
            {
                flenth = flenth / 1024;
                if (flenth < 1024)
                {
                    result = (int)flenth + "KB";
                }
                else
                {
                    //1024KB
                    if (flenth / 1024.0 < 1024)
                    {
                        result = Math.Round(flenth / 1024 * 10) / 10 + "MB";
                    }
                    else
                    {
                        result = Math.Round(flenth / 1024 / 1024 * 10) / 10 + "GB";
                    }
                }

            }
            return result;
        }






        public string DownloadMongoFile(string fileFullName, string rootDir)
        {
            var arr = fileFullName.Split(new char[] { '\\' });
            // The target is rootDir plus the file's short name, and an existing file there is
            // overwritten.
            var downFile = rootDir + "\\" + arr[arr.Length - 1];

            // Looks up the exact stored name in the default bucket and throws
            // FileNotFoundException when no file has that name.
            var file = repository.GetGridFS(MongoGridFSSettings.Defaults).FindOne(Query.EQ("filename", fileFullName));
            if (file == null)
                throw new FileNotFoundException("文件不存在：" + fileFullName);
            using (MongoGridFSStream source = file.OpenRead())
            {
                // The whole file is read into one memory buffer before anything is written to
                // disk.
                byte[] buffer = new byte[source.Length];
                source.Read(buffer, 0, (int)source.Length);
                try
                {
                    using (FileStream fs = new FileStream(downFile, FileMode.Create))
                    {
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.Write(buffer, 0, buffer.Length);
                    }
                }
                catch (Exception ex)
                {
                    // Write errors are rethrown to the caller, and no path is returned.
                    throw ex;
                }
            }
            return downFile;
        }
    }
}
