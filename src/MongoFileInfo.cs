/*
 * Plain data holder with public fields describing one stored file; it has no behaviour, so callers
 * fill and read the fields directly.
 */
using System;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// MongoDB 共享中的一个文件（MongoDBHelper 列表和目录树的条目）
    /// </summary>
    public class MongoFileInfo
    {
        public string fileID;
        public string fileName;
        public string fileShortName;
        public string fileType;
        public string fileSize;
        public long fileLength;
        public string filemd5;
        public int chunkSize;
        public string uploadTime;
    }
}
