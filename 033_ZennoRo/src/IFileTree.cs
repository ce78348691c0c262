using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;

namespace ZennoRo
{
    /// <summary>
    /// 文件浏览器接口
    /// </summary>
    public interface IFileTree
    {
        /// <summary>
        /// 选中的路径
        /// </summary>
        String SelectPath { get; set; }
  
        /// <summary>
        /// 选中的文件地址
        /// </summary>
        Collection<String> CheckedFileSystemEntries { get; }

        /// <summary>
        /// 当前选择的路径改变事件
        /// </summary>
        event ChosePathChangeEventHandle ChosePathChanged;

        /// <summary>
        /// 当前选定的文件或文件夹改变事件
        /// </summary>
        event SelectedPathChangeEventHandle SelectedPathChange;

        /// <summary>
        /// 当前选定的文件或文件夹改变事件
        /// </summary>
        event CheckedItemChangeEventHandle CheckedItemChange;

        /// <summary>
        /// 获取文件树选中的文件路径
        /// </summary>
        /// <returns></returns>
        Collection<String> GetCheckedPaths();

        /// <summary>
        /// 设置选中的文件
        /// </summary>
        /// <param name="defaultData"></param>
        void SetCheckedItems(IEnumerable<string> defaultData);

        /// <summary>
        /// 初始化文件树
        /// </summary>
        /// <param name="data">初始化数据</param>
        void InitTree(List<FileExplorerData> data);

        /// <summary>
        /// 初始化文件树
        /// </summary>
        void InitTree();

        /// <summary>
        /// 设定驱动器过滤器 Include
        /// </summary>
        /// <param name="driveTypes"></param>
        void SetDriveFilterForInclude(List<DriveType> driveTypes);

        /// <summary>
        /// 设定关键字过滤器 Exclude
        /// </summary>
        /// <param name="keywords"></param>
        void SetKeywordFilterForExclude(List<string> keywords);

        /// <summary>
        /// 设定路径过滤器 Exclude
        /// </summary>
        /// <param name="paths"></param>
        void SetPathsFilterForExclude(IEnumerable<string> paths);

        /// <summary>
        /// 设定当前选定的文件或文件夹
        /// </summary>
        /// <param name="selectPath"></param>
        void SetSelectItem(string selectPath);

        /// <summary>
        /// 获取当前选定的文件或文件夹
        /// </summary>
        /// <returns></returns>
        string GetSelectedPath();
    }
}
