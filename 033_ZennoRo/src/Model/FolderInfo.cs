/*
 * Models one folder node of a file-explorer tree that a UI binds to through property-change
 * notifications, with a three-state check mark where null means partly checked. Setting IsChecked
 * pushes a true or false state down through every descendant with changeChildNodes, then climbs
 * the ParentNode chain, where updateNodesByChild recomputes each ancestor from its children and
 * its own file lists. A true state copies AllFiles into CheckedFiles and a false state clears
 * CheckedFiles, so a node's file selection follows its check mark. IsCheckedWhenInit and
 * IsCheckedWithoutChange set the same state with less propagation, and expanding a node also
 * expands its ancestors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.ComponentModel;

namespace ZennoRo.Model
{
    ///<summary>
    /// 文件管理器文件夹数据类型
    ///</summary>
    public class FolderInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// 库存根节点，用于Windows Explorer的角色定位
        /// </summary>
        public  static FolderInfo LibraryRoot;

        /// <summary>
        /// 计算机存根节点，用于Windows Explorer的角色定位
        /// </summary>
        public static FolderInfo ComputerRoot;

        /// <summary>
        /// 所有目录/文件的顶层节点
        /// </summary>
        public static FolderInfo Root;

        /// <summary>
        /// 根目录的集合，其中包含了库文件和计算机文件夹
        /// </summary>
        public static List<FolderInfo> RootFolders;

        /// <summary>
        /// 当前节点，在初始化的时候是否被加载
        /// </summary>
        public bool IsLoadedWhenInit { get; set; }

        /// <summary>
        /// 当前节点绑定的数据类型
        /// </summary>
        public FileExplorerData FileExplorerData { get; set;}

        #region 通知UI更新的方法以及属性
        /// <summary>
        /// 可以触发UI改变的属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 用属性的名字通知UI该属性已经被改动
        /// </summary>
        /// <param name="name"></param>
        public void NotifyPropertyChanged(string name)
        {
            // With no subscribers the event field is null, so raising is skipped instead of
            // throwing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        /// <summary>
        /// 当前文件夹的名字
        /// </summary>
        private string _displayName = string.Empty;
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // Notifies only on a real change, so rebinding the same name raises no event.
                if (_displayName != value)
                {
                    _displayName = value;
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// 当前文件夹的完整路径
        /// </summary>
        private string _fullPath = string.Empty;
        public string FullPath
        {
            get { return _fullPath; }
            set
            {
                if (_fullPath != value)
                {
                    _fullPath = value;
                    NotifyPropertyChanged("FullPath");
                }
            }
        }

        /// <summary>
        /// 控制tooltip 变量。
        /// </summary>
        private string tooltip;

        /// <summary>
        /// 当前文件夹节点的Tip
        /// </summary>
        public string ToolTip
        {
            // An explicitly assigned tooltip wins; otherwise paths that CommonProvider.IsShellPath
            // accepts show DisplayName and all others show FullPath.
            get
            {
                if (!tooltip.IsNullOrEmpty())
                {
                    return tooltip;
                }

                if (FullPath == null)
                {
                    return string.Empty;
                }

                if (CommonProvider.IsShellPath(this.FullPath))
                {
                    return this.DisplayName;
                }

                return this.FullPath;
            }

            set
            {
                // Null or empty values are ignored, so once a tooltip is set it cannot be cleared
                // back to the computed fallback through this setter.
                if (value.IsNullOrEmpty())
                {
                    return;
                }

                if (value != tooltip)
                {
                    tooltip = value;
                }
            }
        }

        /// <summary>
        /// 当前文件夹的Icon
        /// </summary>
        private ImageSource _icon;
        public ImageSource Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    NotifyPropertyChanged("Icon");
                }
            }
        }

        /// <summary>
        /// 目录下含有的文件数目
        /// </summary>
        public int FilesCount
        {
            // Reads 0 when AllFiles is null, which updateNodesByChild relies on when it compares
            // file counts.
            get { return AllFiles.IsNull() ? 0 : AllFiles.Count(); }
        }

        /// <summary>
        /// 所有的文件名集合
        /// </summary>
        public List<string> AllFiles { get; set; }

        /// <summary>
        /// 选中的文件名集合
        /// </summary>
        private List<string> _checkedFiles;
        public List<string> CheckedFiles
        {
            get { return _checkedFiles; }
            set
            {
                if (_checkedFiles != value)
                {
                    // Unlike the other setters this raises no PropertyChanged, and the list is
                    // stored by reference, so callers that mutate it change this node's selection
                    // directly.
                    _checkedFiles = value;
                }
            }
        }

        /// <summary>
        /// CheckBox 用来设置IsChecked是否改变CheckFiles
        /// </summary>
        Boolean? _isChecked = false;
        public Boolean? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Logs every assignment, including ones that leave the value unchanged.
                LogHelper.Log(" Set IsChecked value:{0}   Path:{1}", value, this.FullPath);
                if (_isChecked != value)
                {
                    _isChecked = value;
                    // A null (partial) state is not pushed down, since only true or false can be
                    // copied to every child; ancestors are recomputed for all three states.
                    if (_isChecked.HasValue)
                    {
                        //设置子节点和父节点都是一样的状态
                        changeChildNodes(this);
                    }
                    //改变父节点的状态
                    changeParentNodes(this);

                    // Example: AllFiles [a,b,c] with CheckedFiles [a] becomes CheckedFiles [a,b,c]
                    // after checking.
                    if (_isChecked == true)
                    {
                        //全选中
                        checkAllFiles();
                    }

                    if (_isChecked == false)
                    {
                        //全部不选中
                        clearCheckFiles();
                    }

                    NotifyPropertyChanged("IsChecked");
                }                
            }
        }


        /// <summary>
        /// 初始化的的时候用于设置IsChecked
        /// </summary>
        public Boolean? IsCheckedWhenInit
        {
            // Used while building the tree: it neither cascades to children nor recomputes
            // parents, and a false value leaves CheckedFiles as it was.
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;

                    if (_isChecked == true)
                    {
                        //全选中
                        checkAllFiles();
                    }

                    NotifyPropertyChanged("IsChecked");
                }
            }
        }


        /// <summary>
        /// 在不改变所有文件状态的情况下，改变IsChecked值, 避免在不必要的情况下去循环所有文件
        /// </summary>
        public Boolean? IsCheckedWithoutChange
        {
            // Same as IsChecked except that changeParentNodes is not called, so ancestors keep
            // their current state; the node's own files and its descendants are still updated.
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    if (_isChecked.HasValue)
                    {
                        //设置子节点和父节点都是一样的状态
                        //循环去改变全部
                        changeChildNodes(this);
                    }

                    if (_isChecked == true)
                    {
                        //全选中
                        checkAllFiles();
                    }

                    if (_isChecked == false)
                    {
                        //全部不选中
                        clearCheckFiles();
                    }

                    NotifyPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// 当选中当前节点的时候，需要把所有文件填充进去
        /// </summary>
        private void checkAllFiles()
        {
            // With no AllFiles nothing is added and CheckedFiles stays as it was, possibly null.
            if (AllFiles == null) {
                return;
            }
            if (AllFiles.IsNotNull())
            {
                if (this._checkedFiles == null) {
                    this._checkedFiles = new List<string>();
                }

                // Except drops names already checked, so AddRange adds no duplicates; it also
                // collapses repeated names in AllFiles. Example: AllFiles [a,b,b,c], CheckedFiles
                // [b] adds [a,c].
                var checkFiles = this.AllFiles.Except(this._checkedFiles).ToList();

                //直接全部添加到checkedFiles集合里面
                this.CheckedFiles.AddRange(checkFiles);
            }
        }

        /// <summary>
        /// 当去掉选中当前节点的时候需要把所有文件清空
        /// </summary>
        private  void clearCheckFiles()
        {
            // A null list is left null rather than created empty.
            if (this._checkedFiles == null) {
                return;
            }
            this._checkedFiles.Clear();
        }

        /// <summary>
        /// 连同Parent Node 一起选中
        /// </summary>
        private void changeChildNodes(FolderInfo currentFolder)
        {
            // Walks the subtree depth-first and writes each child's backing field directly, so the
            // child's IsChecked setter (logging and parent recomputation) does not run for every
            // descendant; only the change notification is raised.
            if (currentFolder.ChildNodes != null)
            {
                if (currentFolder.ChildNodes.Count > 0)
                {
                    for (int i = 0; i < currentFolder.ChildNodes.Count; i++)
                    {
                        FolderInfo childFolder = currentFolder.ChildNodes[i];
                        // On recursive calls currentFolder is the child just set, so the same true
                        // or false value flows to every level.
                        childFolder._isChecked = currentFolder.IsChecked;

                        if (childFolder._isChecked == true)
                        {
                            //全选中
                            childFolder.checkAllFiles();
                        }

                        if (childFolder._isChecked == false)
                        {
                            //全部不选中
                            childFolder.clearCheckFiles();
                        }
                        childFolder.NotifyPropertyChanged("IsChecked");

                        // Recurses only into children whose collection exists; an empty collection
                        // simply ends the loop.
                        if (childFolder._chidNodes != null)
                        {
                            changeChildNodes(childFolder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 向上迭代，递归修改Parent Folder的选中情况
        /// </summary>
        private void changeParentNodes(FolderInfo currentFolder)
        {
            // Climbs one level per call; the climb ends at a node without a parent or at a parent
            // whose child collection is null or empty.
            if (currentFolder.ParentNode != null)
            {
                FolderInfo parentFolder = currentFolder.ParentNode;
                if (parentFolder._chidNodes == null)
                {
                    return;
                }

                if (parentFolder._chidNodes.Count == 0)
                {
                    return;
                }

                //设置自己
                updateNodesByChild(parentFolder);

                //设置父亲节点
                if (parentFolder._parentNode != null)
                {
                    // The parent is recomputed before its own parent, so each ancestor reads
                    // already-updated child states.
                    changeParentNodes(parentFolder);
                }
            }
        }

        /// <summary>
        /// 通过子节点的状态判断自己的状态(Parent Node)
        /// 规则：
        /// 1）子节点全部选中 true
        /// 2）子节点只有部分选中和未选中 null
        /// 3）子节点全部取消 false
        /// </summary>
        /// <param name="folderInfo"></param>
        private void updateNodesByChild(FolderInfo folderInfo)
        {
            //子节点的状态
            int valueTrueCount = 0;
            // Children are tallied as true, false or null; the parent's new state comes from
            // comparing these counts with the total.
            int valueFalseCount = 0;
            int valueUndefinedCount = 0;
            int valueAllCount = 0;

            Boolean? targetStatus;
            targetStatus = null;

            if (folderInfo.ChildNodes.IsNotNull())
            {
                // An empty but non-null collection gives a total of 0, which equals the true
                // tally, so childless nodes with the default empty collection take the all-checked
                // branch below, not the ChildNodes-null branch.
                valueAllCount = folderInfo.ChildNodes.Count;
                for (int i = 0; i < folderInfo.ChildNodes.Count; i++)
                {
                    FolderInfo childFolder = folderInfo.ChildNodes[i];
                    if (childFolder.IsChecked == null)
                    {
                        valueUndefinedCount++;
                    }
                    else
                    {
                        if (childFolder.IsChecked == true)
                        {
                            valueTrueCount++;
                        }
                        else
                        {
                            valueFalseCount++;
                        }
                    }
                }

                // Example: 3 children all true, FilesCount 5: CheckedFiles with 5 names gives
                // true, with 2 gives null.
                if (valueTrueCount == valueAllCount)
                {
                    //全选中
                    if (folderInfo.CheckedFiles != null)
                    {
                        //这里IsNotNull判断不到Empty的情况
                        if (folderInfo.FilesCount <= folderInfo.CheckedFiles.Count)
                        {
                            targetStatus = true;
                        }
                        else
                        {
                            targetStatus = null;
                        }
                    }
                    else
                    {
                        // With no CheckedFiles list, a node already true returns early without
                        // notifying; otherwise files present mean partial and no files mean fully
                        // checked.
                        if (folderInfo._isChecked != true)
                        {
                            if (folderInfo.FilesCount > 0)
                            {
                                //该目录下包含文件(1、当前文件夹展开过；2、当前文件夹拥有子节点)
                                targetStatus = null;
                            }
                            else
                            {
                                //该目录下不包含文件
                                targetStatus = true;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else if (valueFalseCount == valueAllCount)
                {
                    //全不选中
                    if (folderInfo.CheckedFiles != null)
                    {
                        if (folderInfo.CheckedFiles.IsNotNull())
                        {
                            targetStatus = null;
                        }
                        else
                        {
                            targetStatus = false;
                        }
                    }
                    else
                    {
                        // Without a CheckedFiles list, all-unchecked children make the node
                        // unchecked.
                        targetStatus = false;
                    }
                }
                else
                {
                    //部分选中部分不选中
                    targetStatus = null;
                }
            }
            else
            {
                // Reached only when ChildNodes has been set to null; IsLoaded decides whether the
                // node's own file lists can be trusted.
                if (folderInfo.IsLoaded == true)
                {
                    if (folderInfo.CheckedFiles != null)
                    {
                        // Example: FilesCount 4 gives true for 4 checked, false for 0 and null for
                        // 2. With 0 files and 0 checked the first test gives true. A count above
                        // FilesCount matches no test and leaves the initial null.
                        if (folderInfo.CheckedFiles.Count == folderInfo.FilesCount)
                        {
                            targetStatus = true;
                        }
                        else if (folderInfo.CheckedFiles.Count == 0)
                        {
                            targetStatus = false;
                        }
                        else if (folderInfo.CheckedFiles.Count > 0 && folderInfo.CheckedFiles.Count < folderInfo.FilesCount)
                        {
                            targetStatus = null;
                        }
                    }
                    else
                    {
                        if (folderInfo._isChecked != true)
                        {
                            if (folderInfo.FilesCount > 0)
                            {
                                //该目录下包含文件(1、当前文件夹展开过；2、当前文件夹拥有子节点)
                                targetStatus = null;
                            }
                            else
                            {
                                //该目录下不包含文件
                                targetStatus = true;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // An unloaded node (IsLoaded false or null) is treated as unchecked.
                    targetStatus = false;
                }
            }

            // Writes the backing field so the IsChecked setter does not cascade back down to the
            // children; a false result does not clear CheckedFiles here.
            folderInfo._isChecked = targetStatus;

            if (folderInfo._isChecked == true)
            {
                //全选中
                folderInfo.checkAllFiles();
            }

            
            // Notifies even when the state did not change.
            folderInfo.NotifyPropertyChanged("IsChecked");    
        }

        /// <summary>
        /// 展开所有的Parent Node
        /// </summary>
        private void expandParentNode(FolderInfo currentNode)
        {
            // The parent's IsExpandItem setter calls expandParentNode on that parent too, so the
            // upward walk also restarts from each level it passes.
            if (currentNode.ParentNode != null)
            {
                if (currentNode.ParentNode.IsExpandItem == false)
                {
                    currentNode.ParentNode.IsExpandItem = true;
                }
                expandParentNode(currentNode.ParentNode);
            }
        }

        /// <summary>
        /// 该节点所有的二级以及二级节点以下的所有节点集合
        /// </summary>
        RangeObservableCollection<FolderInfo> _chidNodes = new RangeObservableCollection<FolderInfo>();
        /// <summary>
        /// Starts as an empty collection rather than null, which steers updateNodesByChild into its
        /// child-counting branch.
        /// </summary>
        public RangeObservableCollection<FolderInfo> ChildNodes
        {
            get { return _chidNodes; }
            set
            {
                if (_chidNodes != value)
                {
                    _chidNodes = value;
                    NotifyPropertyChanged("ChildNodes");
                }
            }
        }

        /// <summary>
        /// 节点父节点
        /// </summary>
        private FolderInfo _parentNode = null;
        public FolderInfo ParentNode
        {
            get { return _parentNode; }
            set
            {
                if (_parentNode != value)
                {
                    _parentNode = value;
                    NotifyPropertyChanged("ParentNode");
                }
            }
        }

        /// <summary>
        /// 是不是节点展开
        /// </summary>
        private bool _isExpandItem = false;
        public bool IsExpandItem
        {
            get { return _isExpandItem; }
            set
            {
                if (_isExpandItem != value)
                {
                    _isExpandItem = value;
                    NotifyPropertyChanged("IsExpandItem");
                }

                //设置成展开的时候需要将Parent节点也展开
                if (_isExpandItem)
                {
                    // Runs on every assignment of true, even when the node was already expanded,
                    // so ancestors are expanded again.
                    expandParentNode(this);
                }
            }
        }

        /// <summary>
        /// 绑定到TreeView IsExpanded上的数据，主要用于初始化的时候设置，如果用于Binding的时候容易造成TreeView的绑定出现
        /// 不断循环的过程，增加了内存的负担，容易造成TreeView出错
        /// </summary>
        public bool IsExpandWhenInit { get; set; }

        /// <summary>
        /// 是否选中TreeView中 Item
        /// </summary>
        private bool _isSelectedItem = false;
        public bool IsSelectedItem
        {
            get { return _isSelectedItem; }
            set
            {
                if (_isSelectedItem != value)
                {
                    _isSelectedItem = value;
                    NotifyPropertyChanged("IsSelectedItem");
                }
            }
        }

        /// <summary>
        /// 是不是显示checkbox
        /// </summary>
        private bool _isShowCheckBox = true;
        public bool IsShowCheckBox
        {
            get { return _isShowCheckBox; }
            set
            {
                if (_isShowCheckBox != value)
                {
                    _isShowCheckBox = value;
                    NotifyPropertyChanged("IsShowCheckBox");
                }
            }
        }

        /// <summary>
        /// Shell 32 文件对象
        /// </summary>
        public object ShellObject { get; set; }

        /// <summary>
        /// 判断当前文件夹节点是不是计算机节点的子节点
        /// </summary>
        public bool IsComputerNodes { get; set; }

        /// <summary>
        /// 实现ToString方法，方便调试打印出正确的格式输出当前类
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Includes the path, display name and computer-node flag.
            return string.Format("FolderInfo Path:{0}  Name:{1}     IsComputerNode:{2}",
                this.FullPath,
                this.DisplayName,
                this.IsComputerNodes                
                );
        }

        /// <summary>
        /// For use after CheckedFiles or AllFiles were changed directly: recomputes this node from
        /// its children and files first, then walks up through its ancestors.
        /// </summary>
        public void UpdateNodesByFile() {
            this.updateNodesByChild(this);
            this.changeParentNodes(this);
        }

        public void StartWatch() {
            // Only the first call creates and starts a watcher; later calls do nothing while the
            // reference is held.
            if (_watcherHelper == null) {
                this._watcherHelper = new WatchHelper(this);
                _watcherHelper.StartWatch();
            }
        }

        public void StoptWatch() {
            // The stopped watcher is kept, so a later StartWatch neither creates nor restarts one.
            if (_watcherHelper != null) {
                _watcherHelper.StopWatch();
            }
        }

        private WatchHelper _watcherHelper = null;

        public bool IsHaveExcludePath { get; set; }

        /// <summary>
        /// Starts false, so an unloaded node with a null child collection counts as unchecked in
        /// updateNodesByChild.
        /// </summary>
        Boolean? isLoaded = false;

        /// <summary>
        /// 当前文件夹的节点是否已经加载完毕，该属性很重要，因为后面的逻辑判断依赖于该属性
        /// 如果节点没有加载，并且没有子节点则，则认为该节点完全打开来查看过，且下面没有文件
        /// 如果没有该属性判断是不是被展开过则会丢掉未展开Item的CheckedFiles
        /// </summary>
        public Boolean? IsLoaded
        {
            get { return isLoaded; }
            set
            {
                // Raises no change notification.
                if (isLoaded != value)
                {
                    isLoaded = value;
                }
            }
        }

    }
}
