/*
 * Names the three kinds of tag-parsing task: folder, upgrade and user.
 */
namespace Ellemex.FileScannerLib
{
    public enum TagParserTaskType
    {
        FolderTagParser,
        TagUpgrade,
        UserTagParser

    }
}
