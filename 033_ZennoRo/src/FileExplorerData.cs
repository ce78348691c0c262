/*
 * A node of the explorer tree: a file, a folder or a Shell entry, with display data and lazily
 * filled lists. EnumerateFiles and EnumerateDirectories read real folders from disk and keep only
 * entries that CommonProvider.CheckFileAttributes accepts. They filter by a case-insensitive part
 * of the name and turn each path into a child node that inherits this node's computer and checkbox
 * flags. A node whose FullPath is no existing directory lists no files and offers its preset
 * ChildNodes as folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace ZennoRo
{
    /// <summary>
    /// 文件浏览器节点数据（文件、文件夹或Shell节点）
    /// </summary>
    public class FileExplorerData
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 完整路径，Shell节点为 "::{GUID}"
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Kept in an object field, so that the class loads without WPF (SearchHelper needs no UI).
        /// </summary>
        private object _icon;
        public ImageSource Icon
        {
            // The as-cast gives null while nothing has been set.
            get { return _icon as ImageSource; }
            set { _icon = value; }
        }

        public string ToolTip { get; set; }

        /// <summary>
        /// Shell 32 文件对象
        /// </summary>
        public object ShellObject { get; set; }

        /// <summary>
        /// 该文件夹下所有文件，null 表示还没有加载
        /// </summary>
        public List<string> AllFiles { get; set; }

        /// <summary>
        /// 已加载的子节点，null 表示还没有加载
        /// </summary>
        public List<FileExplorerData> ChildNodes { get; set; }

        public bool IsLoadedWhenInit { get; set; }

        public bool IsComputerNodes { get; set; }

        public bool IsExpandWhenInit { get; set; }

        public bool IsShowCheckBox { get; set; }

        /// <summary>
        /// 当前文件夹下名字包含 filter 的文件（filter 为空时为所有文件）
        /// </summary>
        public virtual IEnumerable<FileExplorerData> EnumerateFiles(string filter)
        {
            // A file path or a Shell path is not a directory, so such nodes list no files.
            if (!Directory.Exists(FullPath))
            {
                return Enumerable.Empty<FileExplorerData>();
            }
            try
            {
                // ToList inside the try runs the enumeration here, so access errors during it are
                // caught and logged here rather than in the caller's loop.
                return Directory.EnumerateFiles(FullPath)
                    .Where(o => CommonProvider.CheckFileAttributes(o) && (CommonProvider.IsNullOrEmpty(filter) || CommonProvider.IsContains(Path.GetFileName(o), filter)))
                    .Select(o => CreateChild(o))
                    .ToList();
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                return Enumerable.Empty<FileExplorerData>();
            }
        }

        /// <summary>
        /// 当前文件夹下名字包含 filter 的子文件夹（filter 为空时为所有子文件夹）；Shell节点返回已加载的子节点
        /// </summary>
        public virtual IEnumerable<FileExplorerData> EnumerateDirectories(string filter)
        {
            IEnumerable<FileExplorerData> folders;
            // Disk folders are filtered here by attributes only. The name filter is applied after
            // both branches.
            if (Directory.Exists(FullPath))
            {
                try
                {
                    folders = Directory.EnumerateDirectories(FullPath)
                        .Where(o => CommonProvider.CheckFileAttributes(o))
                        .Select(o => CreateChild(o))
                        .ToList();
                }
                catch (Exception ex)
                {
                    LogHelper.Log(ex);
                    return Enumerable.Empty<FileExplorerData>();
                }
            }
            else
            {
                // A node that is no directory, such as the drives' parent node, returns its preset
                // ChildNodes, skipping null entries. Null ChildNodes (not yet loaded) give an
                // empty result.
                folders = (ChildNodes ?? new List<FileExplorerData>()).Where(o => o != null).ToList();
            }
            // Folders are matched on DisplayName, files on the file name from the path. For disk
            // folders these are the same, but a drive is matched on a name such as "Data (D:\)".
            return folders.Where(o => CommonProvider.IsNullOrEmpty(filter) || CommonProvider.IsContains(o.DisplayName, filter)).ToList();
        }

        private FileExplorerData CreateChild(string path)
        {
            // Only these fields are set; icon, tooltip and the lazy lists stay null on the child.
            return new FileExplorerData
            {
                DisplayName = Path.GetFileName(path),
                FullPath = path,
                IsComputerNodes = IsComputerNodes,
                IsShowCheckBox = IsShowCheckBox
            };
        }
    }
}
