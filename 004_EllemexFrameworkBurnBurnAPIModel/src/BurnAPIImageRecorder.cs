/*
 * Presents an ImageCompilation as a virtual disc in an image recorder. MountImage checks the
 * compilation's type and starts a BackgroundWorker. Its DoWork handler builds a Disc.DiscInfos
 * snapshot from the compilation's media type, disc layout, tracks, CD-Text and size. The
 * completion handler turns that snapshot into a Disc, makes it CurrentDiscInDrive and moves
 * DiscRecognitionStatus from Analyzing to a final value. The _updateVirtualDiscThread field holds
 * the latest worker, and completions raised by any earlier worker are ignored.
 */
using Ellemex.Framework.Burn.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
    public class BurnAPIImageRecorder : ImageRecorder
    {
        #region Private Attributes

        /// <summary>
        /// Holds the most recently started worker. The completion handler compares its sender with
        /// this field, so results from a superseded mount are dropped; ReleaseManagedResources sets
        /// it back to null.
        /// </summary>
        private BackgroundWorker _updateVirtualDiscThread;
        /// <summary>
        /// Makes Dispose(bool) a no-op after its first run.
        /// </summary>
        private bool _disposed = false;

        #endregion

        #region ImageRecorder Members

        /// <summary>
        /// Mount/Activate the given image compilation in the image recorder. 
        /// After successful completion, the mounted image will be set as the current disc:
        /// see <see cref="Ellemex.Framework.Burn.ViewModel.ImageRecorder.CurrentDiscInDrive"></see>
        /// </summary>
        /// <param name="imageCompilation"> compilation to mount</param>
        public override void MountImage(ICompilation imageCompilation)
        {
            // The worker calls GetTrackLayout, GetDiscLayout, GetSize and the CD-Text getters on
            // the concrete ImageCompilation. Any other ICompilation is rejected here, before the
            // old worker is cancelled or the status changes.
            ImageCompilation burnAPIImageCompilation = imageCompilation as ImageCompilation;
            if (burnAPIImageCompilation == null)
            {
                throw new InvalidCastException("The given compilation is not a BurnAPI ImageCompilation!");
            }
            // A mount that is still running is only asked to stop. If it finishes anyway, the
            // sender check in UpdateVirtualDiscCompleted discards its result because this field
            // will point at the new worker.
            if (_updateVirtualDiscThread != null)
            {
                _updateVirtualDiscThread.CancelAsync();
            }
            // Each mount gets a fresh worker, and both handlers are attached before RunWorkerAsync
            // so the completion event cannot be missed.
            _updateVirtualDiscThread = new BackgroundWorker();
            _updateVirtualDiscThread.WorkerSupportsCancellation = true;
            _updateVirtualDiscThread.WorkerReportsProgress = false;
            _updateVirtualDiscThread.DoWork += new DoWorkEventHandler(UpdateVirtualDisc);
            _updateVirtualDiscThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateVirtualDiscCompleted);
            // Observers see Analyzing from this point until UpdateVirtualDiscCompleted sets
            // NoInformationAvailable, RECOGNITION_BLANK or DiscInDrive.
            DiscRecognitionStatus = DiscRecognitionStatus.Analyzing;
            if (!_updateVirtualDiscThread.IsBusy)
            {
                // The compilation travels to UpdateVirtualDisc through eventArgs.Argument rather
                // than through a field, so a later mount cannot change the input of a running
                // worker.
                _updateVirtualDiscThread.RunWorkerAsync(imageCompilation);
            }
            else
            {
                _updateVirtualDiscThread.CancelAsync();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on a background thread and checks for cancellation only once, before any work. An
        /// exception thrown by GetVirtualDiscInfos reaches UpdateVirtualDiscCompleted as e.Error
        /// instead of propagating to the caller.
        /// </summary>
        private void UpdateVirtualDisc(object sender, DoWorkEventArgs eventArgs)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            ImageCompilation imageComp = eventArgs.Argument as ImageCompilation; 

            // Setting Cancel makes the completion handler see e.Cancelled and skip building a
            // disc.
            if (worker.CancellationPending == true)
            {
                eventArgs.Cancel = true;
                eventArgs.Result = null;
                return;
            }

            Disc.DiscInfos virtualDiscInfos = GetVirtualDiscInfos(imageComp);

            BurnAPIOpticalDevicesProvider.UpdateDiscInfoResults results = new BurnAPIOpticalDevicesProvider.UpdateDiscInfoResults();
            results.DiscInfos = virtualDiscInfos;
            eventArgs.Result = results;
        }

        /// <summary>
        /// Turns the worker's outcome into recognition status. Only the success branch builds a
        /// Disc and replaces CurrentDiscInDrive; cancellation and errors leave the previous disc in
        /// place.
        /// </summary>
        private void UpdateVirtualDiscCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Drops completions from a worker that a later MountImage call has replaced.
            if (sender != _updateVirtualDiscThread)
            {
                return;
            }
            if (e.Cancelled)
            {
                // Both cancellation and failure end in NoInformationAvailable. Only the log level tells
                // them apart.
                DiscRecognitionStatus = DiscRecognitionStatus.NoInformationAvailable;
                Ellemex.Framework.Toolkit.Logger.Warn("BurnAPIImageRecorder.UpdateVirtualDiscCompleted", "UpdateVirtualDiscCompleted was canceled!");
            }
            else if (e.Error != null)
            {
                DiscRecognitionStatus = DiscRecognitionStatus.NoInformationAvailable;
                Ellemex.Framework.Toolkit.Logger.Error("BurnAPIImageRecorder.UpdateVirtualDiscCompleted", "UpdateVirtualDiscCompleted Error:" + e.Error.Message);
            }
            else
            {
                // Building the Disc here, rather than in DoWork, means CurrentDiscInDrive is
                // assigned on the thread that raises RunWorkerCompleted.
                BurnAPIOpticalDevicesProvider.UpdateDiscInfoResults result = e.Result as BurnAPIOpticalDevicesProvider.UpdateDiscInfoResults;

                Disc virtualDisc = CreateVirtualDisc(result.DiscInfos);

                if (virtualDisc != null)
                {
                    CurrentDiscInDrive = virtualDisc;
                }

                // A blank media type is reported as RECOGNITION_BLANK, and every other media type
                // as DiscInDrive.
                if (virtualDisc.CurrentMediaType == MediaType.MEDIA_BLANK)
                {
                    DiscRecognitionStatus = DiscRecognitionStatus.RECOGNITION_BLANK;
                }
                else
                {
                    DiscRecognitionStatus = DiscRecognitionStatus.DiscInDrive;
                }
            }
            Ellemex.Framework.Toolkit.Logger.Debug("BurnAPIOpticalDevicesProvider", "UpdateDiscInfosCompleted done!");
        }

        /// <summary>
        /// Decides whether tracks get the audio flag and whether CD-Text is collected. It accepts
        /// only CD-ROM, CD-R or CD-RW media with one or two sessions. It reads every track through
        /// GetTrackLayout and counts data and non-data tracks in session 1 and all tracks in
        /// session 2; tracks in other sessions are not counted.
        /// </summary>
        private static bool IsAudioCD(ImageCompilation imageComp, Disc.DiscInfos virtualDiscInfos)
        {
            bool audioCD = false;    // default
            if ((virtualDiscInfos.currentMediaType == MediaType.MT_CD_ROM
                || virtualDiscInfos.currentMediaType == MediaType.MT_CD_R
                || virtualDiscInfos.currentMediaType == MediaType.MT_CD_RW))
            {
                if ((virtualDiscInfos.discLayout.numSessions == 1) || (virtualDiscInfos.discLayout.numSessions == 2))
                {
                    int currentSession, trackNumber, trackStart, trackLength;
                    TrackType currentTrackType;
                    bool mandatoryDataTrackPresent = false;
                    int numberOfSession1AudioTracksPresent = 0;
                    bool isThereAnySession2AudioTrack = false;
                    bool isAtleastOneSession1AudioTrackAtStart = false;
                    /// The first track shall be an audio track.
                    /// The last track can be an audio or data track.
                    /// A disc can have a maximum of two sessions.
                    /// Data tracks shall only be present in first session.
                    /// First session shall be an audio session.
                    uint session2TracksPresent = 0;
                    // Iterates up to discLayout.numTracks, so GetVirtualDiscInfos must fill
                    // discLayout before calling this method.
                    for (int currentTrack = 0; currentTrack < virtualDiscInfos.discLayout.numTracks; currentTrack++)
                    {
                        imageComp.GetTrackLayout(currentTrack, out currentSession, out trackNumber, out trackStart, out trackLength, out currentTrackType);
                        if (currentSession == 1)
                        {
                            if (currentTrackType == TrackType.DataMode1 || currentTrackType == TrackType.DataMode2)
                            {
                                mandatoryDataTrackPresent = true;
                            }
                            else
                            {
                                // Any type other than DataMode1/DataMode2 counts as audio in session
                                // 1.
                                numberOfSession1AudioTracksPresent++;
                                if (currentTrack == 0)
                                {
                                    isAtleastOneSession1AudioTrackAtStart = true;
                                }
                            }
                        }
                        else if (currentSession == 2)
                        {
                            session2TracksPresent++;
                            if (currentTrackType == TrackType.AudioMode)
                            {
                                isThereAnySession2AudioTrack = true;
                            }
                        }
                    }
                    // With one session, the result is true when session 1 has a data track and no
                    // other tracks. It is also true with a data track plus exactly one other track
                    // at index 0. Examples: [DataMode1] gives true; [AudioMode, DataMode1] gives
                    // true; [DataMode1, AudioMode] gives false because the single audio track is
                    // not first.
                    if (virtualDiscInfos.discLayout.numSessions == 1)
                    {
                        if ((mandatoryDataTrackPresent == true && numberOfSession1AudioTracksPresent == 0) ||
                                (mandatoryDataTrackPresent == true && numberOfSession1AudioTracksPresent == 1 && isAtleastOneSession1AudioTrackAtStart == true))
                        {
                            audioCD = true;
                        }
                    }
                    else if (virtualDiscInfos.discLayout.numSessions == 2)
                    {
                        if (mandatoryDataTrackPresent == true)
                        {
                            if ((isThereAnySession2AudioTrack == true) && (session2TracksPresent == 1))
                            {
                                audioCD = true;
                            }
                        }
                    }
                }
            }
            return audioCD;
        }

        /// <summary>
        /// Builds the snapshot the worker returns. Speeds, the volume label, copy protection and
        /// the disc type get fixed values. The media type, session status, layout, tracks, CD-Text
        /// and used size come from the compilation.
        /// </summary>
        private static Disc.DiscInfos GetVirtualDiscInfos(ImageCompilation imageComp)
        {
            Disc.DiscInfos virtualDiscInfos = new Disc.DiscInfos();
            virtualDiscInfos.currentReadSpeeds = new HashSet<long>();
            virtualDiscInfos.currentWriteSpeeds = new HashSet<long>();
            virtualDiscInfos.sessionsOnDisc = new List<AbstractSession>();
            virtualDiscInfos.cdTextTrackInfoList = new List<CDTextInformation>();
            virtualDiscInfos.volumeLabel = "";
            virtualDiscInfos.copyProtection = CopyProtectionStatus.CopyProtectionStatusNotAvailable;
            virtualDiscInfos.currentDiscType = DiscType.OriginalPressedMedia;
            imageComp.GetMediaType(out virtualDiscInfos.currentMediaType);

            // sessionStatus
            if (imageComp.ShallFinalize == true)
            {
                // A compilation set to finalize is shown as a closed disc; otherwise its session
                // is shown as open.
                virtualDiscInfos.sessionStatus = SessionStatus.SessionClosedDiscClosed;
            }
            else
            {
                virtualDiscInfos.sessionStatus = SessionStatus.SessionOpen;
            }

            // discLayout
            int numSessions;
            int numTracks;
            imageComp.GetDiscLayout(out numSessions, out numTracks);
            virtualDiscInfos.discLayout.numSessions = numSessions;
            virtualDiscInfos.discLayout.numTracks = numTracks;

            int currentSession;
            int trackStart, trackLength, currentTrack, trackType;
            TrackType currentTrackType;

            // Called after discLayout is set, because IsAudioCD loops over discLayout.numTracks.
            // Its single result is applied to every track.
            bool audioCD = IsAudioCD(imageComp, virtualDiscInfos);

            for (currentTrack = 0; currentTrack < numTracks; currentTrack++)
            {
                imageComp.GetTrackLayout(currentTrack, out currentSession, out trackType, out trackStart, out trackLength, out currentTrackType);
                Track currentTrackInfo = null;
                // A session is created when the list is shorter than the track's session number
                // and is inserted at index session-1, with this track numbered 1. Later tracks in
                // that session are numbered Count+1. Example: tracks in sessions 1, 1, 2 give
                // session 1 tracks numbered 1 and 2, and a new session at index 1 whose track is
                // numbered 1. The insert index stays within range only while sessions arrive in
                // ascending order without gaps.
                if (virtualDiscInfos.sessionsOnDisc.Count < currentSession)
                {
                    Session session = new Session(currentSession);
                    currentTrackInfo = new Track(trackType, trackStart, trackLength, currentTrackType, 1, audioCD);
                    session.Tracks.Add(currentTrackInfo);
                    virtualDiscInfos.sessionsOnDisc.Insert(currentSession - 1, session);
                }
                else
                {
                    int trackInSession = virtualDiscInfos.sessionsOnDisc[currentSession - 1].Tracks.Count + 1;
                    currentTrackInfo = new Track(trackType, trackStart, trackLength, currentTrackType, trackInSession, audioCD);
                    virtualDiscInfos.sessionsOnDisc[currentSession - 1].Tracks.Add(currentTrackInfo);
                }
                if (audioCD == true)
                {
                    // Adds one CD-Text entry per track, in track order, so the list indexes match
                    // the track indexes.
                    virtualDiscInfos.cdTextTrackInfoList.Add(imageComp.GetCDTextTrackInformation(currentTrack));
                }
            }

            // session volue name, FileSystemInfo
            foreach (Session session in virtualDiscInfos.sessionsOnDisc)
            {
                FSInfo fsinfo = new FSInfo();
                session._VolumeName = "";
                fsinfo.FSType = FSType.Unknown;
                fsinfo.ISO9660Mode = ISO9660Mode.ISO9660_MODE_3;
                fsinfo.UDFPartitionType = UDFPartitionType.partitionVirtual;
                fsinfo.UDFRevisionNumber = UDFRevisionNumber.rev250;

                session._FileSystemInfo = fsinfo;
            }

            // cd-text
            if (audioCD == true)
            {
                virtualDiscInfos.cdTextDiscInfo = imageComp.GetCDTextDiscInformation();
            }

            // total capacity
            int img_sz = 0;
            imageComp.GetSize(out img_sz);
            // A virtual disc has no total capacity (-1) and no free space (0). The used capacity
            // is the image size reported by GetSize.
            virtualDiscInfos.totalDiscCapacity = -1;
            virtualDiscInfos.usedDiscCapacity = img_sz;
            virtualDiscInfos.freeDiscCapacity = 0;
            return virtualDiscInfos;
        }

        /// <summary>
        /// Copies the snapshot into a new Disc and gives it new, empty logical speed sets.
        /// </summary>
        private static Disc CreateVirtualDisc(Disc.DiscInfos virtualDiscInfos)
        {
            Disc disc = new Disc();
            disc.VolumeLabel = virtualDiscInfos.volumeLabel;
            disc.CopyProtection = virtualDiscInfos.copyProtection;

            disc.CurrentDiscType = virtualDiscInfos.currentDiscType;
            disc.CurrentMediaType = virtualDiscInfos.currentMediaType;
            disc.SessionStatus = virtualDiscInfos.sessionStatus;

            disc.CurrentReadSpeeds = virtualDiscInfos.currentReadSpeeds;
            disc.CurrentWriteSpeeds = virtualDiscInfos.currentWriteSpeeds;
            disc.LogicalReadSpeeds = new HashSet<float>();
            disc.LogicalWriteSpeeds = new HashSet<float>();
            disc.DiscLayout = virtualDiscInfos.discLayout;

            disc.Sessions = new Collection<AbstractSession>(virtualDiscInfos.sessionsOnDisc);
            disc.CDTextDiscInformation = virtualDiscInfos.cdTextDiscInfo;
            disc.CDTextTrackInformation = new Collection<CDTextInformation>(virtualDiscInfos.cdTextTrackInfoList);

            // Flattens the tracks of every session into disc.Tracks, in session order and then in
            // track order.
            foreach (Session session in disc.Sessions)
            {
                foreach (Track track in session.Tracks)
                {
                    disc.Tracks.Add(track);
                }
            }

            // Only the used capacity is passed on; the -1 total and the 0 free values in the
            // snapshot are not copied to the Disc.
            disc.SetDiscImageCapacity(virtualDiscInfos.usedDiscCapacity);

            return disc;
        }

        #endregion

        #region Resource handling

        /// <summary>
        /// Releases the unmanaged resource
        /// </summary>
        private static void ReleaseUnmanagedResources()
        {

        }
        /// <summary>
        /// Releases the managed resource
        /// </summary>
        private void ReleaseManagedResources()
        {
            // Disposes the current worker and clears the field, so a second call finds nothing to
            // release.
            if (_updateVirtualDiscThread != null)
            {
                _updateVirtualDiscThread.Dispose();
                _updateVirtualDiscThread = null;
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because cleanup has already run through Dispose(true).
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resource in Dispose Pattern client
        /// </summary>
        /// <param name="disposing">parameter disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing. Managed cleanup runs only when disposing is true, while
            // ReleaseUnmanagedResources runs in either case.
            if (!_disposed)
            {
                if (disposing)
                {
                    ReleaseManagedResources();
                }

                ReleaseUnmanagedResources();
                _disposed = true;
            }
        }

        #endregion
    }
}
