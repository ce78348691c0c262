/*
 * Walks a set of FileExplorerData entries on a background thread and reports, through events only,
 * the files and optionally the folders that match the filters. CollectPaths raises
 * CollectPathStarted, optionally matches the starting entries themselves as folders, then walks
 * each one depth-first: for each filter it asks the entry for matching files, then recurses into
 * its subfolders. No results are kept, so a handler that needs the full set must gather the
 * CollectDataUpdate batches until CollectDataFinish fires. Stopping is cooperative through a flag
 * and CommonProvider.IsExplorerExit, checked between filters and folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZennoRo
{
    public class SearchHelper
    {
        /// <summary>
        /// Receives each batch as the enumerable produced by FileExplorerData, not a copy, and is
        /// raised on the worker thread.
        /// </summary>
        public event CollectDataUpdateEventHandle CollectDataUpdate;
        public event CollectDataFinishEventHandle CollectDataFinish;
        /// <summary>
        /// Raised first on the worker thread, before any folder matching or file search.
        /// </summary>
        public event CollectEventHandle CollectPathStarted;

        private Thread _thread = null;
        private bool _isStopCollectPathThread = false;
        /// <summary>
        /// Stays non-null because the constructor only assigns a checked list; when it is empty,
        /// neither files nor folders are reported, since both searches loop over it.
        /// </summary>
        private List<string> _fileFilters = new List<string>();
        private List<FileExplorerData> _checkedPaths = new List<FileExplorerData>();
        private bool isIncludeFolderPath = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="checkPaths">搜索对象</param>
        /// <param name="filters">过滤方式</param>
        public SearchHelper(List<FileExplorerData> checkPaths, List<string> filters)
        {
            if (_thread != null && _thread.IsAlive)
            {
                return;
            }

            if (CommonProvider.IsNull(checkPaths))
            {
                return;
            }

            if (CommonProvider.IsNull(filters))
            {
                return;
            }

            // Lists are stored by reference; on a null argument the constructor returns early, and
            // a run then walks the empty default list and only raises the start and finish events.
            _fileFilters = filters;
            _checkedPaths = checkPaths;
        }

        /// <summary>
        /// 异步收集文件路径
        /// </summary>
        /// <param name="isIncludeFolderPath">是否包括文件夹</param>
        public void StartCollectPathAsync(bool isIncludeFolderPath = false)
        {
            // Set before the running check, so a call during a walk clears a pending stop and
            // changes that walk's folder option rather than starting a second one.
            _isStopCollectPathThread = false;
            this.isIncludeFolderPath = isIncludeFolderPath;
            if (_thread != null && _thread.IsAlive)
            {
                return;
            }
            _thread = new Thread(new ThreadStart(CollectPaths));
            _thread.Name = "FileExplorerHelper Thread";
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// 停止收集文件路径
        /// </summary>
        public void StopCollectPathAsync()
        {
            _isStopCollectPathThread = true;
        }

        /// <summary>
        /// 更新结果
        /// </summary>
        /// <param name="allCollectDatas"></param>
        private void NotifyCollectDatas(IEnumerable<FileExplorerData> allCollectDatas)
        {
            if (CollectDataUpdate != null)
            {
                // The same enumerable is then counted for the log, so a deferred query behind it
                // is enumerated at least twice.
                CollectDataUpdate(allCollectDatas);
            }
            LogHelper.Log("collectPaths Changed:{0}", allCollectDatas.Count());
        }

        /// <summary>
        /// 收集文件路径
        /// </summary>
        private void CollectPaths()
        {
            LogHelper.Log("collectPaths Start==========");

            if (CollectPathStarted != null)
            {
                CollectPathStarted();
            }

            //需要搜索文件夹
            if (isIncludeFolderPath)
            {
                // The starting entries themselves are matched as folders here, before any of them
                // is walked.
                FilterDriectories(_checkedPaths);
            }

            //从选中的目录开始搜索
            foreach (var data in _checkedPaths)
            {
                if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                {
                    break;
                }
                CollectPathCheckedFilesByRecursion(data);
            }

            //触发完成事件
            if (CollectDataFinish != null)
            {
                CollectDataFinish();
            }
            LogHelper.Log("collectPaths end==========");
        }

        /// <summary>
        /// 收集路径
        /// </summary>
        /// <param name="data"></param>
        private void CollectPathCheckedFilesByRecursion(FileExplorerData data)
        {
            IEnumerable<FileExplorerData> collectPaths = null;
            IEnumerable<FileExplorerData> folders = null;

            foreach (var extenFilter in _fileFilters)
            {
                if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                {
                    break;
                }
                // One request per filter; the entry's EnumerateFiles receives the raw filter
                // string, asterisks included.
                collectPaths = data.EnumerateFiles(extenFilter);
                if (CommonProvider.IsNotNull(collectPaths))
                {
                    NotifyCollectDatas(collectPaths);
                }
            }

            // string.Empty is passed as the filter; each returned subfolder is recursed into only
            // when CheckFileAttributes accepts its FullPath.
            folders = data.EnumerateDirectories(string.Empty);
            if (CommonProvider.IsNotNull(folders))
            {
                if (isIncludeFolderPath)
                {
                    FilterDriectories(folders);
                }

                foreach (var dataFolder in folders)
                {
                    if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                    {
                        break;
                    }
                    if (CommonProvider.CheckFileAttributes(dataFolder.FullPath))
                    {
                        CollectPathCheckedFilesByRecursion(dataFolder);
                    }
                }
            }
        }

        /// <summary>
        /// 过滤文件目录
        /// </summary>
        /// <param name="directories"></param>
        private void FilterDriectories(IEnumerable<FileExplorerData> directories)
        {
            if (CommonProvider.IsNull(directories))
            {
                return;
            }

            foreach (var filter in _fileFilters)
            {
                if (_isStopCollectPathThread || CommonProvider.IsExplorerExit)
                {
                    break;
                }

                if (filter != null)
                {
                    var searchVs = filter.ToArray().Where(o => o != '*');
                    if (searchVs.Count() > 0)
                    {
                        string searchword = new string(searchVs.ToArray());
                        // Matching uses the last segment of DisplayName, not FullPath; e.g. the
                        // filter "*report*" becomes "report", and IsContains looks for it in that
                        // name.
                        IEnumerable<FileExplorerData> searchFolders = directories.Where(o => o != null && CommonProvider.IsContains(System.IO.Path.GetFileName(o.DisplayName), searchword));
                        if (CommonProvider.IsNotNull(searchFolders))
                        {
                            NotifyCollectDatas(searchFolders);
                        }
                    }
                }
            }
        }
    }
}
