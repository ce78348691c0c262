/*
 * Gathers display and encoding details about a DVD source. The constructor wraps the whole disc
 * and its menus, extras and main movies in selection settings. It then picks a representative
 * title to take the video and audio stream from, folds the main movies' audio formats into the
 * codec value, and reads the folder path, date and size from disk. Failures while reading file
 * properties or property values are traced and swallowed, so the object is still built. Most video
 * properties answer from the chosen video stream and return zero or default values when none was
 * found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Resolution = Ellemex.Recode.CommonContracts.Resolution;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.MediaInfo
{
    public class MediaInfoDvd : MediaInfo, IVideoMediaInfo, IMediaInfo
    {
        #region Properties
        public SelectedSettings EntireDVD { get; private set; }
        public SelectedSettings Menus { get; private set; }
        public SelectedSettings Extras { get; private set; }
        public SelectedSettings MainMovie { get; private set; }
        #endregion

        #region Constructor
        public MediaInfoDvd(IDvdMediaSource mediaSource)
            : base(mediaSource)
        {
            Menus = new SelectedSettings(mediaSource?.Menus);
            Extras = new SelectedSettings(mediaSource?.Extras);
            EntireDVD = new SelectedSettings(mediaSource);
            MainMovie = new SelectedSettings(mediaSource?.MainMovies);

            if (mediaSource.Thumbnail != null)
            {
                Thumbnail = mediaSource.Thumbnail.BitmapToBitmapImage();
                Trace.TraceInformation("Got media thumbnail");
            }
            else
                Trace.TraceInformation("No media thumbnail");

            // The container is chosen by the category order in GetStreamContainerOfLongestTitle,
            // and every video and audio property below depends on that choice.
            IStreamContainer streamContainer = GetStreamContainerOfLongestTitle();
            if (streamContainer != null)
            {
                // A missing video or audio stream leaves the property null; a stream of
                // another type becomes null through the cast.
                VideoStream = streamContainer.VideoStreams.FirstOrDefault() as PttDvdVideoStream;
                AudioStream = streamContainer.AudioStreams.FirstOrDefault() as PttDvdAudioStream;
                if (AudioStream != null)
                {
                    // Bit rate, channel count and sample rate are copied once at construction;
                    // they stay unset when no audio stream was found.
                    AudioBitRate = AudioStream.BitRate;
                    AudioChannels = AudioStream.Channels;
                    AudioSampleRate = AudioStream.SampleRate;

                    if (mediaSource.MainMovies != null)
                    {
                        // Every audio stream under the main movies is folded in, not only the
                        // chosen one: each call receives the running AudioCodec value and its
                        // result replaces it.
                        foreach (var stream in mediaSource.MainMovies.Descendants().Where(a => a is IAudioStream).Select(a => (IAudioStream)a))
                        {
                            AudioCodec = stream.Format.AddAudioCodec(AudioCodec);
                        }
                    }
                }
            }
            
            try
            {
                // Unescapes the local path, takes the path's parent folder as FolderPath, and
                // reads the date and size from the path itself treated as a directory.
                String path = Uri.UnescapeDataString(mediaSource.Uri.LocalPath);
                FolderPath = System.IO.Path.GetDirectoryName(path);
                System.IO.DirectoryInfo folderInfo = new System.IO.DirectoryInfo(path);
                LastModified = folderInfo.LastWriteTime;
                FileSize = folderInfo.Size();
            }
            catch (Exception e)
            {
                Trace.TraceError("Caught exception retrieving some DVD file properties [msg: " + e.Message + "] [trace:" + e.StackTrace);
            }

            try
            {
                // Runs after the streams and file data are set; any exception is traced rather
                // than thrown.
                GetPropertyValues();
            }
            catch (Exception e)
            {
                Trace.TraceError("Caught exception setting (property) media DVD metadata [msg: " + e.Message + "] [trace:" + e.StackTrace);
            }
            
            Trace.TraceInformation("Created media info for: " + ToString());
        }
        #endregion
        
        #region Property Overrides
        public override string Title
        {
            get
            {
                // Empty when no video stream was found; the setter stores nothing and only raises
                // the change notice.
                return VideoStream != null ? MediaSource.Name : string.Empty;
            }
            set
            {
                OnPropertyChanged("Title");
            }
        }

        public double AspectRatio
        {
            get
            {
                return VideoStream != null ? VideoStream.AspectRatio : 0;
            }
        }

        public Ellemex.Recode.CommonContracts.Resolution Resolution
        {
            get
            {
                return VideoStream != null ? VideoStream.VideoResolution : new Resolution(0, 0);
            }
        }

        public TimeSpan Duration
        {
            get
            {
                // Duration is multiplied by 10000 to get ticks of 100 ns, so it is treated as
                // milliseconds; for example, 90000 becomes 90 seconds.
                return new TimeSpan((MediaSource as IDvdMediaSource).Duration * 10000);
            }
        }

        public double FrameRate
        {
            get
            {
                return VideoStream != null ? VideoStream.FrameRate : 0;
            }
        }

        public string VideoCodec
        {
            get
            {
                // Always reports MPEG-2, whatever the streams hold.
                return VideoEncoding.Mpeg2.GetLocalizedDescription();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Determine video source from the main movie title, one of its angles,
        /// or the first menu with an associated video stream.
        /// </summary>
        private IStreamContainer GetStreamContainerOfLongestTitle()
        {
            IDvdMediaSource ds = MediaSource as IDvdMediaSource;
            // Categories are tried in this order, and the first one with any stream container
            // among its immediate children wins; later categories are never looked at.
            List<IDvdCategory> categories = new List<IDvdCategory>() { ds.MainMovies, ds.Menus, ds.Extras };
            foreach (IDvdCategory category in categories)
            {
                if (category == null)
                    continue;
                IStreamContainer longestMenu = null;
                foreach (IItem child in category.ImmediateChildren())
                {
                    IStreamContainer streamContainer = child as IStreamContainer;
                    if (streamContainer != null)
                    {
                        // Strict greater-than keeps the earliest container on ties: durations 10,
                        // 30, 30 pick the second child.
                        if (longestMenu == null || streamContainer.Duration > longestMenu.Duration)
                        {
                            longestMenu = streamContainer;
                        }
                    }
                }
                if (longestMenu != null)
                {
                    // For a multi-angle title, its first child stands in for it when that child is
                    // a stream container.
                    if (longestMenu is IMultiAngleTitle &&
                        longestMenu.FirstChild != null &&
                        longestMenu.FirstChild is IStreamContainer)
                    {
                        return longestMenu.FirstChild as IStreamContainer;
                    }
                    else
                    {
                        return longestMenu;
                    }

                }
            }
            return null;
        }
        #endregion


        #region Private Properties
        private PttDvdVideoStream VideoStream { get; set; }
        private PttDvdAudioStream AudioStream { get; set; }
        #endregion

        #region Public Properties
        public bool AreAllMenusDeselected
        {
            get
            {
                IDvdMediaSource mediaSource = MediaSource as IDvdMediaSource;
                if (mediaSource != null && mediaSource.Menus != null)
                {
                    // Scans every descendant menu of the source, not only the Menus category. The
                    // result is true only if at least one menu exists and none is enabled, so a
                    // disc without menus gives false.
                    IEnumerable<bool> menusStatus = mediaSource.Descendants().Where(v => v is IDvdMenu).Select(v => v.Enabled);
                    return menusStatus.Contains(false) && !menusStatus.Contains(true);
                }
                return false;
            }
        }

        public BitmapImage Thumbnail { get; set; }

        public VideoScanType ScanType
        {
            get
            {
                // Progressive is the fallback when no video stream was found.
                return VideoStream != null ? VideoStream.ScanType : VideoScanType.Progressive;
            }
        }
        
        public BitrateMode VideoBitRateMode { get; protected set; }

        public int VideoBitRate
        {
            get
            {
                return VideoStream != null ? VideoStream.BitRate : 0;
            }
        }

        public int VideoMaxBitRate { get; protected set; }
        #endregion
    }
}
