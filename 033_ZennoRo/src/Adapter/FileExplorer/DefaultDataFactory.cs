/*
 * Builds the root nodes for the file explorer tree. It either wraps what the caller passed or
 * assembles a default list: the user's documents folder, then one node whose children are all
 * drives the system reports. Each default node takes the caller's checkbox flag. The drive list is
 * filled up front, so that node can be marked as loaded and expanded from the start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ZennoRo;

namespace Adapter.FileExplorer
{
    /// <summary>
    /// 默认的系统资源管理器数据源：我的文档，计算机（所有驱动器）
    /// </summary>
    class DefaultDataFactory : IFileExplorerDataSource
    {
        /// <summary>
        /// 计算机节点的Shell路径
        /// </summary>
        private const string ComputerPath = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";

        /// <summary>
        /// source 为 FileExplorerData 或 FileExplorerData 的集合时直接使用，为 null 时生成默认的数据源
        /// </summary>
        public List<FileExplorerData> InitDefaultDataSource(object source = null, bool isShowCheckBox = true)
        {
            // A single node is tested before the collection case. Any other non-null source, such
            // as a string, falls through and gets the default list.
            if (source is FileExplorerData)
            {
                return new List<FileExplorerData> { (FileExplorerData)source };
            }
            if (source is IEnumerable<FileExplorerData>)
            {
                // ToList gives a new list, so adding to the result leaves the caller's collection
                // as it was.
                return ((IEnumerable<FileExplorerData>)source).ToList();
            }

            var datas = new List<FileExplorerData>();

            // When the folder path comes back empty, the documents node is left out and the list
            // starts with the drives' parent node.
            var documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!CommonProvider.IsNullOrEmpty(documents))
            {
                // Trimming a trailing separator first keeps GetFileName from returning an empty
                // name: "D:\Docs\" gives "Docs".
                datas.Add(new FileExplorerData
                {
                    DisplayName = Path.GetFileName(documents.TrimEnd(Path.DirectorySeparatorChar)),
                    FullPath = documents,
                    IsShowCheckBox = isShowCheckBox
                });
            }

            var drives = new List<FileExplorerData>();
            foreach (var drive in DriveInfo.GetDrives())
            {
                string label = null;
                try
                {
                    // VolumeLabel is read only from ready drives, so an empty removable drive gets
                    // a null label. A failure is logged, and the drive is still listed under its
                    // name alone.
                    label = drive.IsReady ? drive.VolumeLabel : null;
                }
                catch (Exception ex)
                {
                    LogHelper.Log(ex);
                }
                // With label "Data" and name "D:\", the display name is "Data (D:\)". Without a
                // label it is just "D:\".
                drives.Add(new FileExplorerData
                {
                    DisplayName = CommonProvider.IsNullOrEmpty(label) ? drive.Name : string.Format("{0} ({1})", label, drive.Name),
                    FullPath = drive.Name,
                    IsComputerNodes = true,
                    IsShowCheckBox = isShowCheckBox
                });
            }
            // Added last, after the documents node. Its display name is fixed English text.
            datas.Add(new FileExplorerData
            {
                DisplayName = "Computer",
                FullPath = ComputerPath,
                ChildNodes = drives,
                IsComputerNodes = true,
                IsLoadedWhenInit = true,
                IsExpandWhenInit = true,
                IsShowCheckBox = isShowCheckBox
            });
            return datas;
        }
    }
}
