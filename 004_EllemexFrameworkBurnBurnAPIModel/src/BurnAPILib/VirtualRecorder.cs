// Stands in for a drive of the native burn engine: a virtual recorder (CD and DVD) holding one
// rewritable DVD (BurnAPI_MT_DVD_P_RW) that starts blank. A burn leaves one data track on it that
// holds what was written, laid out as in an image file and kept in a temporary file until the
// process ends; an erase blanks it again. Eject opens the tray, or closes it when it is open, with
// the next disc in it, a blank one; a locked tray refuses. Each change is told through MediaChanged,
// as Windows tells a real drive's.
namespace BurnAPILib
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class VirtualRecorder : IOpticalDevice
    {
        private const int DiscSectors = 2295104;

        private readonly object sync = new object();
        private readonly string discFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private bool trayOpen;
        private bool trayLocked;
        private BurnAPISessionStatus sessionStatus = BurnAPISessionStatus.BurnAPI_EmptyDisc;
        private int usedSectors;
        private string volumeLabel = "";

        /// <summary>
        /// Raised, on the thread that made it, when the disc was written or blanked or the tray moved.
        /// </summary>
        public event EventHandler MediaChanged;

        public VirtualRecorder()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(discFile);
        }

        /// <summary>
        /// The file that holds what is on the disc; none while the disc is blank or the tray open.
        /// </summary>
        internal IList<string> Content
        {
            get
            {
                lock (sync)
                    return trayOpen || sessionStatus == BurnAPISessionStatus.BurnAPI_EmptyDisc ? new string[0] : new[] { discFile };
            }
        }

        public string GetVendorName()
        {
            return "Virtual";
        }

        public string GetProductName()
        {
            return "Recorder";
        }

        public string GetDevicePath()
        {
            return "V:\\";
        }

        public BurnAPIDriveStatus GetDriveStatus()
        {
            return BurnAPIDriveStatus.BurnAPI_Drive_Accessible;
        }

        public BurnAPIMediaType[] GetWriteSupport()
        {
            return new[]
            {
                BurnAPIMediaType.BurnAPI_MT_CD_R, BurnAPIMediaType.BurnAPI_MT_CD_RW,
                BurnAPIMediaType.BurnAPI_MT_DVD_P_R, BurnAPIMediaType.BurnAPI_MT_DVD_P_RW,
                BurnAPIMediaType.BurnAPI_MT_DVD_M_R, BurnAPIMediaType.BurnAPI_MT_DVD_M_RW
            };
        }

        public BurnAPIMediaType GetMediaType()
        {
            lock (sync)
                return trayOpen ? BurnAPIMediaType.BurnAPI_MT_NO_DISC : BurnAPIMediaType.BurnAPI_MT_DVD_P_RW;
        }

        public BurnAPIDiscStatus GetDiscStatus()
        {
            lock (sync)
                return trayOpen ? BurnAPIDiscStatus.BurnAPI_NoDisc : BurnAPIDiscStatus.BurnAPI_Rewritable;
        }

        public BurnAPISessionStatus GetSessionStatus()
        {
            lock (sync)
                return trayOpen ? BurnAPISessionStatus.BurnAPI_SessionNoDisc : sessionStatus;
        }

        public BurnAPICopyProtectionStatus GetCopyProtectionStatus()
        {
            return BurnAPICopyProtectionStatus.BurnAPI_NoCopyProtection;
        }

        public string GetVolumeLabel()
        {
            lock (sync)
                return volumeLabel;
        }

        public void GetCapacity(out int Total, out int Used, out int Free)
        {
            lock (sync)
            {
                Total = DiscSectors;
                Used = usedSectors;
                Free = DiscSectors - usedSectors;
            }
        }

        /// <summary>
        /// A blank disc has no session; a written one has one session with one data track.
        /// </summary>
        public void GetDiscLayout(out int NumSessions, out int NumTracks)
        {
            lock (sync)
                NumSessions = NumTracks = sessionStatus == BurnAPISessionStatus.BurnAPI_EmptyDisc ? 0 : 1;
        }

        public void GetTrackLayout(int TrackIndex, out int SessionIndex, out int TrackStartAddress, out int ReadableTrackLength, out int OverallTrackLength, out BurnAPITrackType TrackType)
        {
            int numSessions, numTracks;
            GetDiscLayout(out numSessions, out numTracks);
            bool exists = TrackIndex >= 0 && TrackIndex < numTracks;
            SessionIndex = 1;
            TrackStartAddress = 0;
            lock (sync)
                ReadableTrackLength = OverallTrackLength = exists ? usedSectors : 0;
            TrackType = exists ? BurnAPITrackType.BurnAPI_DataMode1 : BurnAPITrackType.BurnAPI_TrackIndexOutOfRange;
        }

        public void LockTray(bool Lock)
        {
            lock (sync)
                trayLocked = Lock;
        }

        public void Eject()
        {
            lock (sync)
            {
                if (trayLocked)
                    throw new InvalidOperationException("The tray is locked.");
                trayOpen = !trayOpen;
                if (!trayOpen)
                {
                    sessionStatus = BurnAPISessionStatus.BurnAPI_EmptyDisc;
                    usedSectors = 0;
                    volumeLabel = "";
                }
            }
            OnMediaChanged();
        }

        public uint GetEstimatedEraseTime(bool FullErase)
        {
            return EraseProgress.EraseSeconds;
        }

        public ISimpleProgress Erase(bool FullErase)
        {
            BurnAPILib_BurnError startError;
            lock (sync)
                startError = trayOpen ? BurnAPILib_BurnError.BurnAPI_MediumNotPresent : BurnAPILib_BurnError.BurnAPI_NoError;
            return new EraseProgress(startError, () => SetDisc(BurnAPISessionStatus.BurnAPI_EmptyDisc, 0, ""));
        }

        /// <summary>
        /// Writes the compilation to the disc, which must be in the drive, blank and big enough; a
        /// simulation leaves the disc as it is.
        /// </summary>
        internal IBurnProgress Write(Compilation compilation, bool simulate, bool finalize)
        {
            string label = compilation.Label;
            BurnAPISessionStatus written = finalize ? BurnAPISessionStatus.BurnAPI_SessionClosedDiscClosed : BurnAPISessionStatus.BurnAPI_SessionClosedDiscAppendable;
            return new BurnProgress(compilation.SourceFiles, simulate ? null : discFile,
                simulate ? BurnAPILib_BurnPhase.BurnAPI_BurnPhase_Simulating : BurnAPILib_BurnPhase.BurnAPI_BurnPhase_Writing,
                sectors => compilation.ReadError != BurnAPILib_BurnError.BurnAPI_NoError ? compilation.ReadError : CheckDisc(sectors),
                sectors => { if (!simulate) SetDisc(written, sectors, label); });
        }

        private BurnAPILib_BurnError CheckDisc(int sectors)
        {
            lock (sync)
            {
                if (trayOpen)
                    return BurnAPILib_BurnError.BurnAPI_MediumNotPresent;
                if (sessionStatus != BurnAPISessionStatus.BurnAPI_EmptyDisc)
                    return BurnAPILib_BurnError.BurnAPI_DiscNotEmpty;
                if (sectors > DiscSectors)
                    return BurnAPILib_BurnError.BurnAPI_DiscTooSmallForCompilation;
                return BurnAPILib_BurnError.BurnAPI_NoError;
            }
        }

        private void SetDisc(BurnAPISessionStatus status, int sectors, string label)
        {
            lock (sync)
            {
                sessionStatus = status;
                usedSectors = sectors;
                volumeLabel = label;
            }
            OnMediaChanged();
        }

        private void OnMediaChanged()
        {
            EventHandler handler = MediaChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
