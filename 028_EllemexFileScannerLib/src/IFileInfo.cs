/*
 * Describes a single file through the scanner's abstraction: its identity, size, UTC timestamps,
 * attributes, drive readiness, and deletion.
 */
using System;


namespace Ellemex.FileScannerLib
{
    public interface IFileInfo
    {
        Uri Uri { get; }

        string Name { get; }

        string Extension { get; }

        long Length { get; }

        bool Exists { get; }

        DateTime LastWriteTimeUtc { get; }

        DateTime CreationTimeUtc { get; }

        bool IsSystemOrHidden { get; }

        void Delete();

        bool IsDriveReady { get; }
    }
}
