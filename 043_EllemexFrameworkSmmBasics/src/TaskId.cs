/*
 * Task kinds; Unknown is 0 and the rest number up in declaration order, so inserting or reordering
 * members changes their stored values.
 */
namespace Ellemex.Framework.SmmBasics
{
    public enum TaskId
    {
        Unknown = 0,
        Cleanup,
        DeleteEntries,
        DeleteFolder,
        DeleteSmallFiles,
        FileScanner,
        RenameEntries,
        RestThumbnailState,
        Scanning,
        SmmSync,
        ThumbnailExtraction,
        TransientThumbnail,
        UpdateFiles,
        Update,
        WriteBackMetadata,
        ThumbnailUpgrade,

        Dummy1,
        Dummy2,
        Dummy3
    }
}
