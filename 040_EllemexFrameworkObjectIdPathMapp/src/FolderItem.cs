/*
 * Holds one stored folder row: its id, its owning volume id and its path.
 */
namespace Ellemex.Framework.ObjectIdPathMapper
{
    internal class FolderItem
    {
        public long FolderId { get; set; }

        public long VolumeId { get; set; }

        public string FolderPath { get; set; }
    }
}
