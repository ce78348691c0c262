/*
 * Declares the callback signatures used as event types across the file explorer. IFileTree raises
 * ChosePathChanged and CheckedItemChange with these shapes, and IFileView raises ChildItemChecked
 * and CurrentDirectoryChanged.
 */
using System;
using System.Collections.Generic;

namespace ZennoRo
{
    /// <summary>
    /// 路径更改按钮触发事件的委托声明
    /// </summary>
    /// <param name="FilesCount"></param>
    /// <param name="FoldersCount"></param>
    /// <param name="Size"></param>
    public delegate void FileExplorerFileChangeEventhandle(Int64 FilesCount, Int64 FoldersCount, Int64 Size);

    /// <summary>
    /// 选择路径改变委托声明
    /// </summary>
    /// <param name="SelectedPath"></param>
    public delegate void FilesExplorerSelectedPathChangeEventHandle(string SelectedPath);

    /// <summary>
    /// 当选定条目的状态改变时触发的事件的委托声明
    /// </summary>
    /// <param name="CheckedItemPath"></param>
    /// <param name="IsChecked"></param>
    public delegate void FileExplorerCheckedItemChangeEventhandle(string CheckedItemPath, bool IsChecked);

    public delegate void CollectDataFinishEventHandle();

    public delegate void CollectDataUpdateEventHandle(IEnumerable<FileExplorerData> filePaths);

    public delegate void CollectPathUpdateEventHandle(IEnumerable<String> filePaths);

    public delegate void CollectPathFinishEventHandle(IEnumerable<String> allFilePaths);

    public delegate void CollectEventHandle();

    public delegate void ChosePathChangeEventHandle(String chosePath);

    /// <summary>
    /// isChecked is a nullable bool, so a handler can receive null as well as true or false and
    /// should handle all three.
    /// </summary>
    public delegate void CheckedItemChangeEventHandle(string checkedItemPath, bool? isChecked);

    public delegate void CurrentDirectoryChangedEventHandle(String path);

    /// <summary>
    /// isFolder tells the handler whether the checked path is a folder or a file.
    /// </summary>
    public delegate void ChildItemCheckedEventHandle(String path, Boolean isFolder, Boolean isChecked);

}
