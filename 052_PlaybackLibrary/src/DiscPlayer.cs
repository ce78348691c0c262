/*
 * Runs disc playback on top of PlaybackBuilder by turning player events that arrive in OnEvent
 * into state properties: play state, the capability flags, title, chapter, angles and menu flags.
 * Each of those properties reports a change only when its value really differs. User commands such
 * as menu jumps, title and chapter selection, angle selection and bookmarks are wrapped in
 * actions, handed to Playback_BeginInvoke or Playback_Invoke and forwarded to CurrentPlayer. In
 * those actions COM exceptions are swallowed and all others are rethrown. The loaded media is
 * identified by path, drive name and volume label: SetPlaybackUri records them,
 * IsMediaInUseOrInvalid compares against them, and they are cleared on a successful eject, a
 * failed region check or a terminated reset. Bookmarks live in a lock-guarded list and own COM
 * streams, which are released whenever a bookmark is replaced, deleted or cleared, including on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using Ellemex.Framework.Wpf;
using Ellemex.Framework.Toolkit;
using EvdaZa;
using Ellemex.Framework.Toolkit.Xml;
using System.Windows;
using Ellemex.License;
using NMCoFoundationLib;
using EvdaZa.Extensions;
using System.Xml.Serialization;

namespace PlaybackLibrary
{
    /// <summary>
    /// This class plays back a DVD or BluRay. 
    /// </summary>
    public class DiscPlayer : PlaybackBuilder
    {
        #region General Other Members

        #region Custom Backward Compatible Skipping Transition

        /// <summary>
        /// Gets and sets the lazy transition skip time span, which represents the skipping 
        /// of non-DVD-VR or Non-BDRT streams lazy transition (around 0.5s gap) by skipping 
        /// the introduction.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public TimeSpan LazyTransitionSkip { get; set; }

        /// <summary>
        /// Transition state that this class only resets: OnDisposingCurrentPlayer zeroes the
        /// counter with Interlocked.Exchange and stops and drops the timer whenever the current
        /// player is disposed.
        /// </summary>
        private int transitionCounter = 0;
        private System.Windows.Threading.DispatcherTimer transitionTimer = null;

        #endregion

        /// <summary>
        /// Identity of the loaded media. IsMediaInUseOrInvalid compares it to decide whether a
        /// request is for what is already playing, and DoSetBookmark stamps it on bookmarks. It
        /// stays null until the first SetPlaybackUri and is set to empty strings on eject, reset or
        /// region failure.
        /// </summary>
        private string currentVolumeLabel;
        private string currentDriveLetter;
        private string currentPath;

        /// <summary>
        /// When catched a event
        /// </summary>
        protected override void OnEvent(PlaybackEventCode code)
        {
            // Handle player events

            InternalPlaybackBase p = CurrentPlayer;

            // Each case writes the matching state properties first. Error, copy-protection and
            // eject cases also stop the current playback. Codes that no case lists fall straight
            // through to base.OnEvent.
            switch (code)
            {
                // Natural completion and an explicit stop both end in the Stop state, so consumers
                // cannot tell them apart through PlayState.
                case PlaybackEventCode.Complete:
                    PlayState = PlaybackState.Stop;
                    break;
                case PlaybackEventCode.Stop:
                    PlayState = PlaybackState.Stop;
                    break;
                case PlaybackEventCode.Pause:
                    PlayState = PlaybackState.Pause;
                    break;
                case PlaybackEventCode.Play:
                    PlayState = PlaybackState.Play;
                    // A Play event refreshes every capability flag, position and duration from the
                    // player, because what is allowed can differ between playing and stopped or
                    // paused.
                    SetPlaybackControlState();
                    break;
                // A read error and an unknown error are handled the same way. Both set the generic
                // UnknownError code before stopping, so the code is already in place when the stop
                // runs.
                case PlaybackEventCode.ErrorRead:
                    PlayState = PlaybackState.Stop;
                    ErrorCode = PlaybackErrorCode.UnknownError;
                    DoStopCurrentPlayback(true);
                    break;
                case PlaybackEventCode.ErrorUnknown:
                    PlayState = PlaybackState.Stop;
                    ErrorCode = PlaybackErrorCode.UnknownError;
                    DoStopCurrentPlayback(true);
                    break;
                // Copy protection gets its own error code. After stopping, it fetches the license
                // object from the application policy and passes a forced limitation update to
                // AsyncPatentActivation as a callback.
                case PlaybackEventCode.CopyProtection: 
                    PlayState = PlaybackState.Stop; 
                    ErrorCode = PlaybackErrorCode.CopyProtected;
                    DoStopCurrentPlayback(true);
                    // The "as" cast gives null if the policy object is not an IApplicationLicense,
                    // and the lambda below dereferences that variable when it runs.
                    IApplicationLicense license = EllemexApplication.Current.ApplicationPolicy.GetUnderlyingObject("ApplicationLicense") as IApplicationLicense;
                    // We must make an online call
                    CustomExtensions.AsyncPatentActivation(null, new Action(() =>
                    {
                        license.GetLimitation(LicenseLimitationId.CRL_Dvd_UOP_Playback_Error, GetLimitation_Flag.GL_Force_Update);
                    }));
                    break;
                case PlaybackEventCode.CPRMLicenseDialog:
                    OnCPRMLicenseDialogOpened();
                    break;
                // OnTitleChanged refreshes everything that depends on the title. The extra
                // CurrentTitleNumber notification is raised even when the number did not change,
                // because the property setter only reports real changes.
                case PlaybackEventCode.TitleChanged:
                    OnTitleChanged();
                    BeginReportPropertyChanged("CurrentTitleNumber");
                    if (p != null)
                    {
                        // Resume availability is re-read on each title change because it depends
                        // on which title is now playing.
                        CanResume = p.CanResume;
                    }
                    break;
                // The explicit CurrentChapterNumber notification is raised even when the setter
                // saw no change, for example when the same chapter restarts.
                case PlaybackEventCode.ChapterStart:
                    OnChapterStart();
                    BeginReportPropertyChanged("CurrentChapterNumber");
                    break;
                // A signal update only refreshes the capability flags, position and duration.
                // Title, chapter and angles are left as they are.
                case PlaybackEventCode.SignalUpdate:
                    SetPlaybackControlState();
                    break;
                case PlaybackEventCode.NumberOfAnglesChanged:
                    LoadAngles();
                    break;
                // An ejected disc stops playback without setting an error code. The media identity
                // is cleared separately in OnEjectCompleted.
                case PlaybackEventCode.Ejected:
                    PlayState = PlaybackState.Stop;
                    DoStopCurrentPlayback(true);
                    break;

            }

            // The base handler runs after this class's state has been updated, and it runs for
            // every code, including ones no case lists.
            base.OnEvent(code);
        }

        /// <summary>
        /// Rebuilds the title-level state after a title change. With no player, every value falls
        /// back to zero durations and -1 numbers.
        /// </summary>
        private void OnTitleChanged()
        {
            // This runs first and sets Position from the player. The lines below then force
            // Position back to zero, because a new title starts at its beginning.
            SetPlaybackControlState();

            InternalPlaybackBase p = CurrentPlayer;
            if (p != null)
            {
                CanSeek = p.CanSeek();
                Duration = p.Duration;
                Position = TimeSpan.FromSeconds(0);
                // TitleDuration is copied from the Duration just read, so both hold the new
                // title's length.
                TitleDuration = Duration;
                CurrentTitleNumber = p.CurrentTitleNumber;
                // A valid title starts at chapter 0 and an invalid one gets -1. For example, title
                // 3 gives chapter 0, and title -1 gives chapter -1.
                CurrentChapterNumber = ((CurrentTitleNumber < 0) ? (-1) : 0);
                LoadAngles();
            }
            else
            {
                CanSeek = false;
                Duration = TimeSpan.FromMilliseconds(0);
                TitleDuration = TimeSpan.FromMilliseconds(0);
                Position = TimeSpan.FromSeconds(0);
                CurrentTitleNumber = -1;
                CurrentChapterNumber = -1;
            }
        }

        /// <summary>
        /// Updates title and chapter from the player at each chapter start. The title is re-read as
        /// well, so a chapter start that crosses into another title still leaves both numbers
        /// consistent.
        /// </summary>
        private void OnChapterStart()
        {
            SetPlaybackControlState();

            InternalPlaybackBase p = CurrentPlayer;
            if (p != null)
            {
                CurrentTitleNumber = p.CurrentTitleNumber;
                CurrentChapterNumber = p.CurrentChapterNumber;
            }
            else
            {
                CurrentTitleNumber = -1;
                CurrentChapterNumber = -1;
            }
        }

        /// <summary>
        /// Copies every capability flag, plus position and duration, from the current player. Each
        /// setter reports only real changes, so calling this often costs little. With no player,
        /// everything becomes false or zero.
        /// </summary>
        private void SetPlaybackControlState()
        {
            InternalPlaybackBase p = CurrentPlayer;

            if (p != null)
            {
                CanPause = p.CanPause();
                CanStop = p.CanStop();
                CanSelectTitleMenu = p.CanSelectTitleMenu;
                Position = p.Position;
                Duration = p.Duration;
                CanResume = p.CanResume;
                IsMenuActive = p.IsMenuActive();
                CanSelectRootMenu = p.CanSelectRootMenu;
                CanPrevious = p.CanPrevious();
                CanNext = p.CanNext();
                CanFastForward = p.CanForward();
                CanFastBackward = p.CanBackward();
            }
            else
            {
                CanPause = false;
                CanStop = false;
                CanFastForward = false;
                CanFastBackward = false;
                CanSelectRootMenu = false;
                CanSelectTitleMenu = false;
                IsMenuActive = false;
                CanPrevious = false;
                CanNext = false;
                CanResume = false;
                Position = TimeSpan.FromMilliseconds(0);
                Duration = TimeSpan.FromMilliseconds(0);
            }
        }

        /// <summary>
        /// Backing field for IsMenuActive, false until the player reports an active menu.
        /// </summary>
        private bool isMenuActive;

        /// <summary>
        /// Returns the boolean value indicates whether the DVD menu is currently active.
        /// </summary>
        public bool IsMenuActive
        {
            get { return isMenuActive; }
            private set
            {
                if (isMenuActive != value)
                {
                    isMenuActive = value;
                    BeginReportPropertyChanged("IsMenuActive");

                    // Focus is requested only on the change to true, so menu navigation keys reach
                    // the render surface. Leaving the menu does not move focus.
                    if (value)
                    {
                        // Queue Focus Request
                        BeginInvoke(new Action(() =>
                            {
                                RenderSurface.SetFocus();
                            }));  //using Begin invoke because it will transit to UI Thread
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the root menu.
        /// </summary>
        public void GoToRootMenu()
        {
            // The root-menu command is passed to Playback_BeginInvoke, and CurrentPlayer is read
            // inside the action. A player that is gone by the time the action runs is simply
            // skipped.
            Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        InternalPlaybackBase p = CurrentPlayer;

                        if (p != null)
                        {
                            p.GoToRootMenu();
                        }

                    }
                    catch (Exception ex)
                    {
                        // COM failures from the player are swallowed so a menu command cannot take
                        // the caller down. Every other exception is rethrown with its stack trace
                        // kept.
                        if (!ex.IsComException())
                        {
                            throw;
                        } 
                            
                    }
                }));
        }

        /// <summary>
        /// Invokes the title menu.
        /// </summary>
        public void GoToTitleMenu()
        {
            // Same pattern as GoToRootMenu but for the title menu: CurrentPlayer is read inside
            // the queued action, and only COM exceptions are swallowed.
            Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        InternalPlaybackBase p = CurrentPlayer;

                        if (p != null)
                        {
                            p.GoToTitleMenu();
                        }

                    }
                    catch (Exception ex)
                    {
                        if (!ex.IsComException())
                        {
                            throw;
                        }

                    }
                }));
        }

        /// <summary>
        /// Resume the DVD Playback
        /// </summary>
        public void Resume()
        {
            // Asks the player to resume. The CanResume flag is not checked here, so the player
            // decides whether resuming is possible.
            Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        InternalPlaybackBase p = CurrentPlayer;

                        if (p != null)
                        {
                            p.Resume();
                        }

                    }
                    catch (Exception ex)
                    {
                        if (!ex.IsComException())
                        {
                            throw;
                        }

                    }
                }));
        }

        private bool canResume;

        /// <summary>
        /// Gets the boolean value indicates whether the resume operation is available.
        /// </summary>
        public bool CanResume
        {
            get { return canResume; }
            // Internal so that other classes in this assembly can update it as well as OnEvent and
            // SetPlaybackControlState.
            internal set
            {
                if (canResume != value)
                {
                    canResume = value;
                    BeginReportPropertyChanged("CanResume");
                }
            }
        }

        /// <summary>
        /// Transports the still off signal
        /// </summary>
        public void StillOff()
        {
            // Forwards a still-off request to the player inside a Playback_BeginInvoke action,
            // with the same null check and COM-exception handling as the menu commands.
            Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        InternalPlaybackBase p = CurrentPlayer;

                        if (p != null)
                        {
                            p.StillOff();
                        }

                    }
                    catch (Exception ex)
                    {
                        if (!ex.IsComException())
                        {
                            throw;
                        }

                    }
                }));
        }

        private bool canSelectRootMenu;

        /// <summary>
        /// Gets the boolean value indicates whether the root menu is selectable
        /// </summary>
        public bool CanSelectRootMenu
        {
            get { return canSelectRootMenu; }
            private set
            {
                if (canSelectRootMenu != value)
                {
                    canSelectRootMenu = value;
                    BeginReportPropertyChanged("CanSelectRootMenu");
                }
            }
        }

        private bool canSelectTitleMenu;

        /// <summary>
        /// Gets the boolean value indicates whether the title menu is selectable
        /// </summary>
        public bool CanSelectTitleMenu
        {
            get { return canSelectTitleMenu; }
            private set
            {
                if (canSelectTitleMenu != value)
                {
                    canSelectTitleMenu = value;
                    BeginReportPropertyChanged("CanSelectTitleMenu");
                }
            }
        }

        /// <summary>
        /// Set once in DoStart from the player and cleared by nothing in this class, unlike the
        /// CanSelect flags, which follow every control-state refresh.
        /// </summary>
        private bool isRootMenuExisting;

        /// <summary>
        /// Gets the boolean value indicates whether the root menu exists.
        /// </summary>
        public bool IsRootMenuExisting
        {
            get { return isRootMenuExisting; }
            private set
            {
                if (isRootMenuExisting != value)
                {
                    isRootMenuExisting = value;
                    BeginReportPropertyChanged("IsRootMenuExisting");
                }
            }
        }

        private bool isTitleMenuExisting;

        /// <summary>
        /// Gets the boolean value indicates whether the title menu exists.
        /// </summary>
        public bool IsTitleMenuExisting
        {
            get { return isTitleMenuExisting; }
            private set
            {
                if (isTitleMenuExisting != value)
                {
                    isTitleMenuExisting = value;
                    BeginReportPropertyChanged("IsTitleMenuExisting");
                }
            }
        }

        /// <summary>
        /// Reports changes through the same change-only pattern as the other flags. In this class
        /// it is only ever set to false, in OnDisposingCurrentPlayer.
        /// </summary>
        private bool isTransiting;

        /// <summary>
        /// Gets a boolean value indicates whether the playback is in transition.
        /// </summary>
        public bool IsTransiting
        {
            get { return isTransiting; }
            private set
            {
                if (isTransiting != value)
                {
                    isTransiting = value;
                    BeginReportPropertyChanged("IsTransiting");
                }
            }
        }

        #endregion

        #region Region Methods (5)

        /// <summary>
        /// Mouse input reaches the player only while a menu is active. The IsMenuActive check runs
        /// inside the queued action, so it uses the state at the time the action executes, not at
        /// the time of the call.
        /// </summary>
        internal void SendMouseEvent(MouseEventParameter args)
        {
           
            Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    InternalPlaybackBase p = CurrentPlayer;

                    if (p != null)
                    {
                        if (IsMenuActive)
                        {
                            p.SendMouseEvent(args);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }

                }
            }));
        }

        /// <summary>
        /// Unlike mouse input, keys are forwarded whether or not a menu is active.
        /// </summary>
        internal void SendKeyboardEvent(bool isPressed, Key key)
        {         
            Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    InternalPlaybackBase p = CurrentPlayer;

                    if (p != null)
                    {
                        p.SendKeyboardEvent(isPressed, key);
                    }

                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }

                }
            }));
        }



        /// <summary>
        /// Invokes a selection coming the title.
        /// </summary>
        /// <param name="titleNumber">The target title number.</param>
        public void GoTo(int titleNumber)
        {
            // The title-only overload passes -1 for chapter and position. The chapter overload
            // below passes -1 only for position.
            Playback_BeginInvoke(new Action(() =>
            {
                ImplementSelectionChange(titleNumber, -1, -1);
            }));
        }

        /// <summary>
        /// Invokes a selection coming the title and chapter.
        /// </summary>
        /// <param name="titleNumber">The target title number.</param>
        /// <param name="chapterNumber">The target chapter number.</param>
        public void GoTo(int titleNumber, int chapterNumber)
        {
            Playback_BeginInvoke(new Action(() =>
            {
                ImplementSelectionChange(titleNumber, chapterNumber, -1);
            }));
        }

        /// <summary>
        /// Shared body of both GoTo overloads. It runs inside their queued actions and forwards the
        /// three values unchanged to the player.
        /// </summary>
        private void ImplementSelectionChange(int titleNumber, int chapterNumber, long position)
        {
            try
            {
                InternalPlaybackBase p = CurrentPlayer;

                if (p != null)
                {
                    p.ImplementSelectionChange(titleNumber, chapterNumber, position);
                }

            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

            }
        }

        #endregion

        #region Booloarks
        /// <summary>
        /// Bookmarks saved during this player's lifetime, at most one per non-empty media id. Every
        /// read and write goes through SyncObject.
        /// </summary>
        private List<Bookmark> bookmarks = new List<Bookmark>(2);
        private object SyncObject
        {
            get { return syncObject; }
        }

        /// <summary>
        /// Returns a read-only wrapper around the live list rather than a copy, so later additions
        /// and removals show through it.
        /// </summary>
        public ReadOnlyCollection<Bookmark> Bookmarks
        {
            get { return bookmarks.AsReadOnly(); }
        }

        public void SetBookmark()
        {
            // Saving is queued through Playback_BeginInvoke. DoSetBookmark also catches COM
            // exceptions itself, so this outer catch only sees failures thrown outside its try.
            Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        DoSetBookmark();
                    }
                    catch (Exception ex)
                    {
                        if (!ex.IsComException())
                        {
                            throw;
                        }

                    }
                }));
        }

        public void ResumeBookmark()
        {
            // Restores the bookmark for the current media through Playback_BeginInvoke.
            // DoResumeBookmark is also called directly from DoStart.
            Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    DoResumeBookmark();
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }

                }
            }));
        }

        /// <summary>
        /// Linear search under the lock using ordinal string equality. A null mediaId matches only
        /// a bookmark whose MediaId is null.
        /// </summary>
        public bool HasMediaBookmark(string mediaId)
        {
            lock (SyncObject)
            {
                foreach (var item in bookmarks)
                {
                    if (item.MediaId == mediaId) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks the player for a bookmark at the current position. A new bookmark is added when no
        /// existing one matches its media id, and an existing one has its stream replaced. The
        /// Bookmarks change is reported on every path that reaches the lock, including the one that
        /// discards the bookmark.
        /// </summary>
        protected virtual void DoSetBookmark()
        {
            InternalPlaybackBase p = CurrentPlayer;
            if (p == null) return;
            try
            {
                Bookmark newBookmark = p.CreateBookmarksAtCurrentPosition();
                if (newBookmark == null) return;

                lock (SyncObject)
                {
                    // An empty media id never matches, so bookmarks without an id are never merged
                    // with each other.
                    Bookmark bookmark = bookmarks.Find(item => (item.MediaId.Length > 0 && item.MediaId == newBookmark.MediaId));
                    if (bookmark == null)
                    {
                        if (newBookmark.MediaId.Length > 0)
                        {
                            newBookmark.DvdName = currentVolumeLabel;
                            newBookmark.DriveLetter = currentDriveLetter;
                            bookmarks.Add(newBookmark);
                        }
                        else
                        {
                            // A bookmark without a media id can never be found again by
                            // DoResumeBookmark, so its COM stream is released right away instead
                            // of being kept.
                            if (newBookmark.BookmarkStream != null)
                            {
                                Marshal.ReleaseComObject(newBookmark.BookmarkStream);
                                newBookmark.BookmarkStream = null;
                            }
                        }
                    }
                    else
                    {
                        // The stream of the replaced bookmark is released before the new one is
                        // taken over, so each stored bookmark owns exactly one stream.
                        if (bookmark.BookmarkStream != null)
                        {
                            Marshal.ReleaseComObject(bookmark.BookmarkStream);
                            bookmark.BookmarkStream = null;
                        }
                        bookmark.BookmarkStream = newBookmark.BookmarkStream;
                        bookmark.DvdName = currentVolumeLabel;
                        bookmark.DriveLetter = currentDriveLetter;
                    }
                    BeginReportPropertyChanged("Bookmarks");
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Runs on the caller's thread, not through Playback_BeginInvoke. It removes the bookmark
        /// matching the media id the player reports now and releases its stream. When nothing
        /// matches, no change is reported.
        /// </summary>
        public void DeleteBookmark()
        {
            InternalPlaybackBase p = CurrentPlayer;
            if (p == null) return;

            lock (SyncObject)
            {
                string mediaId = p.BookmarkGetMediaID();
                Bookmark bookmark = bookmarks.Find(item => (item.MediaId == mediaId));
                if (bookmark != null)
                {
                    if (bookmark.BookmarkStream != null)
                    {
                        Marshal.ReleaseComObject(bookmark.BookmarkStream);
                        bookmark.BookmarkStream = null;
                    }
                    bookmarks.Remove(bookmark);
                    BeginReportPropertyChanged("Bookmarks");
                }
            }
        }
        /// <summary>
        /// Releases every stored COM stream, then empties the list, all under the lock. Dispose
        /// calls this before the base class runs.
        /// </summary>
        public void ClearAllBookmarks()
        {
            lock (SyncObject)
            {
                foreach (var item in bookmarks)
                {
                    if (item.BookmarkStream != null)
                    {
                        Marshal.ReleaseComObject(item.BookmarkStream);
                        item.BookmarkStream = null;
                    }
                }
                bookmarks.Clear();
                BeginReportPropertyChanged("Bookmarks");
            }
        }
        /// <summary>
        /// Looks up the bookmark for the media id the player reports and, if it has a stream, feeds
        /// that stream to the player to restore the position. An empty media id skips the whole
        /// lookup.
        /// </summary>
        protected virtual void DoResumeBookmark()
        {
            InternalPlaybackBase p = CurrentPlayer;
            if (p == null) return;

            try
            {
                string mediaId = p.BookmarkGetMediaID();
                if (mediaId.Length > 0)
                {
                    using (AutoComPtr<IStream> acom = new AutoComPtr<IStream>())
                    {
                        lock (SyncObject)
                        {
                            Bookmark bookmark = bookmarks.Find(item => (item.MediaId == mediaId));
                            if (bookmark != null)
                            {
                                IStream istream = bookmark.BookmarkStream;
                                if (istream != null)
                                {

                                    // GetIUnknownForObject adds a reference, and
                                    // GetObjectForIUnknown yields the runtime wrapper for the same
                                    // COM object, which is attached to the AutoComPtr. The Release
                                    // just below balances the reference added here.
                                    IntPtr iup = Marshal.GetIUnknownForObject(istream);
                                    acom.Attach(Marshal.GetObjectForIUnknown(iup) as IStream);
                                    
                                    Marshal.Release(iup);
                                }
                            }
                        }
                        // The player reads the stream outside the lock, so restoring a position
                        // does not hold SyncObject while the player works.
                        if (acom.Ptr != null)
                        {
                            p.BookmarkUnserializeFromStream(acom.Ptr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

            }
        }
        #endregion

        #region Angles

        /// <summary>
        /// -1 means no angle is known. LoadAngles and ResetPlayback set it back to -1, and
        /// SelectAngle sets it after a successful switch.
        /// </summary>
        private int currentAngleIndex = -1;
        /// <summary>
        /// Gets the current angle index.
        /// </summary>
        [ReadOnlyPropertyXmlExporter(false, new string[] { "This is for internal helping purpose, do not use it." })]
        public int CurrentAngleIndex
        {
            get { return currentAngleIndex; }
            protected set
            {
                if(currentAngleIndex != value)
                {
                    currentAngleIndex = value;
                    BeginReportPropertyChanged("CurrentAngleIndex");
                }
                
            }
        }

        private ReadOnlyCollection<AngleInfo> angles = EmptyAngle;

        /// <summary>
        /// Gets the angle source
        /// </summary>
        public ReadOnlyCollection<AngleInfo> Angles
        {
            get { return angles; }

            private set
            {
                // The collection is replaced and reported only when EqualAll says the contents
                // differ. Loading the same angle list again therefore raises no change
                // notification.
                if (!angles.EqualAll(value))
                {
                    angles = value;
                    BeginReportPropertyChanged("Angles");
                }
            }
        }

        /// <summary>
        /// Shared empty list used as the "no angles" value, both as the initial value and after a
        /// reset.
        /// </summary>
        private static readonly ReadOnlyCollection<AngleInfo> EmptyAngle = new ReadOnlyCollection<AngleInfo>((IList<AngleInfo>)new List<AngleInfo>());

        /// <summary>
        /// Checks whether the angle would be selectable with the supplied angle number
        /// </summary>
        /// <param name="number">Angle number to be selected</param>
        public bool CanSelectAngle(int number)
        {
            // Runs through Playback_Invoke so the caller gets the player's answer as the return
            // value. Without a player the answer is false.
            return Playback_Invoke<bool>(new Func<bool>(() =>
            {
                InternalPlaybackBase p = CurrentPlayer;

                return p != null && p.CanSelectAngle(number);
            }));
        }

        /// <summary>
        /// Selects the angle with the specified angle number
        /// </summary>
        public void SelectAngle(int number)
        {
          
            Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    InternalPlaybackBase p = CurrentPlayer;

                    // The stored index changes only when the player reports that the switch
                    // succeeded. A failed or refused selection leaves the old index.
                    if (p != null && p.SelectAngle(number))
                    {
                        CurrentAngleIndex = number;
                    }

                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }

                }
            }));
        }

        /// <summary>
        /// The index is reset to -1 first, so it never points into an old angle list. A view with
        /// no items gives the empty list, and with no player only the reset happens.
        /// </summary>
        private void LoadAngles()
        {
            CurrentAngleIndex = -1;

            InternalPlaybackBase p = CurrentPlayer;
            if (p != null)
            {
                ICollectionView items = p.GetAngles();
                if (items != null)
                {
                    // The view's CurrentPosition becomes the selected angle index, so the list and
                    // the selection come from the same snapshot.
                    Angles = (items.SourceCollection as List<AngleInfo>).AsReadOnly();
                    CurrentAngleIndex = items.CurrentPosition;
                    return;
                }
                Angles = EmptyAngle;
            }
        }

        #endregion

        #region Titles and Chapters
        private TimeSpan titleDuration;

        /// <summary>
        /// Gets the current title's duration.
        /// </summary>
        public TimeSpan TitleDuration
        {
            get { return titleDuration; }
            private set
            {
                if (titleDuration != value)
                {
                    titleDuration = value;
                    BeginReportPropertyChanged("TitleDuration");
                }
            }
        }

        private TimeSpan chapterDuration;

        /// <summary>
        /// Gets the current chapter's duration.
        /// </summary>
        public TimeSpan ChapterDuration
        {
            get { return chapterDuration; }
            private set
            {
                if (chapterDuration != value)
                {
                    chapterDuration = value;
                    BeginReportPropertyChanged("ChapterDuration");
                }        
            }
        }

        /// <summary>
        /// Shared empty title list, used as the initial value and whenever the player provides no
        /// titles or playback is reset.
        /// </summary>
        private static readonly ReadOnlyCollection<TitleInfo> EmptyTitles = new ReadOnlyCollection<TitleInfo>((IList<TitleInfo>)new List<TitleInfo>());

        private ReadOnlyCollection<TitleInfo> titles = EmptyTitles;

        /// <summary>
        /// Gets the title source
        /// </summary>
        public ReadOnlyCollection<TitleInfo> Titles
        {
            get { return titles; }

            private set
            {
                if (!titles.EqualAll(value))
                {
                    titles = value;
                    BeginReportPropertyChanged("Titles");
                }
            }
        }

        private int currentTitleNumber = -1;

        /// <summary>
        /// Gets the title number for the currently played title
        /// </summary>
        public int CurrentTitleNumber
        {
            get { return currentTitleNumber; }

            private set
            {
                if (currentTitleNumber != value)
                {
                    currentTitleNumber = value;
                    BeginReportPropertyChanged("CurrentTitleNumber");
                }

            }
        }

        /// <summary>
        /// Gets the A~Z, 0~9 style title name of the title that indicated by CurrentTitleNumber.
        /// </summary>
        public string CurrentTitleName
        {
            // Returns null for a negative or too-large title number. For example, with 3 titles,
            // number 3 gives null.
            get
            {
                try
                {
                    if (currentTitleNumber < 0)
                        return null;
                    if (currentTitleNumber < titles.Count)
                        return titles[currentTitleNumber].TitleName;
                }
                catch (ArgumentOutOfRangeException)
                {

                }
                return null;
            }
        }

        /// <summary>
        /// Gets the boolean value indicates whether the title that identified by CurrentTitleNumber is hidden to the VOB part.
        /// </summary>
        public bool IsCurrentTitleHidden
        {
            // Same bounds rules as CurrentTitleName, but an unknown title counts as not hidden, so
            // the result is false.
            get
            {
                try
                {
                    if (currentTitleNumber < 0)
                        return false;
                    if (currentTitleNumber < titles.Count)
                        return titles[currentTitleNumber].IsHidden;
                }
                catch (ArgumentOutOfRangeException)
                {

                }
                return false;
            }
        }

        private int currentChapterNumber = -1;

        /// <summary>
        /// Gets the chapter number for the currently played chapter
        /// </summary>
        public int CurrentChapterNumber
        {
            get { return currentChapterNumber; }

            private set
            {
                if (currentChapterNumber != value)
                {
                    currentChapterNumber = value;
                    BeginReportPropertyChanged("CurrentChapterNumber");
                }

            }
        }

        /// <summary>
        /// Needs both numbers in range. For example, title 1 with chapter 2, when that title has 2
        /// chapters, fails the check because 2 is not less than 2, and null is returned.
        /// </summary>
        public string CurrentChapterName
        {
            get
            {
                try
                {
                    if (currentTitleNumber < 0)
                        return null;
                    if (currentChapterNumber < 0)
                        return null;
                    if (currentTitleNumber < titles.Count && currentChapterNumber < titles[currentTitleNumber].Chapters.Count)
                        return titles[currentTitleNumber].Chapters[currentChapterNumber];
                }
                catch (ArgumentOutOfRangeException)
                {

                }
                return null;
            }
        }

        /// <summary>
        /// Checks only the title index. Any ArgumentOutOfRangeException raised while reading
        /// chapter 0 is caught, and null is returned.
        /// </summary>
        public string TheFirstChapterNameOfCurrentTitle
        {
            get
            {
                try
                {
                    if (currentTitleNumber < 0)
                        return null;
                    if (currentTitleNumber < titles.Count)
                        return titles[currentTitleNumber].Chapters[0];
                }
                catch (ArgumentOutOfRangeException)
                {
                	
                }
                return null;
            }
        }

        /// <summary>
        /// Checks whether the chapter is selectable with the specified title and chapter number.
        /// </summary>
        public bool CanSelectChapter(int titleNumber, int chapterNumber)
        {
            // Runs the player's check through Playback_Invoke and returns its answer to the
            // caller. Without a player the answer is false.
            return Playback_Invoke<bool>(new Func<bool>(() =>
            {
                InternalPlaybackBase p = CurrentPlayer;

                return p != null && p.CanSelectChapter(titleNumber, chapterNumber);
            }));
        }

        /// <summary>
        /// Checks whether the specified title is selectable.
        /// </summary>
        public bool CanSelectTitle(int index)
        {
            
            return Playback_Invoke<bool>(new Func<bool>(() =>
            {
                InternalPlaybackBase p = CurrentPlayer;

                // The index is range-checked against the loaded Titles first. For example, with 5
                // titles an index of 5 returns false without asking the player.
                return p != null && index >= 0 && index < Titles.Count && p.CanSelectTitle(index);
            }));
        }

        /// <summary>
        /// Loads the title list and the current title from the player's view. When the player has
        /// no titles, both title and chapter are set back to -1. With no player at all, nothing
        /// changes.
        /// </summary>
        private void LoadTitles()
        {
            InternalPlaybackBase p = CurrentPlayer;
            if (p != null)
            {
                ICollectionView items = p.GetTitles();
                if (items != null)
                {
                    Titles = (items.SourceCollection as List<TitleInfo>).AsReadOnly();
                    CurrentTitleNumber = items.CurrentPosition;
                    return;
                }
                Titles = EmptyTitles;
                CurrentTitleNumber = -1;
                CurrentChapterNumber = -1;
            }
        }

        #endregion

        /// <summary>
        /// Called through the base class for the previous command. Only COM failures from the
        /// player are swallowed.
        /// </summary>
        protected override void ImplementPrevious()
        {
            try
            {
                InternalPlaybackBase p = CurrentPlayer;

                if (p != null)
                {
                    p.Previous();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

            }
        }

        /// <summary>
        /// Counterpart of ImplementPrevious for the next command, with the same null check and
        /// exception filter.
        /// </summary>
        protected override void ImplementNext()
        {
            try
            {
                InternalPlaybackBase p = CurrentPlayer;

                if (p != null)
                {
                    p.Next();
                }

            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

            }
        }

        #region Methods (4)
        /// <summary>
        /// Bookmark streams are released before the base class disposes the player.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ClearAllBookmarks();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets a list of drive regions if the media is a DVD disc and the drive supports resetting of regions.
        /// </summary>
        public IList<int> DriveRegionCodes
        {
            // Returns a fresh empty list when no player exists, so callers never receive null from
            // this class itself.
            get
            {
                InternalPlaybackBase p = CurrentPlayer;
                if (p != null)
                    return p.DriveRegionCodes;
                return new List<int>();
            }
        }

        /// <summary>
        /// Gets the counter of remaining regions a drive can be reset.
        /// </summary>
        public int DriveRegionCounter
        {
            // 0 when no player exists, which reads the same as "no resets left".
            get
            {
                InternalPlaybackBase p = CurrentPlayer;
                if (p != null)
                    return p.DriveRegionCounter;
                return 0;
            }
        }

        /// <summary>
        /// Gets a list of regions which are compatible with the inserted DVD disc.
        /// </summary>
        public IList<int> DiscRegionCodes
        {
            get
            {
                InternalPlaybackBase p = CurrentPlayer;
                if (p != null)
                    return p.DiscRegionCodes;
                return new List<int>();
            }
        }

        /// <summary>
        /// Sets the drive region code and validates it. If new drive region code doesn't match any item in DiscRegionCodes, play will fail.
        /// </summary>
        /// <param name="oldRegionCode">The region code the drive used to store.</param>
        /// <param name="newRegionCode">The region code the drive uses to store.</param>
        public void ChangeRegionCode(int oldRegionCode, int newRegionCode)
        {
            // Goes through Playback_Invoke, not Playback_BeginInvoke as most commands here do. COM
            // failures are swallowed, so the caller gets no signal that the change failed.
            Playback_Invoke(new Action(() =>
            {
                try
                {
                    InternalPlaybackBase p = CurrentPlayer;
                    if (p != null)
                      p.ChangeRegionCode(oldRegionCode, newRegionCode);
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }
                }
            }));
        }

        /// <summary>
        /// Validates the current region code. This function is normally called inside SetUp. For creating similar pattern as SetUp, call it inside ReportStatus.
        /// </summary>
        /// <returns>Whether the region code has been validated to be supported by the disc.</returns>
        private bool ValidateRegionCode()
        {
            // Reports all three region properties after validating, whatever the result, so
            // bindings re-read the values the player may have changed. Without a player the result
            // is false.
            bool ret = false;
            InternalPlaybackBase p = CurrentPlayer;
            if (p != null)
            {
                ret = p.ValidateRegionCode();
                BeginReportPropertyChanged("DriveRegionCodes", "DriveRegionCounter", "DiscRegionCodes");
            }
            return ret;
        }

        #endregion
        #region Members (8)

        // Private Members (5) 

        private readonly object syncObject = new object();

        // Public Constructors (1) 

        /// <summary>Initializes a new instance of the <see cref="DiscPlayer"/> class. 
        /// </summary>
        /// <param name="type">The type of the rendering target in the player should be created.</param>
        public DiscPlayer(RenderingTargetType type): base(type)
        {
            // The default skip is one second. It is a public setter, so callers may change it
            // after construction.
            LazyTransitionSkip = TimeSpan.FromMilliseconds(1000);
        }

        #endregion

        #region Overridden Methods (9)

        // Protected Methods (9) 

        protected override void OnEjectCompleted(EjectCompletedEventArgs e)
        {
            // Only a successful eject clears the media identity. A later request for the same path
            // is then no longer treated as already loaded.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (e.IsSuccessful)
            {
                // Reset media information
                currentPath = "";
                currentDriveLetter = "";
                currentVolumeLabel = "";
            }
            
            base.OnEjectCompleted(e);
        }

        protected override void DoStart()
        {
            // After the base start, a stored bookmark is restored first. Then titles, angles and
            // the menu-existence flags are loaded from the player.
            base.DoStart();

            DoResumeBookmark();
            LoadTitles();
            LoadAngles();

            InternalPlaybackBase p = CurrentPlayer;
            if (p != null)
            {
                IsRootMenuExisting = p.IsRootMenuExisting();
                IsTitleMenuExisting = p.IsTitleMenuExisting();
            }
        }

        protected override void SetupFinalized()
        {
            // Region checks run only when setup finished without an error, and only for optical
            // drives. A path DriveInfo rejects with ArgumentException leaves drive null and skips
            // the check.
            base.SetupFinalized();

            if (ErrorCode == PlaybackErrorCode.NoError)
            {
                DriveInfo drive = null;
                try
                {
                    drive = new DriveInfo(currentPath);
                }
                catch (ArgumentException)
                {
                }

                if ((drive != null) && (drive.DriveType == DriveType.CDRom))
                {
                    // A failed validation clears the media identity, so the same disc is not seen
                    // as already loaded, and reports RegionCodeError.
                    if (!ValidateRegionCode())
                    {
                        // resetting
                        currentPath = "";
                        currentDriveLetter = "";
                        currentVolumeLabel = "";

                        ErrorCode = PlaybackErrorCode.RegionCodeError;
                    }
                }

            }
        }

        /// <summary>
        /// Runs each time the current player is disposed: stops the transition timer and resets the
        /// counter and IsTransiting.
        /// </summary>
        protected override void OnDisposingCurrentPlayer()
        {
            base.OnDisposingCurrentPlayer();

            if (transitionTimer != null)
            {
                transitionTimer.Stop();
                transitionTimer = null;
            }

            Interlocked.Exchange(ref transitionCounter, 0);
            IsTransiting = false;
        }

        /// <summary>
        /// Returns true when the request needs no new load: either the same path, drive and label
        /// are already loaded, or an I/O error occurred, which is recorded in ErrorCode. Returns
        /// false when a new load is needed.
        /// </summary>
        protected override bool IsMediaInUseOrInvalid(Uri uri, MediaDiscType sourceType)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            try
            {

                // Drive name and label are worked out exactly as SetPlaybackUri stores them, so
                // the comparison below matches like with like.
                string driveLetter = null;
                string volumeLabel = null;
                try
                {
                    var drive = new DriveInfo(uri.LocalPath);
                    if ((drive != null) && (drive.DriveType == DriveType.CDRom))
                    {
                        if (drive.IsReady)
                        {
                            volumeLabel = drive.VolumeLabel;
                        }
                        else
                        {
                            //It's EXTREMELY important!!!!!!!!
                            //When you create an DvdDrive object, if it's seen as empty now, 
                            //later inside playback component, it would be treated as empty media as well!
                            volumeLabel = "";
                        }
                    }
                    else
                    {
                        // For non-optical drives the local path itself serves as the label. For
                        // example, a folder "C:\Movies" gives label "C:\Movies" and drive name
                        // "C:\".
                        volumeLabel = uri.LocalPath;
                    }
                    driveLetter = drive.Name;
                }
                catch(ArgumentException)
                {
                    // When DriveInfo rejects the path, both values fall back to the local path,
                    // the same values SetPlaybackUri stores in that case.
                    volumeLabel = uri.LocalPath;
                    driveLetter = uri.LocalPath;
                }
                // The currentPath null check fails before any SetPlaybackUri call, so the first
                // request always loads.
                if ((driveLetter == currentDriveLetter)
                    && (volumeLabel == currentVolumeLabel)
                    && (currentPath != null)
                    && (currentPath == uri.LocalPath))
                {

                    // The item is already loaded. 
                    // There is no need to unmount/remount or disturb current playback, hence return true to indicate no new is required !
                    return true;
                }
            }
            catch (Exception ex)
            {
                // I/O failures while probing the drive count as "no load needed" but set
                // IOException as the error. Any other exception is rethrown.
                if (ex.IsIORelatedException())
                {
                    // DVD disc item.External device access error!
                    ErrorCode = PlaybackErrorCode.IOException;
                    return true;
                }
                else
                {
                    throw;
                }

            }

			return false;
        }

        /// <summary>
        /// Sets the playback target URI.
        /// </summary>
        /// <param name="uri">URI.</param>
        protected override void SetPlaybackUri(Uri uri)
        {
            // Records the media identity that IsMediaInUseOrInvalid later compares against. A
            // drive that is not ready gets an empty label, just as it does in that check.
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }   

            DriveInfo drive = null;
            try
            {
                drive = new DriveInfo(uri.LocalPath);
                currentDriveLetter = drive.Name;
            }
            catch (ArgumentException)
            {
                // A path DriveInfo rejects becomes its own drive letter. The drive stays null, so
                // the label below also falls back to the path.
                currentDriveLetter = uri.LocalPath;
            }
            
            if ((drive != null) && (drive.DriveType == DriveType.CDRom))
            {
                if (drive.IsReady)
                {
                    currentVolumeLabel = drive.VolumeLabel;
                }
                else
                {
                    currentVolumeLabel = "";
                }
            }
            else
            {
                currentVolumeLabel = uri.LocalPath;
            }

            currentPath = uri.LocalPath;

        }

        /// <summary>
        /// Resets the playback and player controller.
        /// </summary>
        /// <param name="isTerminated">Indicates whether normal termination took place.</param>
        protected override void ResetPlayback(bool isTerminated)
        {
            // Only a terminated reset clears the media identity, angles, titles, chapter, menu
            // flag and durations. A non-terminated reset keeps them. The base reset runs in both
            // cases.
            if (isTerminated)
            {
                // Reset media information
                currentDriveLetter = "";
                currentVolumeLabel = "";
                currentPath = "";

                // Rest the angle information
                Angles = EmptyAngle;
                CurrentAngleIndex = -1;

                 // Reset the title and chapter information
                Titles = EmptyTitles;
                CurrentTitleNumber = -1;
                CurrentChapterNumber = -1;

                // Reset menu state
                IsMenuActive = false;
                
                TitleDuration = TimeSpan.FromSeconds(0);
                ChapterDuration = TimeSpan.FromSeconds(0);
            }

            base.ResetPlayback(isTerminated);
        }

        #endregion Overridden Methods
    


    }


    /// <summary>
    /// Wraps a single PlaybackEventCode in an EventArgs so the code can be passed through a
    /// standard .NET event.
    /// </summary>
    class PlaybackEventArgs : EventArgs
    {
        public PlaybackEventCode eventCode { get; set; }
    }
}
