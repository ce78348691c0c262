/*
 * File list contract: it takes a FileExplorerData through SetPath and an extension filter, and
 * raises child-check and directory-change events.
 */
using System.Collections.Generic;

namespace ZennoRo
{
    /// <summary>
    /// 文件列表接口
    /// </summary>
    public interface IFileView
    {
        void SetPath(FileExplorerData data);

        void SetExtensionFilter(List<string> extensionFilter);

        event ChildItemCheckedEventHandle ChildItemChecked;

        event CurrentDirectoryChangedEventHandle CurrentDirectoryChanged;
    }
}
