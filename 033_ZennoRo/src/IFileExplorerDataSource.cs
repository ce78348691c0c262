/*
 * Contract for building the initial FileExplorerData list, with source and checkbox display both
 * optional.
 */
using System.Collections.Generic;

namespace ZennoRo
{
    /// <summary>
    /// 文件树数据接口
    /// </summary>
    public interface IFileExplorerDataSource
    {
        List<FileExplorerData> InitDefaultDataSource(object source = null,bool isShowCheckBox = true);
    }
}
