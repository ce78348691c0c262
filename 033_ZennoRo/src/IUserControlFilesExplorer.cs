using System.Windows;
namespace ZennoRo
{
    /// <summary>
    /// 檔案目錄樹事件 object。
    /// </summary>
    public interface IUserControlFilesExplorer
    {
        /// <summary>
        /// Raised when an item's check box is checked in the tree.
        /// </summary>
        event RoutedEventHandler FilesExplorerCheckboxChecked;                                        //當目錄樹被Check時觸發
        /// <summary>
        /// Raised when the item selected with the mouse changes, not when check boxes change.
        /// </summary>
        event FilesExplorerSelectedPathChangeEventHandle FilesExplorerSelectedPathChanged;            //滑鼠選擇的目錄改變時觸發
        /// <summary>
        /// Raised when the set of checked items changes.
        /// </summary>
        event FileExplorerCheckedItemChangeEventhandle FileExplorerCheckedItemChanged;

        //屬性
        bool IsTreeViewItemExist { get; }
        /// <summary>
        /// True when no item in the tree is currently selected.
        /// </summary>
        bool IsNothingSelected { get; }

        /// <summary>
        /// 重新加入資料結構至檔案目錄樹。
        /// </summary>
        void LoadEmptyNode();

        /// <summary>
        /// Loads the tree from its default source; the overload taking an object loads a
        /// caller-supplied source instead.
        /// </summary>
        void LoadData();

        /// <summary>
        ///  取得檔案目錄樹已被選取項目。
        /// </summary>
        /// <returns>已選擇項目的路徑。</returns>
        System.Collections.ObjectModel.Collection<string> GetCheckedPaths();

        /// <summary>
        /// 取得目前選擇目錄樹路徑。
        /// </summary>
        string GetSelectedPath();

        /// <summary>
        /// Check every item。
        /// </summary>
        void SelectAll();

        /// <summary>
        /// Checks every path in the collection; the return value reports whether the check
        /// succeeded.
        /// </summary>
        bool SelectPath(System.Collections.Generic.IEnumerable<string> collection);
        bool SelectPath(string path);

        /// <summary>
        /// UnCheck every item.
        /// </summary>
        void UnCheckAll();

        /// <summary>
        /// Unchecks each path in the collection, leaving other checked items unchanged.
        /// </summary>
        void UnCheck(System.Collections.Generic.IEnumerable<string> collection);

        void UnCheck(string path);

        /// <summary>
        /// Check selected path;
        /// </summary>
        void CheckSelectedPaths();

        /// <summary>
        /// 清除檔案目錄。
        /// </summary>
        void ClearFileExplorer();

        /// <summary>
        /// Load treeView的顯示source。
        /// </summary>
        /// <param name="data">FileExplorerData or FileExplorerData's inherited.</param>
        void LoadData(object data);

        /// <summary>
        /// Replaces the tree's source with the given list of FileExplorerData items.
        /// </summary>
        void LoadDataSource(System.Collections.Generic.List<FileExplorerData> datas);

        /// <summary>
        /// Only files whose extensions appear in this list are included.
        /// </summary>
        void SetExtensionFilterForInclude(System.Collections.Generic.List<string> extensionFilter);

        /// <summary>
        /// Only drives whose DriveType appears in this list are shown.
        /// </summary>
        void SetDriveFilterForInclude(System.Collections.Generic.List<System.IO.DriveType> driveTypes);

        /// <summary>
        /// Items matching any of these keywords are excluded.
        /// </summary>
        void SetKeywordFilterForExclude(System.Collections.Generic.List<string> keywords);

        /// <summary>
        /// Items under any of these paths are excluded.
        /// </summary>
        void SetPathsFilterForExclude(System.Collections.Generic.IEnumerable<string> paths);

        /// <summary>
        /// Returns checked files after the extension, drive, keyword and path filters have been
        /// applied.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> GetCheckedFilesWithFilter();

        void SearchWord(string searWord);
    }

    /// <summary>
    /// SearchWordBox 搜尋字元有變動時觸發。
    /// </summary>
    /// <param name="newSearchWord">目前搜尋文字。</param>
    public delegate void SearchWordChangedEventHandle(string newSearchWord);

    /// <summary>
    /// treeView目錄被選取時觸發
    /// </summary>
    /// <param name="SelectedData">目錄被選取時目錄資料。</param>
    public delegate void SelectedPathChangeEventHandle(FileExplorerData SelectedData);
}
