/*
 * Gathers file paths, and optionally folder paths, from a list of starting paths, either on a
 * background thread or on the caller's thread. Starting paths that exist as files are taken
 * directly. Every other one is walked depth-first, taking a folder's files before descending into
 * its subfolders. Results accumulate in one shared list that each run replaces, while
 * CollectPathUpdated reports each batch as it is found and CollectPathFinish hands over the whole
 * list at the end. A stop flag and CommonProvider.IsExplorerExit are polled between folders and
 * between filters, so stopping is cooperative, not immediate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

namespace ZennoRo
{
    public class FileExplorerHelper
    {
        /// <summary>
        /// Raised on whichever thread runs the walk (the worker, or the caller of
        /// CollectPathFilePaths), each time with a materialized list of the newly found batch.
        /// </summary>
        public event CollectPathUpdateEventHandle CollectPathUpdated;
        public event CollectPathFinishEventHandle CollectPathFinish;

        /// <summary>
        /// Worker started by StartCollectPathAsync; while it is alive a second start does nothing
        /// and CollectPathFilePaths returns null.
        /// </summary>
        private Thread _thread = null;
        /// <summary>
        /// Polled by every walk loop; once set, the walk ends at the next check rather than in the
        /// middle of listing a folder.
        /// </summary>
        private bool _isStopCollectPathThread = false;

        /// <summary>
        /// Results of the latest run; CollectPaths assigns a new list at its start, so a list
        /// handed out earlier is not cleared by a later run.
        /// </summary>
        private List<string> _allCollectPaths = new List<string>();
        /// <summary>
        /// Patterns each file path is matched against; null means no filtering, which the
        /// single-path constructor sets.
        /// </summary>
        private List<string> _fileFilters = new List<string>();
        private List<string> _checkedPaths = new List<string>();

        /// <summary>
        /// When true, subfolders whose names match a filter (or all subfolders when there are no
        /// filters) are added to the results as well.
        /// </summary>
        private bool _isIncludeFolderPath = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="checkPaths">搜索对象</param>
        /// <param name="filters">过滤方式</param>
        public FileExplorerHelper(List<string> checkPaths, List<string> filters)
        {
            if (_thread != null && _thread.IsAlive)
            {
                return;
            }

            // On a null argument the constructor returns early and the fields keep their empty
            // initializers, so a later run searches nothing and only raises the update and finish
            // events with empty lists.
            if (CommonProvider.IsNull(checkPaths))
            {
                return;
            }

            if (CommonProvider.IsNull(filters))
            {
                return;
            }

            _allCollectPaths = new List<string>();
            // The caller's lists are stored by reference, so changing them after construction
            // changes what a later run searches.
            _fileFilters = filters;
            _checkedPaths = checkPaths;
        }

        public FileExplorerHelper(string checkPath)
        {
            if (_thread != null && _thread.IsAlive)
            {
                return;
            }

            if (CommonProvider.IsNullOrEmpty(checkPath))
            {
                return;
            }

            _allCollectPaths = new List<string>();
            // Null filters send the recursion down its unfiltered branch, so every file in the
            // tree that passes CheckFileAttributes is collected.
            _fileFilters = null;
            _checkedPaths = new List<string>() { checkPath };
        }

        /// <summary>
        /// 异步收集文件路径
        /// </summary>
        /// <param name="isIncludeFolderPath">是否包括文件夹</param>
        public void StartCollectPathAsync(bool isIncludeFolderPath = false)
        {
            // Both fields are set before the running-thread check, so calling this during a walk
            // clears a pending stop and changes the folder option of that same walk instead of
            // starting another.
            _isStopCollectPathThread = false;
            this._isIncludeFolderPath = isIncludeFolderPath;
            if (_thread != null && _thread.IsAlive)
            {
                return;
            }
            _thread = new Thread(new ThreadStart(CollectPaths));
            _thread.Name = "FileExplorerHelper Thread";
            // A background thread does not keep the process alive, so an unfinished walk ends when
            // the application exits.
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// 停止收集文件路径
        /// </summary>
        public void StopCollectPathAsync()
        {
            // Only sets the flag; the worker notices it at its next loop check and may still
            // report the batch of the folder it is listing.
            _isStopCollectPathThread = true;
        }

        /// <summary>
        /// 获取收集的文件
        /// </summary>
        public IEnumerable<string> CollectPathFilePaths()
        {
            // Runs the walk on the calling thread and blocks until it finishes; if the
            // asynchronous walk is still running it returns null instead of waiting.
            if (_thread != null && _thread.IsAlive)
            {
                return null;
            }
            CollectPaths();
            return _allCollectPaths;
        }

        /// <summary>
        /// 更新结果
        /// </summary>
        /// <param name="collectPaths"></param>
        private void NotifyCollectPaths(IEnumerable<string> collectPaths)
        {
            // The handler gets a materialized copy, because collectPaths may be a deferred query
            // over the disk, which the log line's Count and the caller's later ToList each
            // enumerate again.
            if (CollectPathUpdated != null && CommonProvider.IsNotNull(collectPaths))
            {
                CollectPathUpdated(collectPaths.ToList());
            }
            LogHelper.Log("collectPaths Changed:{0}", collectPaths.Count());
        }

        /// <summary>
        /// 收集文件路径
        /// </summary>
        private void CollectPaths()
        {
            LogHelper.Log("collectPaths Start==========");
            _allCollectPaths = new List<string>();

            //目标文件
            var files = _checkedPaths.Where(o => File.Exists(o));
            // files is a deferred query, so File.Exists runs again each time it is enumerated,
            // here and in the Except below.
            if (CommonProvider.IsNotNull(files))
            {
                _allCollectPaths.AddRange(files.ToList());
            }
            if (CommonProvider.IsNotNull(_allCollectPaths))
            {
                // Fires even when no starting path is a file, handing the handler an empty list.
                NotifyCollectPaths(_allCollectPaths);
            }

            //搜索文件夹中的文件
            IEnumerable<string> files2 = _checkedPaths.Except(files);
            // Except yields distinct entries, so a folder listed twice is walked once; anything
            // that is not an existing file, including a path that does not exist, is treated as a
            // folder.
            if (CommonProvider.IsNotNull(files2))
            {
                foreach (var file in files2)
                {
                    if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                    {
                        break;
                    }
                    CollectPathCheckedFilesByRecursion(file);
                }
            }
            //触发完成事件
            if (CollectPathFinish != null)
            {
                // Passes the live result list itself, not a copy.
                CollectPathFinish(_allCollectPaths);
            }
            LogHelper.Log("collectPaths end==========");
        }

        /// <summary>
        /// 收集路径
        /// </summary>
        /// <param name="path"></param>
        private void CollectPathCheckedFilesByRecursion(string path)
        {
            IEnumerable<string> collectPaths = null;
            IEnumerable<string> folders = null;

            if (CommonProvider.IsNotNull(_fileFilters))
            {
                foreach (var extenFilter in _fileFilters)
                {
                    if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                    {
                        break;
                    }
                    try
                    {
                        // Each filter lists the folder again and keeps paths for which IsContains
                        // holds, so a file matching two filters is reported and stored twice.
                        collectPaths = Directory.EnumerateFiles(path).Where(o => CommonProvider.CheckFileAttributes(o) && CommonProvider.IsContains(o, extenFilter));
                    }
                    catch (System.Exception ex)
                    {
                        LogHelper.Log(ex);
                    }
                    if (CommonProvider.IsNotNull(collectPaths))
                    {
                        NotifyCollectPaths(collectPaths);
                        _allCollectPaths.AddRange(collectPaths.ToList());
                    }
                }
            }
            else
            {
                try
                {
                    collectPaths = Directory.EnumerateFiles(path).Where(o => CommonProvider.CheckFileAttributes(o));
                }
                catch (System.Exception ex)
                {
                    LogHelper.Log(ex);
                }
                if (CommonProvider.IsNotNull(collectPaths))
                {
                    NotifyCollectPaths(collectPaths);
                    _allCollectPaths.AddRange(collectPaths.ToList());
                }
            }
            try
            {
                // Listing failures are swallowed, so an unreadable folder contributes no
                // subfolders and the walk goes on with its siblings.
                folders = Directory.EnumerateDirectories(path).Where(o => CommonProvider.CheckFileAttributes(o));
            }
            catch { }
            if (CommonProvider.IsNotNull(folders))
            {
                if (_isIncludeFolderPath)
                {
                    // Only subfolders are matched here; the starting folders themselves are never
                    // added as folder results.
                    FilterDriectories(folders);
                }

                foreach (var driectory in folders)
                {
                    if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                    {
                        break;
                    }
                    if (CommonProvider.CheckFileAttributes(driectory))
                    {
                        CollectPathCheckedFilesByRecursion(driectory);
                    }
                }
            }
        }

        /// <summary>
        /// 过滤文件目录
        /// </summary>
        /// <param name="directories"></param>
        private void FilterDriectories(IEnumerable<string> directories)
        {
            if (CommonProvider.IsNull(directories))
            {
                return;
            }
            if (CommonProvider.IsNotNull(_fileFilters))
            {
                foreach (var filter in _fileFilters)
                {
                    if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                    {
                        break;
                    }
                    if (filter != null)
                    {
                        // Every '*' is removed from the filter, e.g. "*.log" becomes ".log", which
                        // is then looked for in the folder's own name; a filter made only of '*'
                        // leaves nothing and adds no folders.
                        var searchVs = filter.ToArray().Where(o => o != '*');
                        if (searchVs.Count() > 0)
                        {
                            string searchword = new string(searchVs.ToArray());
                            IEnumerable<string> searchFolders = directories.Where(o => o != null && CommonProvider.IsContains(System.IO.Path.GetFileName(o), searchword));
                            if (CommonProvider.IsNotNull(searchFolders))
                            {
                                NotifyCollectPaths(searchFolders);
                                _allCollectPaths.AddRange(searchFolders.ToList());
                            }
                        }
                    }
                }
            }
            else
            {
                // Without filters every subfolder passed in is added as a result.
                NotifyCollectPaths(directories);
                _allCollectPaths.AddRange(directories.ToList());
            }
        }
    }
}
