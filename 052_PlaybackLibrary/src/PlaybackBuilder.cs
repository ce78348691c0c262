/*
 * Keeps one internal player object at a time, builds it for the disc type being opened, and
 * mirrors its streams, subtitles, timing, speed and rendering mode as change-notifying properties.
 * Most public commands wrap a player call in a lambda passed to Playback_BeginInvoke or
 * Playback_Invoke, return early when no player exists, and drop exceptions that IsComException
 * accepts. Settings such as languages, audio output, deinterlacing and display area are cached in
 * fields, so BuildPlayback can replay them onto each new player before its Setup call. Two
 * DispatcherTimers poll the player while playback runs, and player events drive stream reloads or
 * a reset of the timing properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using Ellemex;
using Ellemex.Framework.Wpf;
using EvdaZa.Extensions;
using Ellemex.License;
using Ellemex.Framework.Toolkit;
using Panel = System.Windows.Controls.Panel;
using Size = System.Windows.Size;
using UserControl = System.Windows.Forms.UserControl;

namespace PlaybackLibrary
{
    #region PlaybackBuilder.

    /// <summary>
    /// It provides an abstract class for playback building for different media.
    /// </summary>
    public abstract class PlaybackBuilder : BasicPlayback
    {
        #region Attribute.

        #region Audio.

        /// <summary>
        /// The only player that commands are forwarded to. It is null until BuildPlayback creates
        /// one for a supported disc type, and null again after DoStopCurrentPlayback disposes it.
        /// Before it is replaced, the old instance goes through OnDisposingCurrentPlayer and then
        /// Dispose.
        /// </summary>
        private InternalPlaybackBase currentPlayer;

        /// <summary>
        /// Created in OnStarted with a 0.1 s interval. DoStop, DoStopCurrentPlayback,
        /// OnDisposingCurrentPlayer and the Stop or Complete events stop it and set it to null.
        /// Each tick either applies a pending Seek or refreshes Position, ElapsedTime and
        /// RemainTime from the player.
        /// </summary>
        private DispatcherTimer seekingTimer;

        #endregion

        #region Video.

        /// <summary>
        /// Refreshes codec and video-stream info every 3 s. It exists only while
        /// IsUpdateVideoAndAudioStreamEnabled is true and a start or setter lambda has created it.
        /// The same stop paths that clear seekingTimer also drop it.
        /// </summary>
        private DispatcherTimer getVideoAndAudioInfoTimer;

        private bool isUpdateVideoAndAudioStreamEnabled;

        private AudioCodecInfo? currentAudioCodecInfo;

        private bool isSecondaryAudioOn;

        private bool isSubtitleEnabled;

        private VideoStreamInfo? currentVideoStreamInfo;

        private bool isSecondaryVideoOn;

        #endregion

        #region Playback menu.

        private bool canFastForward;

        private bool canFastBackward;

        private bool canPrevious;

        private bool canNext;

        #endregion

        #region Video Rendering.

        private IEnumerable<string> renderingModes;

        private string renderingMode;

        private RenderingPanel renderSurface;

        /// <summary>
        /// Its initial value is the same literal that heads the fixed order in SortRenderingModes.
        /// SetRenderingModeControl tries to apply it to each newly built player that lists it among
        /// its modes.
        /// </summary>
        private string defaultRenderingMode = "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}";

        /// <summary>
        /// The last size handed to SetDisplayArea, kept so that BuildPlayback can apply it to a
        /// player created later. The starting size of 0 by 0 means nothing is applied until a
        /// positive width and height arrive.
        /// </summary>
        private Size displayArea = new Size(0, 0);

        #endregion

        #region Stream management.

        private TimeSpan duration;

        private TimeSpan position;

        private bool canSeek;

        private TimeSpan remainTime;

        private TimeSpan elapsedTime;

        /// <summary>
        /// These cached settings, from audio output mode through resize sharpness, are written by
        /// their Set methods before the player call is queued. BuildPlayback passes each of them to
        /// a new player, so a value set while no player exists still takes effect at the next
        /// build.
        /// </summary>
        private AudioOutputMode audioOutputMode;

        private int compressionLevel;

        private bool isAudioPostProcessingDisabled;

        private bool isHardwareAccelerationEnabled;

        private string deinterlacingMode;

        private bool isSplitScreenEnabled;

        private double enhancedResizeSharpness;

        #endregion

        #endregion

        #region Constructors.

        /// <summary>
        /// TargetType is recorded before the RenderingPanel is created; the panel receives this
        /// instance. CanSetRenderingMode reads TargetType later, and the private setter keeps it
        /// fixed after construction.
        /// </summary>
        protected PlaybackBuilder(RenderingTargetType type)
        {
            this.TargetType = type;

            this.renderSurface = new RenderingPanel(this);
        }

        /// <summary>
        /// The parameterless form uses a window-handle target, which CanSetRenderingMode treats as
        /// allowing rendering-mode control.
        /// </summary>
        protected PlaybackBuilder()
            : this(RenderingTargetType.WinHandle)
        {
        }

        #endregion

        /// <summary>
        /// Gets the type of the disc that is currently set up.
        /// </summary>
        public MediaDiscType CurrentDiscType
        {
            // Set by BuildPlayback only once a player exists, and reset to Unknown when
            // DoStopCurrentPlayback disposes the player. A build that fails for an unsupported
            // type leaves the previous value in place.
            get;
            private set;
        }

        internal InternalPlaybackBase CurrentPlayer
        {
            [DebuggerStepThrough]
            get { return this.currentPlayer; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the video and audio information is refreshed periodically.
        /// </summary>
        public bool IsUpdateVideoAndAudioStreamEnabled
        {
            [DebuggerStepThrough]
            get { return this.isUpdateVideoAndAudioStreamEnabled; }

            set
            {
                // The field changes at once, but the timer is created or stopped inside the queued
                // lambda, which rereads the field when it runs. If the value goes true and then
                // false before the first lambda runs, both lambdas find false with no timer and do
                // nothing, so the latest value wins. A timer made here is bound through
                // Dispatcher.CurrentDispatcher to whichever thread runs the lambda.
                if (this.isUpdateVideoAndAudioStreamEnabled != value)
                {
                    this.isUpdateVideoAndAudioStreamEnabled = value;

                    Playback_BeginInvoke(new Action(
                        () =>
                        {
                            if (this.isUpdateVideoAndAudioStreamEnabled && this.getVideoAndAudioInfoTimer == null)
                            {
                                this.getVideoAndAudioInfoTimer = new DispatcherTimer(
                                    TimeSpan.FromSeconds(3),
                                    DispatcherPriority.Background,
                                    this.GetVideoAndAudioInfoTimer_Tick,
                                    Dispatcher.CurrentDispatcher);
                                this.getVideoAndAudioInfoTimer.Start();
                            }
                            else if (!this.isUpdateVideoAndAudioStreamEnabled && this.getVideoAndAudioInfoTimer != null)
                            {
                                this.getVideoAndAudioInfoTimer.Stop();
                                this.getVideoAndAudioInfoTimer = null;
                            }
                        }));
                }
            }
        }

        //// Methods.

        #region Audio.

        private string lastAudioFormat = "NMPC.Audio.Format.Unknown..{CA8A70CB-C5A5-4e20-82F9-AC853D671EDA}";

        /// <summary>
        /// Gets or sets the shortcut callback.
        /// </summary>
        public Func<object, bool> ShortcutCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Returns an index of the selected audio stream.
        /// </summary>
        public int CurrentAudioIndex
        {
            [DebuggerStepThrough]
            get { return this.currentAudioIndex; }

            // Only LoadAudioStreams, DoSelectAudio and ResetPlayback write this index, and -1
            // stands for no selected stream.
            private set
            {
                if (this.currentAudioIndex != value)
                {
                    this.currentAudioIndex = value;

                    this.BeginReportPropertyChanged("CurrentAudioIndex");
                }
            }
        }

        private int currentAudioIndex = -1;

        /// <summary>
        /// Returns all available audio streams.
        /// </summary>
        public ReadOnlyCollection<AudioStreamInfo> AudioStreams
        {
            [DebuggerStepThrough]
            get { return this.audioStreams; }

            private set
            {
                // A notification is raised only when the EqualAll extension reports a difference,
                // so reloading an identical list from the player raises no AudioStreams change.
                if (!this.audioStreams.EqualAll(value))
                {
                    this.audioStreams = value;

                    this.BeginReportPropertyChanged("AudioStreams");
                }
            }
        }

        /// <summary>
        /// One shared empty list serves as the start and reset value for both the primary and the
        /// secondary audio lists.
        /// </summary>
        private static readonly ReadOnlyCollection<AudioStreamInfo> EmptyAudio = new ReadOnlyCollection<AudioStreamInfo>(new List<AudioStreamInfo>());

        private ReadOnlyCollection<AudioStreamInfo> audioStreams = EmptyAudio;

        public AudioCodecInfo? CurrentAudioCodecInfo
        {
            [DebuggerStepThrough]
            get { return this.currentAudioCodecInfo; }

            private set
            {
                // Nullable structs are compared by hand. Null to null, or a value to an equal
                // value, raises nothing. Null to a value, a value to null, or any value that
                // Equals rejects stores the new value and notifies.
                if ((this.currentAudioCodecInfo.HasValue != value.HasValue)
                    || (this.currentAudioCodecInfo.HasValue && !this.currentAudioCodecInfo.Value.Equals(value.Value)))
                {
                    this.currentAudioCodecInfo = value;

                    this.BeginReportPropertyChanged("CurrentAudioCodecInfo");
                }
            }
        }

        public bool CanSelectAudio(int number)
        {
            // Playback_Invoke<bool> hands back the lambda's result. The caller gets false when no
            // player exists, and otherwise whatever the player reports for that stream number.
            return this.Playback_Invoke<bool>(new Func<bool>(
                () =>
                {
                    var player = this.CurrentPlayer;

                    return player != null && player.CanSelectAudio(number);
                }));
        }

        /// <summary>
        /// Selects an audio stream to be played.
        /// </summary>
        public void SelectAudio(int number)
        {
            // Only queues the request. CurrentAudioIndex changes later, inside DoSelectAudio, and
            // only if the player accepts the number.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    this.DoSelectAudio(number);
                }));
        }

        public bool IsSecondaryAudioOn
        {
            [DebuggerStepThrough]
            get { return this.isSecondaryAudioOn; }

            // Within this class only ResetPlayback writes this flag, setting it to false.
            // SwitchSecondaryAudioState passes its flag to the player without touching it.
            private set
            {
                if (this.isSecondaryAudioOn != value)
                {
                    this.isSecondaryAudioOn = value;

                    this.BeginReportPropertyChanged("IsSecondaryAudioOn");
                }
            }
        }

        public int CurrentSecondaryAudioIndex
        {
            [DebuggerStepThrough]
            get { return this.currentSecondaryAudioIndex; }
            // The public setter only changes the reported index and raises the change. Selecting
            // the stream on the player is done by SelectSecondaryAudio.
            set
            {
                if (this.currentSecondaryAudioIndex != value)
                {
                    this.currentSecondaryAudioIndex = value;

                    this.BeginReportPropertyChanged("CurrentSecondaryAudioIndex");
                }
            }
        }

        private int currentSecondaryAudioIndex = -1;

        public AudioStreamInfo? CurrentSecondaryAudioStreamInfo
        {
            // A negative index returns null. An index past the end makes the collection indexer
            // throw ArgumentOutOfRangeException, which also becomes null. With two secondary
            // streams, index 1 yields the second stream and index 2 yields null.
            get
            {
                try
                {
                    if (this.currentSecondaryAudioIndex < 0)
                    {
                        return null;
                    }

                    return this.secondaryAudioStreams[this.currentSecondaryAudioIndex];
                }
                catch (ArgumentOutOfRangeException)
                {
                    return null;
                }
            }
        }

        public ReadOnlyCollection<AudioStreamInfo> SecondaryAudioStreams
        {
            [DebuggerStepThrough]
            get { return this.secondaryAudioStreams; }

            private set
            {
                if (!this.secondaryAudioStreams.EqualAll(value))
                {
                    this.secondaryAudioStreams = value;

                    this.BeginReportPropertyChanged("SecondaryAudioStreams");
                }
            }
        }

        private ReadOnlyCollection<AudioStreamInfo> secondaryAudioStreams = EmptyAudio;

        /// <summary>
        /// Queues DoSelectSecondaryAudio. CurrentSecondaryAudioIndex changes only if the player
        /// accepts the number.
        /// </summary>
        public void SelectSecondaryAudio(int number)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    this.DoSelectSecondaryAudio(number);
                }));
        }

        /// <summary>
        /// Forwards the flag to the player's EnableSeconderyAudio and leaves IsSecondaryAudioOn
        /// unchanged. Exceptions that IsComException rejects are rethrown from inside the queued
        /// lambda rather than to this caller.
        /// </summary>
        public void SwitchSecondaryAudioState(bool isActive)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            player.EnableSeconderyAudio(isActive);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        #endregion

        #region Private method of Audio.

        /// <summary>
        /// Loads all audio streams.
        /// </summary>
        protected void LoadAudioStreams()
        {
            // The index is reset first, so a player that returns no stream collection ends with
            // -1. With no player at all, the index also drops to -1, but AudioStreams and
            // CurrentAudioCodecInfo keep their old values.
            this.CurrentAudioIndex = -1;

            InternalPlaybackBase player = this.CurrentPlayer;

            if (player != null)
            {
                // The returned object supplies the backing list through SourceCollection, which is
                // cast to List<AudioStreamInfo>, and the selected position through
                // CurrentPosition, which becomes CurrentAudioIndex.
                var audioStreams = player.GetAudioStreams();

                if (audioStreams != null)
                {
                    var audioStreamList = audioStreams.SourceCollection as List<AudioStreamInfo>;

                    this.AudioStreams = audioStreamList.AsReadOnly();

                    this.CurrentAudioIndex = audioStreams.CurrentPosition;

                    // The license check runs only for an in-range index, and only when the
                    // selected stream's format differs from lastAudioFormat, which DoStart resets.
                    // With three streams and CurrentPosition 3 or -1, no check is made; repeated
                    // loads on the same format check once per start.
                    if (this.CurrentAudioIndex >= 0 && this.CurrentAudioIndex < this.AudioStreams.Count)
                    {
                        if (this.AudioStreams[this.CurrentAudioIndex].AudioFormat != this.lastAudioFormat)
                        {
                            CheckAudioLicense(
                                this.AudioStreams[this.CurrentAudioIndex].AudioFormat,
                                this.AudioStreams[this.CurrentAudioIndex].ChannelCount);

                            // The format is recorded after the check, so the next load that
                            // selects the same format skips CheckAudioLicense.
                            this.lastAudioFormat = this.AudioStreams[this.CurrentAudioIndex].AudioFormat;
                        }
                    }
                }
                else
                {
                    this.AudioStreams = EmptyAudio;

                    this.CurrentAudioIndex = -1;
                }

                // Codec info is refreshed whenever a player exists, whether or not a stream
                // collection came back.
                this.CurrentAudioCodecInfo = player.GetCurrentAudioCodecInfo();
            }
        }

        /// <summary>
        /// Follows the same pattern as LoadAudioStreams, minus the license check and codec info. In
        /// this class it is called only for TitleChanged events, so the secondary lists stay as
        /// they were until the first title change.
        /// </summary>
        private void LoadSecondaryAudioStreams()
        {
            this.CurrentSecondaryAudioIndex = -1;

            InternalPlaybackBase player = this.CurrentPlayer;

            if (player != null)
            {
                var secondaryAudioStreams = player.GetSecondaryAudioStreams();

                if (secondaryAudioStreams != null)
                {
                    var secondaryAudioStreamList = secondaryAudioStreams.SourceCollection as List<AudioStreamInfo>;

                    this.SecondaryAudioStreams = secondaryAudioStreamList.AsReadOnly();

                    this.CurrentSecondaryAudioIndex = secondaryAudioStreams.CurrentPosition;
                }
                else
                {
                    this.SecondaryAudioStreams = EmptyAudio;

                    this.CurrentSecondaryAudioIndex = -1;
                }
            }
        }

        /// <summary>
        /// Called from the lambda queued by SelectAudio. The index and codec info change only when
        /// player.SelectAudio returns true, so a rejected number leaves the previous selection
        /// reported.
        /// </summary>
        private void DoSelectAudio(int number)
        {
            try
            {
                var player = this.CurrentPlayer;

                if (player != null)
                {
                    if (player.SelectAudio(number))
                    {
                        this.CurrentAudioIndex = number;

                        this.CurrentAudioCodecInfo = player.GetCurrentAudioCodecInfo();
                    }
                }
            }
            catch (Exception exc)
            {
                if (!exc.IsComException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Called from SelectSecondaryAudio's queued lambda. CurrentSecondaryAudioIndex moves only
        /// when the player returns true for SelectSecondaryAudio.
        /// </summary>
        private void DoSelectSecondaryAudio(int number)
        {
            try
            {
                var player = this.CurrentPlayer;

                if (player != null)
                {
                    if (player.SelectSecondaryAudio(number))
                    {
                        this.CurrentSecondaryAudioIndex = number;
                    }
                }
            }
            catch (Exception exc)
            {
                if (!exc.IsComException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike the Can queries, this reads the player directly on the caller's thread without
        /// Playback_Invoke. It returns false when no player is set.
        /// </summary>
        public bool IsDefaultDigitalAudioSetting()
        {
            InternalPlaybackBase player = this.CurrentPlayer;

            return player != null && player.IsDefaultDigitalAudioSetting();
        }

        /// <summary>
        /// Each key is either a bare format string or a format string with a channel count
        /// appended. Each list shown holds one limitation id, though CheckAudioLicense loops over
        /// the list, so a list could carry several.
        /// </summary>
        private static readonly Dictionary<string, List<LicenseLimitationId>> AudioFormatToLicenseIdMap = new Dictionary<string, List<LicenseLimitationId>>
                                                                                           {
                                                                                               { "NMPC.Audio.Format.MPEG1..{D65D4A6C-4F58-41ab-8962-C1E58428C93D}", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseMPEGAudio } },
                                                                                               { "NMPC.Audio.Format.MPEG1.DRC..{0532FDBA-DAD0-45e3-B28C-5FBDAB9E3780}", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseMPEGAudio } },
                                                                                               { "NMPC.Audio.Format.MPEG2..{A58ED8A2-3775-4c90-A249-39D9B75EBEE9}", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseMPEGAudio } },
                                                                                               { "NMPC.Audio.Format.MPEG2.DRC..{0D6712AE-2188-45f3-A256-1FBE7C37510F}", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseMPEGAudio } },
                                                                                               { "NMPC.Audio.Format.AC3..{3CEA60F9-7153-4a73-AA63-493AAEC5DD3D}2", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseAC3DolbyDigital2Ch } },
                                                                                               { "NMPC.Audio.Format.AC3..{3CEA60F9-7153-4a73-AA63-493AAEC5DD3D}6", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseAC3DolbyDigital5_1Ch } },
                                                                                               { "NMPC.Audio.Format.DTS..{482B8CD0-34AD-4845-8661-9743EA3CC93A}2", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTS2Ch } },
                                                                                               { "NMPC.Audio.Format.DTS..{482B8CD0-34AD-4845-8661-9743EA3CC93A}6", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTS6Ch } },
                                                                                               { "NMPC.Audio.Format.Dolby.Lossless..{308C381E-EF8C-4e67-9AB3-33C107120A8B}2", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDolby2Ch1 } },
                                                                                               { "NMPC.Audio.Format.Dolby.Lossless..{308C381E-EF8C-4e67-9AB3-33C107120A8B}6", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDolby6Ch1 } },
                                                                                               { "NMPC.Audio.Format.Dolby.Lossless..{308C381E-EF8C-4e67-9AB3-33C107120A8B}8", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDolby8Ch1 } },
                                                                                               { "NMPC.Audio.Format.Dolby.Plus..{6B7F9BEB-A421-4b2b-87C8-5DE57F729B4D}2", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDolbyPlus2Ch1 } },
                                                                                               { "NMPC.Audio.Format.Dolby.Plus..{6B7F9BEB-A421-4b2b-87C8-5DE57F729B4D}6", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDolbyPlus6Ch1 } },
                                                                                               { "NMPC.Audio.Format.Dolby.Plus..{6B7F9BEB-A421-4b2b-87C8-5DE57F729B4D}8", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDolbyPlus8Ch1 } },
                                                                                               { "NMPC.Audio.Format.DTSHD..{A4F8803F-A054-4024-A081-6BAA4329FE92}2", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTSHDCore2Ch } },
                                                                                               { "NMPC.Audio.Format.DTSHD..{A4F8803F-A054-4024-A081-6BAA4329FE92}6", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTSHDCore6Ch } },
                                                                                               { "NMPC.Audio.Format.DTSHD..{A4F8803F-A054-4024-A081-6BAA4329FE92}8", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTSHDCore8Ch } },
                                                                                               { "NMPC.Audio.Format.DTSHDXLL..{12DC365A-8D00-494a-B53E-0DF232CE4A21}2", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTSHDCore2Ch } },
                                                                                               { "NMPC.Audio.Format.DTSHDXLL..{12DC365A-8D00-494a-B53E-0DF232CE4A21}6", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTSHDCore6Ch } },
                                                                                               { "NMPC.Audio.Format.DTSHDXLL..{12DC365A-8D00-494a-B53E-0DF232CE4A21}8", new List<LicenseLimitationId> { LicenseLimitationId.LicenseLimitationId_SCILicenseDTSHDCore8Ch } }
                                                                                           };

        /// <summary>
        /// Finds the map key by trying the exact format first and then the format followed by
        /// channelCount. A format F with 6 channels matches F if F is a key, and otherwise F6. When
        /// neither key exists, no limitation is requested.
        /// </summary>
        private static void CheckAudioLicense(string audioFormat, int channelCount)
        {
            // The license object is fetched on every call, before it is known whether the format
            // needs a check at all.
            var license = EllemexApplication.Current.ApplicationPolicy.GetUnderlyingObject("ApplicationLicense") as IApplicationLicense;

            bool needCheck = false;

            var formatKey = audioFormat;

            if (AudioFormatToLicenseIdMap.ContainsKey(audioFormat))
            {
                needCheck = true;
            }
            else if (AudioFormatToLicenseIdMap.ContainsKey(audioFormat + channelCount))
            {
                needCheck = true;

                formatKey = formatKey + channelCount;
            }

            // After a match, TryGetValue repeats the lookup on formatKey to fetch the id list. A
            // null or empty list skips the request.
            if (needCheck)
            {
                List<LicenseLimitationId> licenseLimitationIds;

                if (AudioFormatToLicenseIdMap.TryGetValue(formatKey, out licenseLimitationIds))
                {
                    if (licenseLimitationIds != null && licenseLimitationIds.Count > 0)
                    {
                        // The lambda captures license and the id list and calls GetLimitation for
                        // each id with the PromoteOnFail flag.
                        // CustomExtensions.AsyncPatentActivation receives it with a null first
                        // argument, so when and where the requests run is decided there.
                        Action action = () =>
                                            {
                                                foreach (var id in licenseLimitationIds)
                                                {
                                                    license.GetLimitation(
                                                        id,
                                                        GetLimitation_Flag.GetLimitation_Flag_PromoteOnFail);
                                                }
                                            };

                        CustomExtensions.AsyncPatentActivation(null, action);
                    }                    
                }
            }           
        }

        #endregion

        #region Subtitle.

        /// <summary>
        /// A shared empty list, used as the start value and the reset value for Subtitles.
        /// </summary>
        private static readonly ReadOnlyCollection<SubtitleInfo> EmptySubtitle = new ReadOnlyCollection<SubtitleInfo>(new List<SubtitleInfo>());

        private ReadOnlyCollection<SubtitleInfo> subtitles = EmptySubtitle;

        private int currentSubtitleIndex = -1;

        private int currentSubtitleStyleIndex = -1;

        /// <summary>
        /// Gets or sets a value indicating whether a subtitle is enabled.
        /// </summary>
        public bool IsSubtitleEnabled
        {
            [DebuggerStepThrough]
            get { return this.isSubtitleEnabled; }

            // Written by SetEnableSubtitle, SetDefaultSubtitleState, SelectSubtitle (true on
            // success), LoadSubtitles (from player.IsSubtitleActive) and ResetPlayback (false).
            // Derived types can also set it.
            protected set
            {
                if (this.isSubtitleEnabled != value)
                {
                    this.isSubtitleEnabled = value;

                    this.BeginReportPropertyChanged("IsSubtitleEnabled");
                }
            }
        }

        public int CurrentSubtitleIndex
        {
            [DebuggerStepThrough]
            get { return this.currentSubtitleIndex; }

            // The public setter changes only the reported index and never selects on the player.
            // SetEnableSubtitle and SetDefaultSubtitleState use this index to decide whether to
            // call SetSubtitleState.
            set
            {
                if (this.currentSubtitleIndex != value)
                {
                    this.currentSubtitleIndex = value;

                    this.BeginReportPropertyChanged("CurrentSubtitleIndex");
                }
            }
        }

        public ReadOnlyCollection<SubtitleInfo> Subtitles
        {
            [DebuggerStepThrough]
            get { return this.subtitles; }

            private set
            {
                if (!this.subtitles.EqualAll(value))
                {
                    this.subtitles = value;

                    this.BeginReportPropertyChanged("Subtitles");
                }
            }
        }

        public int CurrentSubtitleStyleIndex
        {
            [DebuggerStepThrough]
            get { return this.currentSubtitleStyleIndex; }

            // SelectSubtitleStyle doesn't update this value; only this setter changes it, and the
            // player is not told.
            set
            {
                if (this.currentSubtitleStyleIndex != value)
                {
                    this.currentSubtitleStyleIndex = value;

                    this.BeginReportPropertyChanged("CurrentSubtitleStyleIndex");
                }
            }
        }

        /// <summary>
        /// Forwards the index to the player without changing CurrentSubtitleStyleIndex. A missing
        /// player makes the queued call do nothing.
        /// </summary>
        public void SelectSubtitleStyle(int index)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    InternalPlaybackBase player = this.CurrentPlayer;

                    if (player != null)
                    {
                        player.SelectSubtitleStyle(index);
                    }
                }));
        }

        public bool CanSetSubtitleState()
        {
            // Playback_Invoke<bool> returns the lambda's answer, which is false when no player
            // exists.
            return this.Playback_Invoke<bool>(new Func<bool>(
                () =>
                {
                    InternalPlaybackBase player = this.CurrentPlayer;

                    return player != null && player.CanSetSubtitleState();
                })); 
        }

        /// <summary>
        /// Enables or disables the current subtitle.
        /// </summary>
        public void SetEnableSubtitle(bool isEnable)
        {
            // The player is told only when CurrentSubtitleIndex points inside Subtitles, yet
            // IsSubtitleEnabled takes the new value whenever a player exists. With index -1 and
            // isEnable true, the property becomes true but SetSubtitleState is not called.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        InternalPlaybackBase player = this.CurrentPlayer;

                        if (player != null)
                        {
                            if (this.CurrentSubtitleIndex >= 0 && this.CurrentSubtitleIndex < this.Subtitles.Count)
                            {
                                player.SetSubtitleState(isEnable);
                            }

                            this.IsSubtitleEnabled = isEnable;
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// Sets the default subtitle state.
        /// </summary>
        public void SetDefaultSubtitleState(bool isEnable)
        {
            // Performs the same steps as SetEnableSubtitle, including the index guard and the
            // property update whenever a player exists.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        InternalPlaybackBase player = this.CurrentPlayer;

                        if (player != null)
                        {
                            if (this.CurrentSubtitleIndex >= 0 && this.CurrentSubtitleIndex < this.Subtitles.Count)
                            {
                                player.SetSubtitleState(isEnable);
                            }

                            this.IsSubtitleEnabled = isEnable;
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// Returns whether a subtitle can be selected.
        /// </summary>
        public bool CanSelectSubtitle(int number)
        {
            // Returns false when no player exists. Otherwise it returns the player's own answer
            // for that subtitle number.
            return this.Playback_Invoke<bool>(new Func<bool>(
                () =>
                {
                    var player = this.CurrentPlayer;

                    return player != null && player.CanSelectSubtitle(number);
                })); 
        }

        /// <summary>
        /// Selects a subtitle to be played.
        /// </summary>
        public void SelectSubtitle(int number)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            // The index and the enabled flag change only when the player accepts.
                            // A successful selection also marks subtitles as enabled.
                            if (player.SelectSubtitle(number))
                            {
                                this.CurrentSubtitleIndex = number;

                                this.IsSubtitleEnabled = true;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        #endregion

        #region Private method of Subtitle.

        private void LoadSubtitles()
        {            
            // The index is reset first. If the player returns no collection, the list empties and
            // the index stays -1, while IsSubtitleEnabled keeps its previous value.
            this.CurrentSubtitleIndex = -1;

            InternalPlaybackBase player = this.CurrentPlayer;

            if (player != null)
            {
                var subtitles = player.GetSubtitleStreams();

                if (subtitles != null)
                {
                    var subtitlesList = subtitles.SourceCollection as List<SubtitleInfo>;

                    this.Subtitles = subtitlesList.AsReadOnly();

                    // The enabled state is taken from the player each time instead of being kept
                    // from the earlier title.
                    this.IsSubtitleEnabled = player.IsSubtitleActive;

                    var current = subtitles.CurrentPosition;

                    this.CurrentSubtitleIndex = current;                   
                }
                else
                {
                    this.Subtitles = EmptySubtitle;
                }
            }
        }

        #endregion

        #region Video.

        public Size GetVideoResolution
        {
            get
            {
                // Starts at 0 by 0, which is also the result when no player exists or an exception
                // that IsComException accepts occurs. The value is read after Playback_Invoke
                // returns, so the lambda must have run by then for a player's resolution to
                // appear.
                var result = new Size(0, 0);

                Playback_Invoke(new Action(
                    () =>
                    {
                        try
                        {
                            var player = this.CurrentPlayer;

                            if (player != null)
                            {
                                result = player.GetVideoResolution();
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));

                return result;
            }
        }

        /// <summary>
        /// One shared empty list is the start and reset value for both the primary and the
        /// secondary video lists.
        /// </summary>
        private static readonly ReadOnlyCollection<VideoStreamInfo> EmptyVideo = new ReadOnlyCollection<VideoStreamInfo>(new List<VideoStreamInfo>());

        private ReadOnlyCollection<VideoStreamInfo> videoStreams = EmptyVideo;

        private int currentVideoIndex = -1;

        private ReadOnlyCollection<VideoStreamInfo> secondaryVideoStreams = EmptyVideo;

        private int currentSecondaryVideoIndex = -1;

        public ReadOnlyCollection<VideoStreamInfo> VideoStreams
        {
            [DebuggerStepThrough]
            get { return this.videoStreams; }

            private set
            {
                if (!this.videoStreams.EqualAll(value))
                {
                    this.videoStreams = value;

                    this.BeginReportPropertyChanged("VideoStreams");
                }
            }
        }

        public int CurrentVideoIndex
        {
            [DebuggerStepThrough]
            get { return this.currentVideoIndex; }

            private set
            {
                if (this.currentVideoIndex != value)
                {
                    this.currentVideoIndex = value;

                    this.BeginReportPropertyChanged("CurrentVideoIndex");
                }
            }
        }

        public VideoStreamInfo? CurrentVideoStreamInfo
        {
            [DebuggerStepThrough]
            get { return this.currentVideoStreamInfo; }

            private set
            {
                // Uses the same nullable comparison as CurrentAudioCodecInfo: it notifies on a
                // null-to-value or value-to-null switch, or on a value that Equals rejects.
                if (this.currentVideoStreamInfo.HasValue != value.HasValue
                    || this.currentVideoStreamInfo.HasValue && !this.currentVideoStreamInfo.Value.Equals(value.Value))
                {
                    this.currentVideoStreamInfo = value;

                    this.BeginReportPropertyChanged("CurrentVideoStreamInfo");
                }
            }
        }

        public ReadOnlyCollection<VideoStreamInfo> SecondaryVideoStreams
        {
            [DebuggerStepThrough]
            get { return this.secondaryVideoStreams; }

            private set
            {
                if (!this.secondaryVideoStreams.EqualAll(value))
                {
                    this.secondaryVideoStreams = value;

                    this.BeginReportPropertyChanged("SecondaryVideoStreams");
                }
            }
        }

        public void SelectVideo(int number)
        {
            // On acceptance, both the index and the stream info read back from the player are
            // updated. A rejected number changes neither.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            if (player.SelectVideo(number))
                            {
                                this.CurrentVideoIndex = number;

                                this.CurrentVideoStreamInfo = player.GetCurrentVideoStreamInfo();
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// Within this class only ResetPlayback writes this flag, and SwitchSecondaryVideoState
        /// doesn't update it.
        /// </summary>
        public bool IsSecondaryVideoOn
        {
            [DebuggerStepThrough]
            get { return this.isSecondaryVideoOn; }

            private set
            {
                if (this.isSecondaryVideoOn != value)
                {
                    this.isSecondaryVideoOn = value;

                    this.BeginReportPropertyChanged("IsSecondaryVideoOn");
                }
            }
        }

        public int CurrentSecondaryVideoIndex
        {
            [DebuggerStepThrough]
            get { return this.currentSecondaryVideoIndex; }

            private set
            {
                if (this.currentSecondaryVideoIndex != value)
                {
                    this.currentSecondaryVideoIndex = value;

                    this.BeginReportPropertyChanged("CurrentSecondaryVideoIndex");
                }
            }
        }

        /// <summary>
        /// Applies the same null rules as the secondary audio info. For example, index 0 with an
        /// empty list throws inside the indexer and yields null.
        /// </summary>
        public VideoStreamInfo? CurrentSecondaryVideoStreamInfo
        {
            get
            {
                try
                {
                    if (this.currentSecondaryVideoIndex < 0)
                    {
                        return null;
                    }

                    return this.secondaryVideoStreams[this.currentSecondaryVideoIndex];
                }
                catch (ArgumentOutOfRangeException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Calls the player's SelectSeconderyVideo. The index is updated only if that call returns
        /// true.
        /// </summary>
        public void SelectSecondaryVideo(int number)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            if (player.SelectSeconderyVideo(number))
                            {
                                this.CurrentSecondaryVideoIndex = number;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// Forwards the flag to EnableSeconderyVideo. The reported IsSecondaryVideoOn stays as it
        /// is.
        /// </summary>
        public void SwitchSecondaryVideoState(bool isActive)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            player.EnableSeconderyVideo(isActive);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        #endregion

        #region Private method of Video.

        /// <summary>
        /// Unlike the audio loader, nothing is reset up front, so with no player all video
        /// properties keep their values. A null collection empties the list, sets the index to -1
        /// and clears the stream info.
        /// </summary>
        private void LoadVideoStream()
        {
            InternalPlaybackBase player = this.CurrentPlayer;

            if (player != null)
            {
                var videoStreams = player.GetVideoStreams();

                if (videoStreams != null)
                {
                    var videoStreamList = videoStreams.SourceCollection as List<VideoStreamInfo>;

                    this.VideoStreams = videoStreamList.AsReadOnly();

                    var current = videoStreams.CurrentPosition;

                    this.CurrentVideoIndex = current;

                    this.CurrentVideoStreamInfo = player.GetCurrentVideoStreamInfo();
                }
                else
                {
                    this.VideoStreams = PlaybackBuilder.EmptyVideo;

                    this.CurrentVideoIndex = -1;

                    this.CurrentVideoStreamInfo = null;
                }
            }
        }

        /// <summary>
        /// Called only for TitleChanged. A null collection resets the list to EmptyVideo and the
        /// index to -1; a missing player changes nothing.
        /// </summary>
        private void LoadSecondaryVideoStreams()
        {
            InternalPlaybackBase player = this.CurrentPlayer;

            if (player != null)
            {
                var secondaryVideoStreams = player.GetSeconderyVideoStreams();

                if (secondaryVideoStreams != null)
                {
                    var secondaryVideoStreamList = secondaryVideoStreams.SourceCollection as List<VideoStreamInfo>;

                    this.SecondaryVideoStreams = secondaryVideoStreamList.AsReadOnly();

                    var current = secondaryVideoStreams.CurrentPosition;

                    this.CurrentSecondaryVideoIndex = current;
                }
                else
                {
                    this.SecondaryVideoStreams = EmptyVideo;

                    this.CurrentSecondaryVideoIndex = -1;
                }
            }
        }

        #endregion

        #region Playback menu.

        /// <summary>
        /// Reported mute state. Only SetMute's success path, the public setter, ResetPlayback and
        /// the Stop or Complete events change it.
        /// </summary>
        private bool isMute;

        /// <summary>
        /// Gets or sets a value indicating whether the playback is in the mute status.
        /// </summary>
        public bool IsMute
        {
            [DebuggerStepThrough]
            get { return this.isMute; }

            // The public setter updates only the reported flag and never mutes the player; SetMute
            // does that.
            set
            {
                if (this.isMute != value)
                {
                    this.isMute = value;

                    this.BeginReportPropertyChanged("IsMute");
                }
            }
        }

        /// <summary>
        /// Sets the playback to be muted or not.
        /// </summary>
        public void SetMute(bool mute)
        {
            // IsMute follows only when player.SetMute returns true. On false, or on an exception
            // that IsComException accepts, IsMute keeps its old value.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            if (player.SetMute(mute))
                            {
                                this.IsMute = mute;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// Changes the current volume.
        /// </summary>
        /// <param name="newValue">The new audio volume.</param>
        public void ChangeVolume(double newValue)
        {
            // Unlike the cached Set methods further down, the volume isn't stored, so
            // BuildPlayback doesn't pass it to a new player.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            player.ChangeVolume(newValue);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// This and the two methods after it forward to the current player without caching the
        /// flag, so a player built later doesn't receive it from BuildPlayback.
        /// </summary>
        public void SetHighDefUpscale(bool enabled)
        {
            Playback_BeginInvoke(new Action(
                () =>
                    {
                        try
                        {
                            var player = this.CurrentPlayer;

                            if (player != null)
                            {
                                player.SetHighDefUpscale(enabled);
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));
        }

        /// <summary>
        /// Forwards the auto-color flag, with the same missing-player and exception handling as
        /// SetHighDefUpscale.
        /// </summary>
        public void SetAutoColor(bool enabled)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            player.SetAutoColor(enabled);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// Forwards the frame-rate flag, with the same missing-player and exception handling as
        /// SetHighDefUpscale.
        /// </summary>
        public void SetFrameRateOptimization(bool enabled)
        {
            Playback_BeginInvoke(new Action(
                () =>
                    {
                        try
                        {
                            var player = this.CurrentPlayer;

                            if (player != null)
                            {
                                player.SetFrameRateOptimization(enabled);
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));
        }

        #endregion

        //// Protected methods.

        #region BasicPlayback override.

        /// <summary>
        /// Starts playback.
        /// </summary>
        protected override void DoStart()
        {
            // Resetting lastAudioFormat makes the first LoadAudioStreams after each start run the
            // license check for the selected format, even if it matches the previous session's
            // format.
            this.lastAudioFormat = "NMPC.Audio.Format.Unknown..{CA8A70CB-C5A5-4e20-82F9-AC853D671EDA}";

            var player = this.CurrentPlayer;

            if (player != null)
            {
                // Streams and subtitles are loaded after StartPlayback, so they describe the
                // started title; video and secondary streams wait for a TitleChanged event.
                // base.DoStart runs last, after the lists are filled.
                player.StartPlayback();

                //// Audio.
                this.LoadAudioStreams();

                //// Subtitle.
                this.LoadSubtitles();
            }

            base.DoStart();
        }

        /// <summary>
        /// After playback starts.
        /// </summary>
        protected override void OnStarted()
        {
            base.OnStarted();
            // The timer is bound through Dispatcher.CurrentDispatcher to the thread running
            // OnStarted, and its ticks run there. A new one is made on every start; the stop paths
            // set the field to null.
            this.seekingTimer = new DispatcherTimer(
                TimeSpan.FromSeconds(0.1),
                DispatcherPriority.Background,
                this.seekingTimer_Tick,
                Dispatcher.CurrentDispatcher);
            this.seekingTimer.Start();

            // The info timer is also created here because the property may have been enabled
            // before playback started. The null check avoids a second timer if the setter's lambda
            // already made one.
            if (this.isUpdateVideoAndAudioStreamEnabled && this.getVideoAndAudioInfoTimer == null)
            {
                this.getVideoAndAudioInfoTimer = new DispatcherTimer(
                    TimeSpan.FromSeconds(3),
                    DispatcherPriority.Background,
                    this.GetVideoAndAudioInfoTimer_Tick,
                    Dispatcher.CurrentDispatcher);
                this.getVideoAndAudioInfoTimer.Start();
            }
        }

        /// <summary>
        /// Asks RenderSurface for a fresh render window and passes back the previous one through
        /// old.
        /// </summary>
        [DebuggerStepThrough]
        private UserControl GetRenderWindowInternal(out UserControl old)
        {
            return this.RenderSurface.CreateNewRenderWindow(out old);
        }

        internal override UserControl GetRenderWindow(MediaDiscType sourceType, out UserControl old)
        {
            // Runs inline when the caller has access to this object's Dispatcher, and otherwise
            // goes through this.Invoke and casts the returned object. An out parameter can't be
            // used inside a lambda, so the old window travels through the local oldRenderWindow
            // and is copied to old afterwards.
            if (this.Dispatcher.CheckAccess())
            {
                return this.GetRenderWindowInternal(out old);
            }
            else
            {
                UserControl oldRenderWindow = null;
                var result = (UserControl)this.Invoke(
                    new Func<UserControl>(() => this.GetRenderWindowInternal(out oldRenderWindow)));
                old = oldRenderWindow;
                return result;
            }
        }

        /// <summary>
        /// Build playback of the certain type of media.
        /// </summary>
        protected override void BuildPlayback(
            IntPtr renderWindowHandle,
            Uri uri,
            MediaDiscType sourceType,
            double startPosition)
        {
            // newPlayer stays null for unsupported types; in that case ErrorCode is set to
            // InvalidArgument.
            InternalPlaybackBase newPlayer = null;

            switch (sourceType)
            {
                case MediaDiscType.VCD:
                case MediaDiscType.SVCD:
                    {
                        newPlayer = new VCDPlayback(this.TargetType);
                        break;
                    }

                case MediaDiscType.DvdVideo:
                case MediaDiscType.DvdAudio:
                case MediaDiscType.DvdDashVR:
                case MediaDiscType.DvdPlusVR:
                    {
                        newPlayer = new DVDPlayback(this.TargetType);
                        break;
                    }

                // SACD falls through to default, so it gets no player and InvalidArgument like any
                // unlisted type.
                case MediaDiscType.SACD:                    
                default:
                    {
                        this.ErrorCode = PlaybackErrorCode.InvalidArgument;
                        break;
                    }
            }

            // newPlayer is either a fresh instance or null, so this test is false only when both
            // are null. Any existing player is therefore cleaned up through
            // OnDisposingCurrentPlayer and disposed before the new one is attached, even when the
            // disc type is unchanged.
            if (this.currentPlayer != newPlayer)
            {
                if (this.currentPlayer != null)
                {
                    this.OnDisposingCurrentPlayer();

                    this.currentPlayer.Dispose();
                }

                this.currentPlayer = newPlayer;

                if (this.currentPlayer != null)
                {
                    // Both handlers compare sender with currentPlayer, so events still raised by a
                    // replaced player are ignored.
                    this.currentPlayer.PlaybackEvent += this.currentPlayer_PlaybackEvent;

                    this.currentPlayer.EjectCompleted += this.currentPlayer_EjectCompleted;
                }
            }
            
            // With an unsupported type nothing below runs, so SetupFinalized isn't called and the
            // rendering-mode state stays as it was.
            if (this.currentPlayer != null)
            {
                // Cached settings are pushed before Setup so the player starts with them: three
                // languages, audio output, post-processing, dynamic range, acceleration,
                // deinterlacing, split screen, then sharpness.
                this.CurrentDiscType = sourceType;

                this.currentPlayer.SetDefaultAudioLanguage(this.defaultAudioLanguage);

                this.currentPlayer.SetDefaultSubtitleLanguage(this.defaultSubtitleLanguage);

                this.currentPlayer.SetDefaultMenuLanguage(this.defaultMenuLanguage);

                this.currentPlayer.SetAudioOutputMode(this.audioOutputMode);

                this.CurrentPlayer.SetAudioPostProcessing(this.isAudioPostProcessingDisabled);

                this.currentPlayer.SetDynamicRangeControl(this.dynamicRangeControl, this.compressionLevel);

                this.currentPlayer.SetHardwareAcceleration(this.isHardwareAccelerationEnabled);

                this.currentPlayer.SetDeinterlacing(this.deinterlacingMode);

                this.currentPlayer.SetSplitScreen(this.isSplitScreenEnabled);

                this.currentPlayer.SetEnhancedResizeSharpness(this.enhancedResizeSharpness);

                // Setup runs only if no earlier error is recorded. ErrorCode is checked again
                // afterwards, and result is stored only if it still reads PlaybackNoError, so an
                // error code set while Setup ran is kept rather than overwritten.
                if (this.ErrorCode == PlaybackErrorCode.PlaybackNoError)
                {
                    var result = this.currentPlayer.Setup(renderWindowHandle, uri, sourceType, startPosition);

                    if (this.ErrorCode == PlaybackErrorCode.PlaybackNoError)
                    {
                        this.ErrorCode = result;

                        if (result == PlaybackErrorCode.PlaybackNoError)
                        {
                            this.currentPlayer.SetTarget(renderWindowHandle);

                            // Reapplies the last known display area, truncating to int: 800.6 by
                            // 450.2 becomes 800 by 450. A zero width or height skips the call.
                            var canvas = this.displayArea;

                            if (canvas.Width > 0 && canvas.Height > 0)
                            {
                                this.currentPlayer.SetDisplayArea(0, 0, (int)canvas.Width, (int)canvas.Height);
                            }
                        }
                    }
                }

                // SetupFinalized runs whenever a player exists, even after a failed Setup, so the
                // rendering-mode lists are refreshed from that player.
                this.SetupFinalized();
            }
        }

        /// <summary>
        /// Ignores completions from any player other than the current one.
        /// </summary>
        private void currentPlayer_EjectCompleted(object sender, EjectCompletedEventArgs e)
        {
            if (this.currentPlayer == sender)
            {
                this.OnEjectCompleted(e);
            }
        }

        /// <summary>
        /// When the current player will be disposed.
        /// </summary>
        protected virtual void OnDisposingCurrentPlayer()
        {
            // Stops both timers and unsubscribes both handlers. Both callers run it before the
            // player's Dispose, and overrides need to call it so that timers and handlers don't
            // outlive the player.
            if (this.seekingTimer != null)
            {
                this.seekingTimer.Stop();
                this.seekingTimer = null;
            }

            if (this.getVideoAndAudioInfoTimer != null)
            {
                this.getVideoAndAudioInfoTimer.Stop();
                this.getVideoAndAudioInfoTimer = null;
            }

            if (this.currentPlayer != null)
            {
                this.currentPlayer.PlaybackEvent -= this.currentPlayer_PlaybackEvent;

                this.currentPlayer.EjectCompleted -= this.currentPlayer_EjectCompleted;
            }
        }

        /// <summary>
        /// Invoked after playback has been built.
        /// </summary>
        protected virtual void SetupFinalized()
        {
            this.SetRenderingModeControl();
        }

        /// <summary>
        /// Stops the current player.
        /// </summary>
        protected override void DoStopCurrentPlayback(bool disposing)
        {
            // The player is captured up front, so the same instance is terminated first and
            // disposed only after base cleanup and timer shutdown. Terminate runs only when
            // disposing, and an exception that IsComException accepts doesn't stop the disposal
            // steps below.
            var player = this.currentPlayer;

            if (disposing)
            {
                try
                {
                    if (player != null)
                    {
                        player.Terminate();
                    }
                }
                catch (Exception exc)
                {
                    if (!exc.IsComException())
                    {
                        throw;
                    }
                }
            }

            base.DoStopCurrentPlayback(disposing);

            if (this.seekingTimer != null)
            {
                this.seekingTimer.Stop();
                this.seekingTimer = null;
            }

            if (this.getVideoAndAudioInfoTimer != null)
            {
                this.getVideoAndAudioInfoTimer.Stop();
                this.getVideoAndAudioInfoTimer = null;
            }

            // When disposing is false, the player object and CurrentDiscType remain in place; only
            // the timers are dropped.
            if (disposing)
            {
                this.CurrentDiscType = MediaDiscType.Unknown;

                if (player != null)
                {
                    this.OnDisposingCurrentPlayer();

                    player.Dispose();

                    player = null;

                    this.currentPlayer = null;
                }
            }
        }

        /// <summary>
        /// With no player, or a disc already ejected, OnEjectCompleted is raised at once with empty
        /// arguments and false is returned, so anyone awaiting completion is still notified.
        /// Otherwise the player's result is returned, and completion arrives through
        /// currentPlayer_EjectCompleted.
        /// </summary>
        protected override bool DoEjectDisc()
        {
            InternalPlaybackBase player = this.currentPlayer;

            if (player != null && !player.IsEjected)
            {
                return player.EjectDisc();
            }
            
            this.OnEjectCompleted(new EjectCompletedEventArgs());
            return false;
        }

        protected override void ResetPlayback(bool isTerminated)
        {
            if (isTerminated)
            {
                // Called with isTerminated true, every reported value returns to its empty or
                // start state. Speed goes back to 1, its initial field value, through its private
                // setter.
                this.CanSeek = false;
                this.Duration = TimeSpan.FromSeconds(0);
                this.Position = TimeSpan.FromSeconds(0);
                this.RemainTime = TimeSpan.FromSeconds(0);
                this.ElapsedTime = TimeSpan.FromSeconds(0);
                this.Speed = 1;
                this.IsMute = false;
                this.CanFastBackward = false;
                this.CanFastForward = false;
                this.CanPrevious = false;
                this.CanNext = false;
                this.IsSubtitleEnabled = false;
                this.Subtitles = EmptySubtitle;
                this.CurrentSubtitleIndex = -1;
                this.AudioStreams = EmptyAudio;
                this.SecondaryAudioStreams = EmptyAudio;
                this.CurrentAudioIndex = -1;
                this.CurrentSecondaryAudioIndex = -1;
                this.IsSecondaryAudioOn = false;
                this.VideoStreams = EmptyVideo;
                this.SecondaryVideoStreams = EmptyVideo;
                this.CurrentVideoIndex = -1;
                this.CurrentSecondaryVideoIndex = -1;
                this.IsSecondaryVideoOn = false;
                // The current mode is cleared, but the RenderingModes list is kept.
                this.CurrentRenderingMode = null;
            }

            base.ResetPlayback(isTerminated);
        }

        #endregion

        #region PlaybackNode override.

        #region Playback menu.

        /// <summary>
        /// Gets a value indicating whether the playback can be search in the fast forward speed.
        /// </summary>
        public bool CanFastForward
        {
            [DebuggerStepThrough]
            get { return this.canFastForward; }

            protected set
            {
                if (this.canFastForward != value)
                {
                    this.canFastForward = value;

                    this.BeginReportPropertyChanged("CanFastForward");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the playback can be search in the fast backward speed.
        /// </summary>
        public bool CanFastBackward
        {
            [DebuggerStepThrough]
            get { return this.canFastBackward; }

            protected set
            {
                if (this.canFastBackward != value)
                {
                    this.canFastBackward = value;

                    this.BeginReportPropertyChanged("CanFastBackward");
                }
            }
        }

        /// <summary>
        /// With no player, nothing happens. Unlike DoPause and DoStop, no base method is called
        /// here.
        /// </summary>
        protected override void DoPlay()
        {
            InternalPlaybackBase player = this.CurrentPlayer;

            if (player == null)
            {
                return;
            }

            player.Play();
        }

        /// <summary>
        /// Play playback directly.
        /// </summary>
        protected override void DoPlayIgnorePlaybackStatus()
        {
            InternalPlaybackBase player = this.CurrentPlayer;

            if (player == null)
            {
                return;
            }

            player.PlayIgnorePlaybackStatus();
        }

        /// <summary>
        /// Pauses playback.
        /// </summary>
        protected override void DoPause()
        {
            InternalPlaybackBase player = this.CurrentPlayer;

            if (player != null)
            {
                player.Pause();
            }

            base.DoPause();
        }

        /// <summary>
        /// Stops playback.
        /// </summary>
        protected override void DoStop()
        {
            // The player stops before base.DoStop. The timers are then dropped so nothing keeps
            // polling the stopped player; OnStarted creates new ones.
            var player = this.CurrentPlayer;

            if (player != null)
            {
                player.Stop();
            }

            base.DoStop();

            if (this.seekingTimer != null)
            {
                this.seekingTimer.Stop();
                this.seekingTimer = null;
            }

            if (this.getVideoAndAudioInfoTimer != null)
            {
                this.getVideoAndAudioInfoTimer.Stop();
                this.getVideoAndAudioInfoTimer = null;
            }
        }

        protected override void DoStopTitle()
        {
            var player = this.CurrentPlayer;

            if (player != null)
            {
                player.StopTitle();
            }

            base.DoStopTitle();
        }

        /// <summary>
        /// Suspends playback.
        /// </summary>
        protected override void DoSuspend()
        {
            // Uses the player's Stop but keeps both timers, so polling continues while suspended.
            var player = this.CurrentPlayer;

            if (player != null)
            {
                player.Stop();
            }

            base.DoSuspend();
        }

        /// <summary>
        /// Gets a value indicating whether the playback can go to the previous title.
        /// </summary>
        public bool CanPrevious
        {
            [DebuggerStepThrough]
            get { return this.canPrevious; }

            internal set
            {
                if (value != this.canPrevious)
                {
                    this.canPrevious = value;

                    this.BeginReportPropertyChanged("CanPrevious");
                }
            }
        }

        /// <summary>
        /// Invoked after button Prev of remote has been pressed.
        /// </summary>
        public void Previous()
        {
            // Queued, so the caller returns before the move happens. Derived types supply the
            // behavior in ImplementPrevious.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    this.ImplementPrevious();
                }));
        }

        /// <summary>
        /// Called only from the lambda queued by Previous.
        /// </summary>
        protected abstract void ImplementPrevious();

        /// <summary>
        /// Gets a value indicating whether the playback can go to the next title.
        /// </summary>
        public bool CanNext
        {
            [DebuggerStepThrough]
            get { return this.canNext; }

            // The internal setter lets other types in this assembly update the flag. Stop,
            // Complete and termination reset it to false.
            internal set
            {
                if (value != this.canNext)
                {
                    this.canNext = value;

                    this.BeginReportPropertyChanged("CanNext");
                }
            }
        }

        /// <summary>
        /// Invoked after button Next of remote has been pressed.
        /// </summary>
        public void Next()
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    this.ImplementNext();
                }));
        }

        /// <summary>
        /// Called only from the lambda queued by Next.
        /// </summary>
        protected abstract void ImplementNext();

        #endregion

        #endregion

        #region Video Rendering.

        public RenderingTargetType TargetType
        {
            [DebuggerStepThrough]
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the default rendering mode. This control can re-set the rendering mode by the
        /// playback.
        /// </summary>
        /// <value>The default rendering mode.</value>
        public string DefaultRenderingMode
        {
            get
            {
                return this.defaultRenderingMode;
            }

            // The field is updated even if SetRenderingMode returns early because there are no
            // modes yet, the target is D3DImage, or the mode isn't listed. SetRenderingModeControl
            // will try the value again at the next build.
            set
            {
                if (this.defaultRenderingMode != value)
                {
                    this.defaultRenderingMode = value;

                    this.SetRenderingMode(this.defaultRenderingMode);
                }
            }
        }

        /// <summary>
        /// Gets all available rendering modes.
        /// </summary>
        public IEnumerable<string> RenderingModes
        {
            get
            {
                return this.renderingModes;
            }

            // ReferenceEquals means any new sequence notifies, even with the same content.
            // SortRenderingModes returns a new lazy sequence on every call, which re-enumerates
            // the player's list each time it is read.
            private set
            {
                if (!ReferenceEquals(this.renderingModes, value))
                {
                    this.renderingModes = value;

                    this.BeginReportPropertyChanged("RenderingModes");
                }
            }
        }

        public string CurrentRenderingMode
        {
            [DebuggerStepThrough]
            get
            {
                return this.renderingMode;
            }

            private set
            {
                if (this.renderingMode != value)
                {
                    this.renderingMode = value;

                    this.BeginReportPropertyChanged("CurrentRenderingMode");
                }
            }
        }

        /// <summary>
        /// Sets the rendering mode.
        /// </summary>
        public void SetRenderingMode(string mode)
        {
            //// Rendering mode control only available which target is HwndHost.

            var modes = this.RenderingModes;

            // RenderingModes is null until SetRenderingModeControl first runs, so requests made
            // before any build are dropped. The DefaultRenderingMode setter has already stored the
            // value by then.
            if (modes == null)
            {
                return;
            }

            if (this.CanSetRenderingMode())
            {
                // The mode must be non-empty and present in the sorted list; Enumerable.Contains
                // enumerates the lazy sequence to find it.
                if (!string.IsNullOrEmpty(mode) && modes.Contains(mode))
                {
                    Action action = () =>
                                        {
                                            try
                                            {
                                                var player = this.CurrentPlayer;

                                                if (player != null)
                                                {
                                                    // CurrentRenderingMode is read back from the player
                                                    // instead of being assumed. The field
                                                    // defaultRenderingMode is written directly, which
                                                    // avoids re-entering the property setter, and this
                                                    // happens even when there is no player.
                                                    player.SetCurrentRenderingMode(mode);

                                                    this.CurrentRenderingMode = player.GetCurrentMode();
                                                }

                                                this.defaultRenderingMode = mode;
                                            }
                                            catch (Exception exc)
                                            {
                                                if (!exc.IsComException())
                                                {
                                                    throw;
                                                }
                                            }
                                        };

                    this.Playback_BeginInvoke(action);
                }
            }
        }

        /// <summary>
        /// Can control the rendering mode.
        /// </summary>
        /// <returns>True if yes (rendering target = HwndHost)</returns>
        internal bool CanSetRenderingMode()
        {
            // Only the D3DImage target blocks rendering-mode changes; WinHandle and any other type
            // allow them.
            return this.TargetType != RenderingTargetType.D3DImage; 
        }

        internal void SetRenderingModeControl()
        {
            //// Rendering mode control only available which target is HwndHost.
            var player = this.CurrentPlayer;

            if (player != null)
            {
                //// Get current rendering mode.
                var mode = player.GetCurrentMode();

                var items = player.GetRenderingModes();

                // The default is applied only when it differs from the player's mode, is
                // non-empty, the target allows changes, and the player lists it. Otherwise the
                // player's current mode is kept and published.
                if (mode != this.DefaultRenderingMode)
                {
                    if (!string.IsNullOrEmpty(this.DefaultRenderingMode))
                    {
                        if (this.CanSetRenderingMode())
                        {
                            if (items.Contains(this.DefaultRenderingMode))
                            {
                                player.SetCurrentRenderingMode(this.DefaultRenderingMode);

                                mode = this.DefaultRenderingMode;
                            }                            
                        }
                    }
                }

                this.RenderingModes = SortRenderingModes(items);

                this.CurrentRenderingMode = mode;
            }
        }
        
        /// <summary>
        /// Throws ArgumentNullException for null. The result is a deferred LINQ sequence built over
        /// modes.
        /// </summary>
        internal static IEnumerable<string> SortRenderingModes(IEnumerable<string> modes)
        {
            if (modes == null)
            {
                throw new ArgumentNullException("modes");
            }

            // Intersect keeps the entries of the fixed array, in the array's order, that also
            // appear in modes, with duplicates removed. Except then appends the remaining modes in
            // their own order, also without duplicates. For example, modes {X, third, first} gives
            // {first, third, X}.
            var items = new[]
                {
                    "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}",
                    "NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}",
                    "NMPC.RenderingMode.StretchFreeAr..{41BE1B72-984D-4082-96F8-B9E5FA0D336A}",
                    "NMPC.RenderingMode.StretchNonlinear..{DC9A548B-DBF6-4303-9E63-722951A2DEE2}"
                }.Intersect(modes);

            return items.Concat(modes.Except(items));
        }

        internal void NotifyRepaintWindow(IntPtr userData)
        {
            // Like the other window notifications, this uses Playback_Invoke, the same call
            // GetVideoResolution relies on to have a result on return. It reads the currentPlayer
            // field directly.
            Playback_Invoke(new Action(
            () =>
            {
                try
                {
                    var player = this.currentPlayer;

                    if (player != null)
                    {
                        player.NotifyRepaintWindow(userData);
                    }
                }
                catch (Exception exc)
                {
                    if (!exc.IsComException())
                    {
                        throw;
                    }
                }
            }));
        }

        internal void NotifyWindowMoved()
        {
            // Forwards a window move to NotifyWindowPositionChanged, with the same missing-player
            // and exception handling as NotifyRepaintWindow.
            Playback_Invoke(new Action(
            () =>
            {
                try
                {
                    var player = this.currentPlayer;

                    if (player != null)
                    {
                        player.NotifyWindowPositionChanged();
                    }
                }
                catch (Exception exc)
                {
                    if (!exc.IsComException())
                    {
                        throw;
                    }
                }
            }));
        }

        internal void NotifyResizeWindow()
        {
            // Forwards a resize, with the same missing-player and exception handling as
            // NotifyRepaintWindow.
            Playback_Invoke(new Action(
            () =>
            {
                try
                {
                    var player = this.currentPlayer;

                    if (player != null)
                    {
                        player.NotifyResizeWindow();
                    }
                }
                catch (Exception exc)
                {
                    if (!exc.IsComException())
                    {
                        throw;
                    }
                }
            }));
        }

        public void MoveRenderingSurfaceTo(Panel panel)
        {
            // Delegates to the RenderingPanel created in the constructor. After Dispose,
            // renderSurface is null.
            this.RenderSurface.MoveTo(panel);
        }

        internal RenderingPanel RenderSurface
        {
            [DebuggerStepThrough]
            get
            {
                return this.renderSurface;
            }
        }

        /// <summary>
        /// Write-only; each assignment goes through SetDisplayArea.
        /// </summary>
        internal Size DisplayArea
        {
            set
            {
                this.SetDisplayArea(value);
            }
        }

        private void SetDisplayArea(Size newSize)
        {
            // The field is written on the caller's thread before queuing, so a later BuildPlayback
            // uses the latest size even if the queued lambda finds no player. Sizes with a zero or
            // negative side are stored but never passed to the player.
            this.displayArea = newSize;

            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            if (newSize.Width > 0 && newSize.Height > 0)
                            {
                                player.SetDisplayArea(0, 0, (int)newSize.Width, (int)newSize.Height);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        internal void DisplayChanged()
        {
            // Forwards to the player's DisplayChanged; no state is cached, so a player built later
            // doesn't receive it.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            player.DisplayChanged();
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        #endregion

        #region Stream management.

        public TimeSpan Duration
        {
            [DebuggerStepThrough]
            get
            {
                return this.duration;
            }

            // Set only by derived types, ResetPlayback and the Stop or Complete events.
            // seekingTimer_Tick reads it to compute RemainTime.
            protected set
            {
                if (this.duration != value)
                {
                    this.duration = value;

                    this.BeginReportPropertyChanged("Duration");
                }
            }
        }

        /// <summary>
        /// Gets or sets the current playback position.
        /// If the playback doesn't support seeking, TimeSpan.Zero is returned.
        /// </summary>
        public TimeSpan Position
        {
            [DebuggerStepThrough]
            get
            {
                return this.position;
            }

            // The public setter only changes the reported value and never moves the player; Seek
            // does that. The next non-seek tick of seekingTimer overwrites it with the player's
            // position.
            set
            {
                if (this.position != value)
                {
                    this.position = value;

                    this.BeginReportPropertyChanged("Position");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the playback can be jumped to some specific location.
        /// </summary>
        public bool CanSeek
        {
            [DebuggerStepThrough]
            get
            {
                return this.canSeek;
            }

            protected set
            {
                if (this.canSeek != value)
                {
                    this.canSeek = value;

                    this.BeginReportPropertyChanged("CanSeek");
                }
            }
        }

        /// <summary>
        /// Gets the remaining time to the end of playback for the current playback title.
        /// If the items doesn't support seeking, TimeSpan.Zero is returned.
        /// </summary>
        public TimeSpan RemainTime
        {
            [DebuggerStepThrough]
            get
            {
                return this.remainTime;
            }

            protected set
            {
                if (this.remainTime != value)
                {
                    this.remainTime = value;

                    this.BeginReportPropertyChanged("RemainTime");
                }
            }
        }

        /// <summary>
        /// Gets the amount of time that passed by playback for the current playback title.
        /// </summary>
        public TimeSpan ElapsedTime
        {
            [DebuggerStepThrough]
            get
            {
                return this.elapsedTime;
            }

            protected set
            {
                if (this.elapsedTime != value)
                {
                    this.elapsedTime = value;

                    this.BeginReportPropertyChanged("ElapsedTime");
                }
            }
        }

        /// <summary>
        /// -1 means no pending seek. Seek stores milliseconds here, and seekingTimer_Tick takes the
        /// value out with Interlocked.Exchange.
        /// </summary>
        private long toSeekPosition = -1;

        /// <summary>
        /// Sets the current position.
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        public void Seek(TimeSpan newPosition)
        {
            // Only the last Seek before a tick is applied. Seek(00:01:30.5) stores 90500. A
            // negative TimeSpan stores a negative number, which the tick treats as no request.
            this.toSeekPosition = (long)newPosition.TotalMilliseconds;
        }

        /// <summary>
        /// Runs every 3 s on the timer's dispatcher. The setters notify only when the player's info
        /// actually changed.
        /// </summary>
        private void GetVideoAndAudioInfoTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                var player = this.currentPlayer;

                if (player != null)
                {
                    this.CurrentVideoStreamInfo = player.GetCurrentVideoStreamInfo();
                    this.CurrentAudioCodecInfo = player.GetCurrentAudioCodecInfo();
                }
            }
            catch (Exception exc)
            {
                if (!exc.IsComException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs every 0.1 s. Exceptions that IsComException accepts are dropped, so one failed read
        /// doesn't escape the tick.
        /// </summary>
        private void seekingTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                var player = this.CurrentPlayer;
                if (player != null)
                {
                    // Exchange reads the value and resets it to -1 atomically, so each request is
                    // applied once. On a seek tick the position properties aren't refreshed; the
                    // next tick reads the new position from the player.
                    var pos = Interlocked.Exchange(ref this.toSeekPosition, -1);

                    if (pos >= 0)
                    {
                        player.Position = TimeSpan.FromMilliseconds(pos);
                    }
                    else
                    {
                        this.Position = player.Position;

                        this.ElapsedTime = this.Position;

                        // With Duration 2:00 and ElapsedTime 1:30, RemainTime is 0:30. With
                        // Duration still zero and ElapsedTime 5 s, RemainTime is 0 rather than
                        // negative.
                        if (this.Duration >= this.ElapsedTime)
                        {
                            this.RemainTime = (this.Duration - this.ElapsedTime);
                        }
                        else
                        {
                            this.RemainTime = TimeSpan.FromMilliseconds(0);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                if (!exc.IsComException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs for a SpeedChanged event and copies the player's speed, so Speed changes through
        /// this path and ResetPlayback or the Stop or Complete events, never through SetSpeed
        /// directly.
        /// </summary>
        private void OnSpeedChanged()
        {
            var player = this.CurrentPlayer;

            if (player != null)
            {
                this.Speed = player.Speed;
            }
        }

        private double speed = 1;
        /// <summary>
        /// Gets or sets the current playback speed.
        /// If the item does not support the speed control, it returns 1.
        /// </summary>
        /// <value>1 is an normal speed, bigger than 1 is fast, and smaller than 1 is slow.</value>
        public double Speed
        {
            [DebuggerStepThrough]
            get
            {
                return this.speed;
            }

            private set
            {
                if (this.speed != value)
                {
                    this.speed = value;

                    this.BeginReportPropertyChanged("Speed");
                }
            }
        }

        /// <summary>
        /// Returns true however the player responds, since the request is only queued. The reported
        /// Speed changes later, when the player raises SpeedChanged.
        /// </summary>
        public bool SetSpeed(double newSpeed, bool isCallPlay)
        {
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.CurrentPlayer;

                        if (player != null)
                        {
                            player.SetSpeed(newSpeed, isCallPlay);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));

            return true;
        }

        [DebuggerNonUserCode]
        private void currentPlayer_PlaybackEvent(object sender, PlaybackEventArgs e)
        {
            // Events from any player other than the current one are dropped. When
            // CheckPlaybackAccess is true, the event is handled inline; otherwise the event code
            // is passed as the argument to Playback_BeginInvoke.
            if (sender == this.currentPlayer)
            {
                if (this.CheckPlaybackAccess())
                {
                    this.OnPlaybackEvent(e.eventCode);
                }
                else
                {
                    Action<PlaybackEventCode> invoke =
                        event_code =>
                        {
                            this.OnPlaybackEvent(event_code);
                        };

                    this.Playback_BeginInvoke(invoke, e.eventCode);
                }
            }
        }

        /// <summary>
        /// Exceptions that IsComException accepts are swallowed silently. Others are reported
        /// through Trace.Fail with their text and then rethrown.
        /// </summary>
        private void OnPlaybackEvent(PlaybackEventCode code)
        {
            try
            {
                this.OnEvent(code);
            }
            catch (Exception exc)
            {
                if (!exc.IsComException())
                {
                    Trace.Fail(exc.ToString());

                    throw;
                }
            }
        }

        /// <summary>
        /// Virtual; overrides need to call the base method to keep stream reloading and the stop
        /// reset. Without a player, or for an unlisted event code, nothing happens.
        /// </summary>
        protected virtual void OnEvent(PlaybackEventCode code)
        {
            var player = this.CurrentPlayer;

            if (player == null)
            {
                return;
            }

            switch (code)
            {
                case PlaybackEventCode.TitleChanged:
                    {
                        // TitleChanged reloads video, audio, secondary video, secondary audio and
                        // then subtitles. The audio reload may run the license check when the
                        // selected format changes.
                        this.LoadVideoStream();

                        this.LoadAudioStreams();

                        this.LoadSecondaryVideoStreams();

                        this.LoadSecondaryAudioStreams();

                        this.LoadSubtitles();

                        break;
                    }

                case PlaybackEventCode.SpeedChanged:
                    {
                        this.OnSpeedChanged();

                        break;
                    }

                case PlaybackEventCode.NumberOfAudioStreamsChanged:
                    {
                        this.LoadAudioStreams();

                        break;
                    }

                case PlaybackEventCode.Stop:
                case PlaybackEventCode.Complete:
                    {
                        // Stop and Complete drop both timers and reset the same timing and
                        // navigation values as ResetPlayback, but leave the stream lists,
                        // subtitles and rendering mode in place. OnStarted creates new timers.
                        if (this.seekingTimer != null)
                        {
                            this.seekingTimer.Stop();
                            this.seekingTimer = null;
                        }

                        if (this.getVideoAndAudioInfoTimer != null)
                        {
                            this.getVideoAndAudioInfoTimer.Stop();
                            this.getVideoAndAudioInfoTimer = null;
                        }

                        this.CanSeek = false;

                        this.Duration = TimeSpan.FromSeconds(0);
                        this.Position = TimeSpan.FromSeconds(0);
                        this.RemainTime = TimeSpan.FromSeconds(0);
                        this.ElapsedTime = TimeSpan.FromSeconds(0);
                        this.Speed = 1;
                        this.IsMute = false;
                        this.CanFastBackward = false;
                        this.CanFastForward = false;
                        this.CanPrevious = false;
                        this.CanNext = false;

                        break;
                    }
            }
        }

        #endregion

        /// <summary>
        /// The initial language ids, passed by BuildPlayback to each new player. The properties
        /// below push changes to the current player.
        /// </summary>
        private int defaultAudioLanguage = 1033;

        private int defaultSubtitleLanguage = 1033;

        private int defaultMenuLanguage = 1033;

        /// <summary>
        /// BuildPlayback passes this value together with compressionLevel to each new player.
        /// SetDynamicRangeControl replaces both values.
        /// </summary>
        private string dynamicRangeControl = string.Empty;

        /// <summary>
        /// Gets or sets the default audio language ID.
        /// </summary>
        public int DefaultAudioLanguage
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultAudioLanguage;
            }

            // Equal values are skipped. A change is stored first and then queued to the current
            // player.
            set
            {
                if (this.defaultAudioLanguage != value)
                {
                    this.defaultAudioLanguage = value;

                    this.SetDefaultAudioLanguage(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the default subtitle language ID.
        /// </summary>
        public int DefaultSubtitleLanguage
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultSubtitleLanguage;
            }

            set
            {
                if (this.defaultSubtitleLanguage != value)
                {
                    this.defaultSubtitleLanguage = value;

                    this.SetDefaultSubtitleLanguage(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the default menu language ID.
        /// </summary>
        public int DefaultMenuLanguage
        {
            [DebuggerStepThrough]
            get
            {
                return this.defaultMenuLanguage;
            }

            set
            {
                if (this.defaultMenuLanguage != value)
                {
                    this.defaultMenuLanguage = value;

                    this.SetDefaultMenuLanguage(value);
                }
            }
        }

        public AudioOutputMode DefaultAudioOutputMode
        {
            [DebuggerStepThrough]
            get
            {
                return this.audioOutputMode;
            }

            // The setter stores the value and then calls SetAudioOutputMode, which writes the same
            // field again before queuing the player call.
            set
            {
                if (this.audioOutputMode != value)
                {
                    this.audioOutputMode = value;

                    this.SetAudioOutputMode(value);
                }
            }
        }

        public void SetDynamicRangeControl(string mode, int level)
        {
            // Both values are stored before queuing. Unlike the language properties, there is no
            // equality check, so a repeated call re-sends the values.
            this.compressionLevel = level;

            this.dynamicRangeControl = mode;

            this.Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;

                        if (player != null)
                        {
                            player.SetDynamicRangeControl(mode, level);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        private void SetDefaultAudioLanguage(int languageId)
        {
            // Queues the language id for the current player. The public property has already
            // stored it, so the next build also receives it.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;

                        if (player != null)
                        {
                            player.SetDefaultAudioLanguage(languageId);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        private void SetDefaultSubtitleLanguage(int languageId)
        {
            // Queues the subtitle language id for the current player; the stored field is replayed
            // by BuildPlayback.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;

                        if (player != null)
                        {
                            player.SetDefaultSubtitleLanguage(languageId);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        private void SetDefaultMenuLanguage(int languageId)
        {
            // Queues the menu language id for the current player; the stored field is replayed by
            // BuildPlayback.
            Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;

                        if (player != null)
                        {
                            player.SetDefaultMenuLanguage(languageId);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        public void SetAudioOutputMode(AudioOutputMode mode)
        {
            // The mode is stored for BuildPlayback before being queued for the current player.
            this.audioOutputMode = mode;

            this.Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;
                        if (player != null)
                        {
                            player.SetAudioOutputMode(mode);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        public void SetAudioPostProcessing(bool isDisabled)
        {
            // The flag is stored and passed to the player as given, and BuildPlayback passes the
            // same stored value to new players.
            this.isAudioPostProcessingDisabled = isDisabled;

            this.Playback_BeginInvoke(new Action(
                () =>
                    {
                        try
                        {
                            var player = this.currentPlayer;
                            if (player != null)
                            {
                                player.SetAudioPostProcessing(isDisabled);
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));
        }

        public void SetHardwareAcceleration(bool isEnabled)
        {
            // The flag is stored and queued. BuildPlayback replays it through
            // SetHardwareAcceleration on a new player.
            this.isHardwareAccelerationEnabled = isEnabled;

            this.Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;
                        if (player != null)
                        {
                            player.SetHardwareAcceleration(isEnabled);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        /// <summary>
        /// Sets the deinterlace mode for current playback instance. 
        /// </summary>
        public void SetDeinterlacing(string mode)
        {
            // The mode string is stored and queued unchanged. BuildPlayback replays it through
            // SetDeinterlacing.
            this.deinterlacingMode = mode;

            this.Playback_BeginInvoke(new Action(
                () =>
                    {
                        try
                        {
                            var player = this.currentPlayer;
                            if (player != null)
                            {
                                player.SetDeinterlacing(mode);
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));
        }

        public void SetSplitScreen(bool isEnabled)
        {
            // The flag is stored and queued. BuildPlayback replays it through SetSplitScreen.
            this.isSplitScreenEnabled = isEnabled;

            this.Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;
                        if (player != null)
                        {
                            player.SetSplitScreen(isEnabled);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        public void SetEnhancedResizeSharpness(double value)
        {
            // The value is stored and queued unchanged. BuildPlayback replays it through
            // SetEnhancedResizeSharpness.
            this.enhancedResizeSharpness = value;

            this.Playback_BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        var player = this.currentPlayer;
                        if (player != null)
                        {
                            player.SetEnhancedResizeSharpness(value);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (!exc.IsComException())
                        {
                            throw;
                        }
                    }
                }));
        }

        public void SetOSDAlphaBitmap(IntPtr hdcOsd, RectangleF destinationRectangle, Rectangle sourceRectangle, float alpha)
        {
            // Set and Update go through Playback_Invoke, while Clear is queued with
            // Playback_BeginInvoke. The device-context handle and rectangles are passed through
            // unchanged, and nothing is cached for a later player.
            this.Playback_Invoke(new Action(
                () =>
                    {
                        try
                        {
                            var player = this.currentPlayer;
                            if (player != null)
                            {
                                player.SetOSDAlphaBitmap(hdcOsd, destinationRectangle, sourceRectangle, alpha);
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));
        }

        public void UpdateOSDAlphaBitmap(IntPtr hdcOsd, RectangleF destinationRectangle, Rectangle sourceRectangle, float alpha)
        {
            // Same path as SetOSDAlphaBitmap, calling the player's UpdateOSDAlphaBitmap instead.
            this.Playback_Invoke(new Action(
                () =>
                    {
                        try
                        {
                            var player = this.currentPlayer;
                            if (player != null)
                            {
                                player.UpdateOSDAlphaBitmap(hdcOsd, destinationRectangle, sourceRectangle, alpha);
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));
        }

        public void ClearOSDAlphaBitmap()
        {
            // Queued, so the caller returns before the overlay is cleared. Without a player the
            // request does nothing.
            this.Playback_BeginInvoke(new Action(
                () =>
                    {
                        try
                        {
                            var player = this.currentPlayer;
                            if (player != null)
                            {
                                player.ClearOSDAlphaBitmap();
                            }
                        }
                        catch (Exception exc)
                        {
                            if (!exc.IsComException())
                            {
                                throw;
                            }
                        }
                    }));
        }

        #region Dispose.

        protected override void Dispose(bool disposing)
        {
            // DoStopCurrentPlayback(true) runs whether disposing is true or false. It terminates
            // and disposes the player before the render surface is disposed and set to null, and
            // base.Dispose runs last.
            this.Playback_Invoke(new Action(
                () =>
                {
                    this.DoStopCurrentPlayback(true);
                }));

            if (this.renderSurface != null)
            {
                this.renderSurface.Dispose();

                this.renderSurface = null;
            }

            base.Dispose(disposing);
        }

        #endregion
    }

    #endregion
}
