/*
 * Keeps a folder node's loaded file list in step with the disk. StartWatch attaches a file-name
 * watcher to the folder. Each create, delete or rename removes the old path from AllFiles and
 * CheckedFiles, adds the new path if it is visible, then asks the folder to refresh its count and
 * nodes. StopWatch disposes the watcher, after which StartWatch can attach a new one.
 */
using System;
using System.IO;

namespace ZennoRo.Model
{
    /// <summary>
    /// 监视文件夹中文件的增加、删除和重命名，更新节点的文件集合和选中状态
    /// </summary>
    class WatchHelper
    {
        private readonly FolderInfo _folder;
        private FileSystemWatcher _watcher;

        public WatchHelper(FolderInfo folder)
        {
            _folder = folder;
        }

        public void StartWatch()
        {
            // A second StartWatch while a watcher is active is ignored.
            if (_watcher != null || _folder == null || !Directory.Exists(_folder.FullPath))
            {
                return;
            }
            try
            {
                // Only file-name changes are reported, so edits to file contents raise nothing.
                _watcher = new FileSystemWatcher(_folder.FullPath) { NotifyFilter = NotifyFilters.FileName };
                _watcher.Created += (s, e) => OnChanged(null, e.FullPath);
                _watcher.Deleted += (s, e) => OnChanged(e.FullPath, null);
                // A rename counts as removing the old path and adding the new one.
                _watcher.Renamed += (s, e) => OnChanged(e.OldFullPath, e.FullPath);
                _watcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
            }
        }

        public void StopWatch()
        {
            if (_watcher != null)
            {
                _watcher.Dispose();
                _watcher = null;
            }
        }

        private void OnChanged(string removedPath, string addedPath)
        {
            var allFiles = _folder.AllFiles;
            // 文件还没有加载的节点不需要更新
            if (allFiles == null)
            {
                return;
            }
            // Watcher events arrive on thread-pool threads, so the list is locked while it
            // changes. Other code must take the same lock to be kept out.
            lock (allFiles)
            {
                if (removedPath != null)
                {
                    allFiles.Remove(removedPath);
                    if (_folder.CheckedFiles != null)
                    {
                        _folder.CheckedFiles.Remove(removedPath);
                    }
                }
                // The Contains check avoids a duplicate when a created file is already loaded.
                // Hidden or system files are not added, and neither is a file that is gone again,
                // since CheckFileAttributes then gives false.
                if (addedPath != null && !allFiles.Contains(addedPath) && CommonProvider.CheckFileAttributes(addedPath))
                {
                    allFiles.Add(addedPath);
                }
            }
            // The folder is notified after the lock is released.
            _folder.NotifyPropertyChanged("FilesCount");
            _folder.UpdateNodesByFile();
        }
    }
}
