/*
 * Represents a directory as a URI and a display name, with a way to list the files it contains as
 * IFileInfo items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Ellemex.FileScannerLib
{
    public interface IDirectoryInfo
    {
        Uri Uri { get; }

        string Name { get; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Should align with DirectoryInfo.GetFiles()")]
        IEnumerable<IFileInfo> GetFiles();
    }
}
