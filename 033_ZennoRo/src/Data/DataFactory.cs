/*
 * Builds the folder tree for a file explorer view from FileExplorerData nodes, turning each one
 * into a FolderInfo linked to its parent. GetRootDataSource takes the supplied data or loads it
 * from DefaultDataFactory, then nulls out unwanted drives and library entries in place. It then
 * converts the tree and records the root, library and computer nodes in static FolderInfo
 * properties. GetDataSource and the public GetFolderInfo convert later batches of children under
 * an existing parent. All filtering reads static lists shared by every call (drive types, name
 * keywords, paths and an include list of drive formats), so these must be set before conversion to
 * take effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

using ZennoRo.Model;

using Adapter.FileExplorer;
using System.ComponentModel;
using IOPath = System.IO.Path;

namespace ZennoRo.Data
{
    /// <summary>
    /// 数据工厂
    /// </summary>
    static class DataFactory
    {
        /// <summary>
        /// 过滤掉某些类型的驱动器或者设备
        /// </summary>
        internal static List<DriveType> FilterDriveTypes;

        /// <summary>
        /// 过滤掉文件名中含有某些关键字的节点
        /// </summary>
        internal static List<string> FilterKeywords;

        /// <summary>
        /// 过滤掉某些指定的路径的节点
        /// </summary>
        internal static List<string> FilterPaths;

        /// <summary>
        /// 允许显示的硬盘格式 
        /// </summary>
        internal static List<string> FilterDriveFormatsForInclude
        {
            get
            {
                return filterDriveFormatsForInclude;
            }
        }
        /// <summary>
        /// The include list starts with six format names. The property has no setter, but callers
        /// can still add or remove entries through it, and FilterDrive and FilterLibrary read it on
        /// each call.
        /// </summary>
        static List<string> filterDriveFormatsForInclude = new List<string>() { "FAT", "FAT32", "NTFS", "CDFS", "UDF", "exFAT" };

        /// <summary>
        /// 生成第一层数据
        /// </summary>
        /// <param name="explorerData"></param>
        /// <returns></returns>
        internal static List<FolderInfo> GetRootDataSource(List<FileExplorerData> explorerData = null)
        {
            LogHelper.Log("GetRootDataSource ====>");
            // When no data is passed, the default data source supplies it; a null result there
            // returns null before any filtering runs or any static root state is touched.
            if(explorerData==null)
            {
                //初始化默认系统资源管理器
                IFileExplorerDataSource defaultDataSource = new DefaultDataFactory();
                explorerData = defaultDataSource.InitDefaultDataSource(null, true);
                //表明用户自定义的数据源还没有加载，该方法返回
                if (explorerData == null)
                    return null;
            }

            //过滤掉某些类型的设备和驱动器
            FilterDrive(explorerData);

            //过滤掉库
            FilterLibrary(explorerData);

            if (CommonProvider.IsNull(explorerData))
                return null;

            // Top-level items go through the private list overload, which only skips nulls and
            // starts nothing checked; their children go through the single-item overload, which
            // applies the keyword and path filters.
            var folders = GetFolderInfo(explorerData, null);

            if (CommonProvider.IsNotNull(folders))
            {
                var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // If a top-level folder's path equals the user's desktop path, the tree is treated
                // as desktop-rooted and the special nodes are looked for among its children;
                // otherwise they are looked for among the top-level folders.
                var desktop = folders.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, desktopPath));
                if (desktop != null)
                {
                    // LibraryRoot prefers the node with this shell path and falls back to the
                    // Personal folder path; if neither is found it is set to null, because the
                    // fallback assignment runs whenever the first lookup misses.
                    var leaf = desktop.ChildNodes.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, "::{031E4825-7B94-4DC3-B131-E946B44C8DD5}"));
                    if (leaf != null)
                        FolderInfo.LibraryRoot = leaf;
                    if(leaf==null)
                        FolderInfo.LibraryRoot = desktop.ChildNodes.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
                    // ComputerRoot is only assigned when found, so a value from an earlier call
                    // survives a miss, unlike LibraryRoot.
                    var computer = desktop.ChildNodes.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}"));
                    if (computer != null)
                        FolderInfo.ComputerRoot = computer;
                    // RootFolders becomes a new list of the desktop's children, while the method
                    // still returns the full top-level list.
                    FolderInfo.RootFolders = desktop.ChildNodes.ToList();
                }
                else
                {
                    FolderInfo.RootFolders = folders;
                    var leaf = folders.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, "::{031E4825-7B94-4DC3-B131-E946B44C8DD5}"));
                    if (leaf != null)
                        FolderInfo.LibraryRoot = leaf;
                    if (leaf == null)
                        FolderInfo.LibraryRoot = folders.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
                    var computer = folders.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}"));
                    if (computer != null)
                        FolderInfo.ComputerRoot = computer;
                }

            }

            LogHelper.Log("GetRootDataSource <====");
            return folders;
        }

        /// <summary>
        /// 获取数据源
        /// </summary>
        /// <param name="Parentfolder"></param>
        /// <returns></returns>
        internal static IEnumerable<FolderInfo> GetDataSource(List<FileExplorerData> explorerData,FolderInfo Parentfolder)
        {
            // The query is deferred: each enumeration converts again, creating new FolderInfo
            // objects and reapplying filters, including setting IsHaveExcludePath on the parent.
            // Nulls from null or excluded data are dropped.
            var datas = explorerData.Select(o => GetFolderInfo(o, Parentfolder)).Where(o=>o!=null);

            return datas;
        }

        /// <summary>
        /// 把普通数据源，转换到指定的数据源类型（FolderInfo）
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parentFolder"></param>
        /// <returns></returns>
        internal static FolderInfo GetFolderInfo(FileExplorerData data, FolderInfo parentFolder)
        {
            if (data == null)                
                return null;
            // A false result from either check means exclude. The node is rejected before its
            // children are visited, so its whole subtree disappears and the parent is flagged as
            // having excluded content.
            if (!CheckFilterKeywords(data))
            {
                parentFolder.IsHaveExcludePath = true;
                return null;
            }
            if (!CheckFilterPaths(data))
            {
                parentFolder.IsHaveExcludePath = true;
                return null;
            }
            // A new node starts checked only when the parent's IsChecked is exactly true; a null
            // or false value gives false.
            var folder = new FolderInfo
            {
                DisplayName = data.DisplayName,
                FullPath = data.FullPath,
                Icon = data.Icon,
                IsLoadedWhenInit = data.IsLoadedWhenInit,
                IsComputerNodes= data.IsComputerNodes,
                IsExpandWhenInit = data.IsExpandWhenInit,
                IsShowCheckBox = data.IsShowCheckBox,
                ParentNode = parentFolder,
                ShellObject = data.ShellObject,
                FileExplorerData=data,
                ToolTip=data.ToolTip,
                IsLoaded=false,
                AllFiles=data.AllFiles,
                IsCheckedWhenInit=parentFolder.IsChecked == true
            };
            // The lambda captures this reference so that each converted child gets this node as
            // its ParentNode.
            var folderRef = folder;

            if (data.ChildNodes != null)
            {
                var datas = data.ChildNodes.Select(o => GetFolderInfo(o, folderRef)).Where(o => o != null);
                // ChildNodes stays unassigned unless CommonProvider.IsNotNull accepts the filtered
                // children.
                if (CommonProvider.IsNotNull(datas))
                {
                    folder.ChildNodes = new RangeObservableCollection<FolderInfo>();
                    folder.ChildNodes.AddRange(datas.ToList());
                }
                // IsLoaded becomes true whenever the data carried a child list, even if filtering
                // removed every child; data without a child list stays not loaded.
                folder.IsLoaded = true;
            }  
            return folder;
        }

        #region private static methods

        /// <summary>
        /// 过滤掉某些类型的硬盘
        /// </summary>
        /// <param name="explorerDatas"></param>
        private static void FilterDrive(List<FileExplorerData> explorerDatas)
        {
            if (CommonProvider.IsNull(explorerDatas))
                return;

            // Only the children of the top-level node with this shell path are checked, which is
            // the same path GetRootDataSource stores as ComputerRoot.
            var computer = explorerDatas.FirstOrDefault(o => o.FullPath == "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}");
            if (computer != null && CommonProvider.IsNotNull(computer.ChildNodes))
            {
                // Entries are replaced with null rather than removed, so indexes stay valid inside
                // the loop. Later conversion returns null for null data, and the Where clause
                // drops it.
                for (var i = 0; i < computer.ChildNodes.Count; i++)
                {
                    var item = computer.ChildNodes[i];

                    #region filter by drive types
                    if (FilterDriveTypes != null && FilterDriveTypes.Count > 0)
                    {
                        var type = CommonProvider.GetDriveType(item.FullPath);
                        // A drive whose type cannot be read is removed, and continue skips the
                        // format check for it.
                        if (type == null)
                        {
                            computer.ChildNodes[i] = null;
                            continue;
                        }
                        // A drive whose type is in FilterDriveTypes is removed. An empty or null
                        // list keeps every type.
                        if (FilterDriveTypes.Contains(type.Value))
                        {
                            // The item variable still holds the original entry, so the format
                            // check below runs even for a drive already removed by type.
                            computer.ChildNodes[i] = null;
                        }
                    }
                    #endregion

                    #region filter by drive format
                    if (CommonProvider.IsNotNull(FilterDriveFormatsForInclude))
                    {
                        // An empty format removes the entry, and so does any format not in the
                        // include list. With the default list, only the six named formats survive.
                        var format = CommonProvider.GetDriveFormat(item.FullPath);
                        if (CommonProvider.IsNullOrEmpty(format))
                        {
                            computer.ChildNodes[i] = null;
                        }
                        if (!CommonProvider.IsContains(FilterDriveFormatsForInclude, format))
                        {
                            computer.ChildNodes[i] = null;
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// 过滤掉库
        /// </summary>
        /// <param name="explorerDatas"></param>
        private static void FilterLibrary(List<FileExplorerData> explorerDatas)
        {
            if (CommonProvider.IsNull(explorerDatas))
                return;

            // Despite the variable name, this finds the top-level node whose path is the library
            // shell path also used for LibraryRoot, and it filters that node's grandchildren.
            var desktop = explorerDatas.FirstOrDefault(o => CommonProvider.IsEqual(o.FullPath, "::{031E4825-7B94-4DC3-B131-E946B44C8DD5}"));
            if (desktop != null && CommonProvider.IsNotNull(desktop.ChildNodes))
            {
                foreach (var item in desktop.ChildNodes)
                {
                    if (item != null && CommonProvider.IsNotNull(item.ChildNodes))
                    {
                        for (var i = 0; i < item.ChildNodes.Count; i++)
                        {
                            var data = item.ChildNodes[i];
                            // Unlike FilterDrive, a null format keeps the entry; only a readable
                            // format outside the include list removes it.
                            var format = CommonProvider.GetDriveFormat(data.FullPath);
                            if (format != null && !CommonProvider.IsContains(FilterDriveFormatsForInclude, format))
                            {
                                item.ChildNodes[i] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检查显示名称中是否含有过滤关键字
        /// </summary>
        /// <param name="explorerData"></param>
        /// <returns></returns>
        private static bool CheckFilterKeywords(FileExplorerData explorerData)
        {
            // True means keep. A null keyword list keeps every node.
            if (CommonProvider.IsNull(FilterKeywords))
                return true;
            if (explorerData == null)
                return true;
            // The name is trimmed before matching, and names that are blank after trimming are
            // always kept.
            var displayName = explorerData.DisplayName.Trim();
            if (CommonProvider.IsNullOrEmpty(displayName))
                return true;
            if (FilterKeywords.Any(o => CommonProvider.IsContains(displayName, o)))
                return false;

            return true;
        }

        private static bool CheckFilterPaths(FileExplorerData explorerData)
        {
            if (CommonProvider.IsNull(FilterPaths))
                return true;
            if (explorerData == null)
                return true;
            string path = explorerData.FullPath;

            if (CommonProvider.IsNullOrEmpty(path))
                return true;
            // Paths are compared with IsPathEqual against each entry; a match excludes the node,
            // and through GetFolderInfo its whole subtree as well.
            if (FilterPaths.Any(o => CommonProvider.IsPathEqual(path, o)))
                return false;

            return true;
        }

        /// <summary>
        /// Unlike the single-item overload, this one applies no keyword or path filter to the items
        /// passed in, starts each node unchecked, and always creates ChildNodes (possibly empty)
        /// when the data has a child list.
        /// </summary>
        private static List<FolderInfo> GetFolderInfo(List<FileExplorerData> dataSource, FolderInfo parentfolder)
        {
            List<FolderInfo> folders = new List<FolderInfo>();
            foreach (var data in dataSource)
            {
                if (data != null)
                {
                    var folder = new FolderInfo
                    {
                        DisplayName = data.DisplayName,
                        FullPath = data.FullPath,
                        Icon = data.Icon,
                        IsLoadedWhenInit = data.IsLoadedWhenInit,
                        IsComputerNodes = data.IsComputerNodes,
                        IsExpandWhenInit = data.IsExpandWhenInit,
                        IsShowCheckBox = data.IsShowCheckBox,
                        ParentNode = parentfolder,
                        ShellObject = data.ShellObject,
                        FileExplorerData = data,
                        ToolTip = data.ToolTip,
                        IsLoaded = false,
                        AllFiles= data.AllFiles,
                        IsCheckedWhenInit=false
                    };

                    var folderRef = folder;

                    if (data.ChildNodes != null)
                    {
                        folder.ChildNodes = new RangeObservableCollection<FolderInfo>();
                        // Children are converted by the single-item overload, so keyword and path
                        // filters start one level below the items in dataSource.
                        var datas = data.ChildNodes.Select(o => GetFolderInfo(o, folderRef)).Where(o => o != null);
                        if (CommonProvider.IsNotNull(datas))
                        {
                            folder.ChildNodes.AddRange(datas.ToList());
                        }
                        folder.IsLoaded = true;
                    }
                    folders.Add(folder);
                }
            }
            return folders;
        }

        #endregion
    }
}
