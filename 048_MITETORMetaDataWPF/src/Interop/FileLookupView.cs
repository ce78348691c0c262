/*
 * Connects an external file-lookup controller, reached through COM interfaces, to a WPF director
 * that shows per-file track metadata. The constructor routes the director's UI callbacks into the
 * Fire methods. Those methods call the external controller on the construction thread or the
 * thread pool and write the fetched properties into shared TrackData objects. Inbound controller
 * calls run their work through PerformInMainThread and reach the director under objDirectorLock,
 * checking for null before and after taking the lock. The Fire methods do nothing until Init has
 * stored a controller. Once the view closes, Cleanup nulls Director: showing the dialog again then
 * throws, and the guarded calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETORMetaDataLib;
using NMCoFoundationLib;
using NMDataServicesLib;

namespace MITETOR.MetaDataWPF.Interop
{
    [ComVisible(true)]
    [Guid("83EBA8B4-9B3A-4e86-8C06-3A433B813BA9")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FileLookupView : BaseWPFDialog<IGetMetaDataDirector>, INOSMDFileLookupView2, INOSMDFileLookupView
    {
        /// <summary>
        /// Paths in the order AddFileToList received them, with duplicates kept. UpdateFileStatus
        /// turns its index back into a path through this list.
        /// </summary>
        private IList<string> Files { get; set; }
        /// <summary>
        /// TrackData keyed by file path. Callers lock the dictionary itself because AddFileToList
        /// fills it inside the main-thread action while UpdateTrackProperties fills it from
        /// thread-pool work.
        /// </summary>
        private IDictionary<string, TrackData> Tracks { get; set; }
        private IDictionary<string, string> Genres { get; set; }
        /// <summary>
        /// Null until Init runs. Every Fire method checks for null and does nothing while it is
        /// unset.
        /// </summary>
        private INOSMDFileLookupController2 ExternalController { get; set; }
        private INMCoFoundationConverter Converter { get; set; }
        private ITrackDataPropertyMapper TrackDataPropertyMapper { get; set; }
        private ITrackDataFactory TrackDataFactory { get; set; }

        public FileLookupView(IGetMetaDataDirector director, INMCoFoundationConverter converter, ITrackDataPropertyMapper trackDataPropertyMapper, ITrackDataFactory trackDataFactory)
            : base(director)
        {
            // The callbacks are assigned with = rather than +=, so each replaces any earlier
            // handler on the director; Cleanup sets them back to null.
            Director.AcceptButtonPressed = () => FireAcceptButtonPressed();
            Director.CancelButtonPressed = () => FireCancelButtonPressed();
            Director.DialogWasShown = () => FireDialogWasShown();
            Director.TrackReadyToDisplayNewData = (trackId) => FireTrackReadyToDisplayNewData(trackId);
            Director.TrackReadyToDisplayOriginalData = (trackId) => FireTrackReadyToDisplayOriginalData(trackId);
            Director.PropertiesForFileHaveChanged = (trackId, changeType) => FirePropertiesForFileHaveChanged(trackId, changeType);
            // The director's close notification triggers Cleanup, which ends this instance's use
            // of the director.
            Director.ViewDidClose = () => Cleanup();

            Converter = converter;
            TrackDataPropertyMapper = trackDataPropertyMapper;
            TrackDataFactory = trackDataFactory;

            Files = new List<string>();
            Tracks = new Dictionary<string, TrackData>();
            Genres = new Dictionary<string, string>();
        }

        /// <summary>
        /// On finalization, disposes every TrackData still held and empties both collections.
        /// </summary>
        ~FileLookupView()
        {
            foreach (var track in Tracks.Values)
                track.Dispose();
            Tracks.Clear();
            Files.Clear();
        }

        #region BaseWPFDialog

        protected override void DoShowDialog(Boolean isModal)
        {
            // Director is only null after Cleanup, so a closed instance cannot be shown again.
            if (Director == null)
                throw new InvalidOperationException("Once the view has been closed it can't be shown again. Create a new instance of FileLookupView");

            // The director receives the Tracks dictionary object itself, together with whichever
            // Genres dictionary Init last assigned.
            PerformInMainThread(() => Director.ComposeView(true, Owner, Tracks, Genres));
        }

        #endregion

        #region INOSMDFileLookupView2

        public INMCFConstStringVariantDictionary GetCustomProperties(string filename)
        {
            // The lookup assigns metaData inside the action, and the conversion below reads it
            // after PerformInMainThread returns.
            IDictionary<string, object> metaData = null;
            PerformInMainThread(() =>
            {
                TrackData track;
                lock (Tracks)
                    track = Tracks[filename];
                metaData = TrackDataPropertyMapper.GenerateMetaDataDictionaryForTrackData(track);
            });

            return Converter.CSDictionaryToStringVariantDictionary(metaData);
        }

        public void Init(INOSMDFileLookupController2 pController, bool renameFilesDefault, INMCFConstStringStringDictionary ppAvailableGenres)
        {
            PerformInMainThread(() =>
            {
                ExternalController = pController;
                // The mapper gets the same dictionary instance as this view, so both resolve
                // genres from one source.
                Genres = Converter.StringStringDictionaryToCSDictionary(ppAvailableGenres);
                TrackDataPropertyMapper.Genres = Genres;
            });
        }

        public void NewPropertiesAreAvailableForFile(string filename)
        {
            // This call is not routed through PerformInMainThread. It checks Director again inside
            // the lock because Cleanup can null it between the two checks.
            if (Director != null)
                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.NewPropertiesAreAvailableForTrack(filename);
                }
        }

        #endregion

        #region INOSMDFileLookupView

        public void Init(INOSMDFileLookupController pController, bool renameFilesDefault, INMCFConstStringStringDictionary ppAvailableGenres)
        {
            // The as cast gives null when the controller does not implement the version-2
            // interface. ExternalController then stays null, and no button or track callback
            // reaches it.
            Init(pController as INOSMDFileLookupController2, renameFilesDefault, ppAvailableGenres);
        }

        public void AddFileToList(bool doAdjust, string absPath, string stateString)
        {
            PerformInMainThread(() =>
            {
                if (Director == null)
                    return;

                // Paths are added even when repeated, so list positions match call order. For
                // example, adding a, b, a gives Files [a, b, a] but only two Tracks entries, and
                // the second a reuses the first TrackData.
                Files.Add(absPath);
                TrackData track;
                lock (Tracks)
                {
                    if (!Tracks.ContainsKey(absPath))
                        Tracks[absPath] = TrackDataFactory.CreateEmptyTrackData(absPath);
                    track = Tracks[absPath];
                }

                // AddTrack and UpdateTrackStatus run on a pool thread in two separate lock
                // sections. Either one is skipped if the view closed in the meantime.
                System.Threading.ThreadPool.QueueUserWorkItem((param) =>
                {
                    lock (objDirectorLock)
                    {
                        if (Director != null)
                            Director.AddTrack(absPath, track);
                    }

                    lock (objDirectorLock)
                    {
                        if (Director != null)
                            Director.UpdateTrackStatus(absPath, stateString);
                    }
                });
            });
        }

        public bool ApplyButtonEnabled
        {
            set
            {
                PerformInMainThread(() =>
                {
                    if (Director == null)
                        return;

                    lock (objDirectorLock)
                    {
                        if (Director != null)
                            Director.ApplyButtonEnabled = value;
                    }
                });
            }
        }

        public void Disable()
        {
            PerformInMainThread(() =>
            {
                if (Director == null)
                    return;

                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.ViewEnabled = false;
                }
            });
        }

        /// <summary>
        /// Always false, whatever renameFilesDefault was given to Init.
        /// </summary>
        public bool DoRename
        {
            get { return false; }
        }

        public void Enable()
        {
            PerformInMainThread(() =>
            {
                if (Director == null)
                    return;

                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.ViewEnabled = true;
                }
            });
        }

        public bool GetDoAdjustFlag(uint index)
        {
            // Reports true for any index, including one beyond Files.
            return true;
        }

        public object GetEditedProperty(string key, string filename)
        {
            throw new NotImplementedException();
        }

        public bool PropertyEditingEnabled
        {
            set
            {
                PerformInMainThread(() =>
                {
                    if (Director == null)
                        return;

                    lock (objDirectorLock)
                    {
                        if (Director != null)
                            Director.EditingEnabled = value;
                    }
                });
            }
        }

        private Boolean StartedFillingView { get; set; }

        /// <summary>
        /// Only the first call has an effect: it sets CanStartFillingView. Later calls return at
        /// once, and key, value and filename are never read.
        /// </summary>
        public void SetCurrentProperty(string key, object value, string filename)
        {
            if (StartedFillingView)
                return;

            PerformInMainThread(() =>
            {
                if (Director == null)
                    return;

                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.CanStartFillingView = true;
                }
            }, false);
            StartedFillingView = true;
        }

        public void SetNewProperty(string key, object value, string filename)
        {

        }

        public void UpdateFileStatus(uint index, string displayString)
        {
            PerformInMainThread(() =>
            {
                if (Director == null)
                    return;

                // The uint index is cast to int. An index at or beyond Files.Count makes the list
                // indexer throw ArgumentOutOfRangeException inside the action.
                var filepath = Files[(int)index];

                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.UpdateTrackStatus(filepath, displayString);
                }
            });
        }

        public void UpdateStatusLine(string displayString)
        {
            PerformInMainThread(() =>
            {
                if (Director == null)
                    return;

                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.UpdateGeneralStatus(displayString);
                }
            });
        }

        #endregion

        #region Fire Card Notifications

        private void FireAcceptButtonPressed()
        {
            // The view is closed before OkButtonPressed is called, and any exception from the
            // controller is discarded. The cancel path works in the other order and does not
            // catch.
            if (ExternalController != null)
                PerformInConstructionThread(() =>
                  {
                      PerformInMainThread(() =>
                          {
                              lock (objDirectorLock)
                              {
                                  if (Director != null)
                                      Director.CloseView();
                              }
                          });
                      try
                      {
                          ExternalController.OkButtonPressed();
                      }
                      catch (Exception)
                      {
                      }
                  });
        }

        private void FireCancelButtonPressed()
        {
            if (ExternalController != null)
                PerformInConstructionThread(
                    () =>
                    {
                        // An exception here stops the close request below from running.
                        ExternalController.CancelButtonPressed();
                        PerformInMainThread(() =>
                        {
                            lock (objDirectorLock)
                            {
                                if (Director != null)
                                    Director.CloseView();
                            }
                        }, false);
                    });
        }

        private void FireDialogWasShown()
        {
            if (ExternalController != null)
                PerformInConstructionThread(() => ExternalController.DialogShown());
        }

        private void FireTrackReadyToDisplayOriginalData(string trackId)
        {
            if (ExternalController == null)
                return;

            // Fetches the original properties off the calling thread. If the controller throws,
            // metaData stays null and is still passed to the converter.
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                INMCFConstStringVariantDictionary metaData = null;
                try
                {
                    metaData = ExternalController.GetOriginalTrackProperties(trackId);
                }
                catch (Exception)
                {
                }
                var newValuesDic = Converter.StringVariantDictionaryToCSDictionary(metaData);

                UpdateTrackProperties(trackId, newValuesDic, false);
            });
        }

        private void FireTrackReadyToDisplayNewData(string trackId)
        {
            if (ExternalController == null)
                return;

            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                INMCFConstStringVariantDictionary metaData = null;
                try
                {
                    metaData = ExternalController.GetNewTrackProperties(trackId);
                }
                catch (Exception)
                {
                }
                var newValuesDic = Converter.StringVariantDictionaryToCSDictionary(metaData);

                // true marks these as new values, as opposed to the original values sent with
                // false.
                UpdateTrackProperties(trackId, newValuesDic, true);
            });
        }

        /// <summary>
        /// Creates an empty TrackData for an unknown trackId, fills it from the dictionary, and
        /// notifies the director, all while holding the Tracks lock. objDirectorLock is always
        /// taken inside the Tracks lock here, never the other way round.
        /// </summary>
        private void UpdateTrackProperties(string trackId, IDictionary<string, object> newValuesDic, bool isNewValue)
        {
            TrackData track;
            lock (Tracks)
            {
                if (!Tracks.ContainsKey(trackId))
                    Tracks[trackId] = TrackDataFactory.CreateEmptyTrackData(trackId);
                track = Tracks[trackId];

                TrackDataPropertyMapper.FillTrackDataWithMetaDataValues(track, newValuesDic);
                lock (objDirectorLock)
                {
                    if (Director != null)
                        Director.TrackDidUpdateProperties(trackId, isNewValue);
                }
            }
        }

        private void FirePropertiesForFileHaveChanged(string trackId, NOSMDTrackPropertiesChangeType changeType)
        {
            if (ExternalController == null)
                return;

            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                try
                {
                    // Runs on the thread pool, and controller exceptions are discarded.
                    ExternalController.PropertiesForFileHaveChanged(trackId, changeType);
                }
                catch (Exception)
                {
                }
            });
        }

        #endregion

        #region Cleanup

        private void Cleanup()
        {
            // The callbacks are cleared outside the lock. Director is then nulled under
            // objDirectorLock, so the checks inside the guarded sections see the change.
            PerformInConstructionThread(() =>
            {
                Director.AcceptButtonPressed = null;
                Director.CancelButtonPressed = null;
                Director.DialogWasShown = null;
                Director.TrackReadyToDisplayNewData = null;
                Director.TrackReadyToDisplayOriginalData = null;
                Director.PropertiesForFileHaveChanged = null;
                Director.ViewDidClose = null;
                lock (objDirectorLock)
                    Director = null;
            });
        }

        #endregion
    }
}
