// Stands in for the native burn engine's interop (BurnAPILib): a drive of the engine.
namespace BurnAPILib
{
    public interface IOpticalDevice
    {
        string GetVendorName();
        string GetProductName();
        /// <summary>
        /// The volume path of the drive, e.g. "E:\".
        /// </summary>
        string GetDevicePath();
        BurnAPIDriveStatus GetDriveStatus();
        BurnAPIMediaType[] GetWriteSupport();
        BurnAPIMediaType GetMediaType();
        BurnAPIDiscStatus GetDiscStatus();
        BurnAPISessionStatus GetSessionStatus();
        BurnAPICopyProtectionStatus GetCopyProtectionStatus();
        string GetVolumeLabel();
        /// <summary>
        /// Capacities in sectors.
        /// </summary>
        void GetCapacity(out int Total, out int Used, out int Free);
        void GetDiscLayout(out int NumSessions, out int NumTracks);
        void GetTrackLayout(int TrackIndex, out int SessionIndex, out int TrackStartAddress, out int ReadableTrackLength, out int OverallTrackLength, out BurnAPITrackType TrackType);
        void LockTray(bool Lock);
        void Eject();
        /// <summary>
        /// The time an erase takes, in seconds.
        /// </summary>
        uint GetEstimatedEraseTime(bool FullErase);
        ISimpleProgress Erase(bool FullErase);
    }
}
