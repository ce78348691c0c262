/*
 * Settings and operations shared by thumbnail providers: application id, PolicyParameters flags,
 * existence checks by source, size and UTC time, storing user thumbnails, forcing a GMDS update,
 * and the path mapper.
 */
namespace Ellemex.Framework.SmmContracts
{
    public interface IThumbnailProviderBase
    {
        void ForceGmdsUpdate();
        bool IsThumbnailExisting(IMediaPath sourceFile,ThumbnailSize size,System.DateTime fileModificationTimeUtc);
        int EllemexApplicationId { get; set; }
        PolicyParameters PolicyParameters { get; set; }
        void StoreUserThumbnail(IMediaPath sourceFile,IMediaPath userThumbnail,System.DateTime fileModificationTime);
        IObjectIdPathMapper PathMapper { get; }
    }
}
