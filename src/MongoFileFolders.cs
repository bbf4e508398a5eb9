/*
 * Plain data holder for one node of a folder tree; each node keeps its own files and child nodes,
 * and both lists start empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// MongoDB 共享中的一个目录节点：直属文件和下一级子目录
    /// </summary>
    public class MongoFileFolders
    {
        public string folderFullName;
        public string folderName;
        public int index;
        public List<MongoFileInfo> files = new List<MongoFileInfo>();
        public List<MongoFileFolders> childFolders = new List<MongoFileFolders>();
    }
}
