using System.Linq;
using Ellemex.Framework.MediaLibrary;

namespace Ellemex.FileScannerLib
{
    public partial class ThumbnailExtractionTask
    {
        /// <summary>
        /// Files still waiting for their thumbnail (not checked, not queried, not available), of
        /// one drive or, without a drive key, of all drives, in key order.
        /// </summary>
        private static readonly QueryAdapter2<Entities, long?, bool, IQueryable<ExtractionInfo>> ScanThumbnailQuery =
            (entities, drivePk, isNamePlain) =>
                from file in entities.File
                where file.ThumbnailState == ThumbnailState.NotChecked
                    || file.ThumbnailState == ThumbnailState.NotQueried
                    || file.ThumbnailState == ThumbnailState.NotAvailable
                where drivePk == null || file.Folder.FKDrive == drivePk
                orderby file.PKFile
                select new ExtractionInfo
                {
                    File = file,
                    DriveName = file.Folder.Drive.DriveName,
                    FolderName = file.Folder.FolderName,
                    FileName = file.FileName,
                    Extension = file.Extension,
                    Guid = file.Guid,
                    MediaItemFolderId = file.Folder.MediaObjectFolderId,
                    IsNamePlain = isNamePlain
                };
    }
}
