/*
 * Each DVD job keeps two views of one disc and switches between them: a shrinking source that
 * writes back to a DVD and a ripping source that writes to a file. SetMediaSource builds both from
 * the same video DVD, with one MediaInfoDvd per source, and then selects shrinking. DvdShrinking
 * is the switch: it picks MediaSource and MediaInfo, and because the Encoder getter reads
 * DvdShrinking, it also picks which encoder field is used. Dispose releases both sources, not only
 * the current one. The dump helpers turn the main movie items of both sources into text for
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using Ellemex.Recode.Encoding;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Helper;
using Ellemex.Recode.MediaInfo;
using Ellemex.Recode.CommonContracts;
using System.IO;


namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The two sources, their two MediaInfoDvd objects and the two encoders are kept in matching
    /// pairs, and DvdShrinking decides which member of each pair is current.
    /// </summary>
    public abstract class DualMediaContentJobVM : BurningJobVM
    {
        /// <summary>
        /// Original, unshrinked media source
        /// </summary>
        MediaInfoDvd _rippingMediaInfo;

        /// <summary>
        /// Shrinked media source
        /// </summary>
        MediaInfoDvd _shrinkingMediaInfo;

        /// <summary>
        /// Encoder used while the ripping source is selected.
        /// </summary>
        EncoderContainer _rippingEncoder;


        /// <summary>
        /// Encoder used while the shrinking source is selected; it is kept apart from the ripping
        /// encoder so that switching modes back and forth keeps each mode's encoder.
        /// </summary>
        EncoderContainer _shrinkingEncoder;

        /// <summary>
        /// The encoder
        /// <para>
        /// NOTE: Since ReencodingAudioVideo is different in ripping and shrinking project
        /// we keep the instance of encoder in here, and override it based on whether
        /// user wants to shrink her dvd, or rip it.
        /// </para>
        /// </summary>
        public override EncoderContainer Encoder
        {
            get
            {
                // The mode is read from DvdShrinking, so when DvdShrinking changes, this returns
                // the other field without any assignment.
                return (DvdShrinking) ? _shrinkingEncoder : _rippingEncoder;
            }
            set
            {
                // A value set here is stored only for the mode that is current at that moment; the
                // other mode's encoder is left as it was.
                if (DvdShrinking)
                    _shrinkingEncoder = value;
                else
                    _rippingEncoder = value;

                this.ReportPropertyChanged("Encoder");
            }
        }

        /// <summary>
        /// Assigned from the argument of SetMediaSource.
        /// </summary>
        public PttDvdMediaSource ShrinkingMediaSource { get; set; }
            
        /// <summary>
        /// Built in SetMediaSource from the shrinking source's VideoDvd.
        /// </summary>
        public PttDvdMediaSource RippingMediaSource { get; set; }
            
        /// <summary>
        /// When true, the ShrinkingMediaSource is set as dvd source, else RippingMediaSource
        /// </summary>
        public bool DvdShrinking
        {
            get
            {
                // Derived from whichever source MediaSource holds, so assigning MediaSource
                // directly also changes the mode that this and Encoder report.
                return MediaSource == ShrinkingMediaSource ? true : false;
            }
            set
            {
                // Example: setting true while MediaSource already holds ShrinkingMediaSource finds
                // no difference, and nothing is updated.
                var mediaSource = value ? ShrinkingMediaSource : RippingMediaSource;

                if (mediaSource != MediaSource)
                {
                    MediaSource = mediaSource;
                    // MediaInfo is switched together with MediaSource, so the info always
                    // describes the selected source.
                    MediaInfo = value ? _shrinkingMediaInfo : _rippingMediaInfo;

                    //Get Full Update [MediaSource -> Settings -> Rippingjob/ShrinkingJob]
                    mediaSource.Update(true);
                }
            }
        }


        #region Constructors
        public DualMediaContentJobVM(Ellemex.Recode.JobManager.RecodeJob job)
            : base(job)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gives true while Job.UniqueMediaID is null or empty, which is the state before the media
        /// has been imported.
        /// </summary>
        public bool ImportedForTheFirstTime()
        {
            //The unique id will be empty when the import has not be called yet!
            return string.IsNullOrEmpty(Job.UniqueMediaID);
        }

        /// <summary>
        /// Set the MediaSource to rip and shrink
        /// </summary>
        /// <param name="mediaSource"></param>
        public void SetMediaSource(PttDvdMediaSource mediaSource)
        {
            // ShrinkingMediaSource is assigned before the ripping source is created, so it stays
            // set even when the creation below fails.
            ShrinkingMediaSource = mediaSource;
            // The ripping source is a second source over the same VideoDvd, opened with the
            // DvdToFile type.
            RippingMediaSource = PttDvdMediaSourceFactory.CreateFromVideoDvd(mediaSource.VideoDvd, PttDvdMediaSourceType.DvdToFile);

            // On a null ripping source, the method stops with an IOException before any
            // MediaInfoDvd is built or any mode is selected.
            if (RippingMediaSource == null)
            {
                throw new IOException();
            }

            // The ripping source reuses the shrinking source's thumbnail instead of producing its
            // own.
            RippingMediaSource.Thumbnail = ShrinkingMediaSource.Thumbnail;

            // One info object per source, so the DvdShrinking setter can swap MediaInfo without
            // building a new one.
            _rippingMediaInfo = new MediaInfoDvd(RippingMediaSource);
            _shrinkingMediaInfo = new MediaInfoDvd(ShrinkingMediaSource);

            //Preserve thumbnail in all jobs
            _rippingMediaInfo.Thumbnail = _shrinkingMediaInfo.Thumbnail;

            // Selecting shrinking sets MediaSource and MediaInfo, and it runs a full Update on the
            // shrinking source if that source was not already current.
            DvdShrinking = true;

            #region Shrinking AND Ripping
            //Update Ripping Source size
            RippingMediaSource.Update(true);
            // The ripping source is updated and its size estimated here as well, because the
            // DvdShrinking setter only updates the source it selects.
            RippingMediaSource.UpdateEstimatedSize();
            #endregion
        }

        /// <summary>
        /// Both lists are flattened from MainMovies.Descendants(), and the text is produced only
        /// when the two lists have the same length, so that items can be paired by position.
        /// </summary>
        private void DumpItemsInfo()
        {
            // Copying each sequence into a List gives its Count and walks it a single time.
            List<IItem> items1 = new List<IItem>(ShrinkingMediaSource.MainMovies.Descendants());
            List<IItem> items2 = new List<IItem>(RippingMediaSource.MainMovies.Descendants());

            if (items1.Count == items2.Count)
            {
                // With equal counts both enumerators run out together; for example, three items
                // each give three pairs of entries.
                var en1 = items1.GetEnumerator();
                var en2 = items2.GetEnumerator();

                string s1 = "";
                string s2 = "";
                while (en2.MoveNext() && en1.MoveNext())
                {
                    s1 += DumpItemInfo(en1.Current as IItem);
                    s2 += DumpItemInfo(en2.Current as IItem);
                }

                // Message boxes and the clipboard are run through the Dispatcher; Invoke waits
                // until the block has finished.
                Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        // Each text is shown and then copied; the second SetText replaces the
                        // first, so the clipboard ends up holding the ripping side's text.
                        RecodeMessageBox.Show(s1, "From");
                        Clipboard.SetText(s1);

                        RecodeMessageBox.Show(s2, "To");
                        Clipboard.SetText(s2);

                    })
                    );
            }
        }

        /// <summary>
        /// Every interface the item implements adds its own block, in a fixed order, and a block is
        /// added for each match, so an audio stream that is also an IMediaItem gets both an
        /// IAudioStream and an IMediaItem block.
        /// </summary>
        private string DumpItemInfo(IItem item)
        {
            string strItemInfo = "";
            // A null item skips the IItem block and matches none of the type tests, so only the
            // separator is returned.
            if (item != null)
            {
                IItem iItem = (item as IItem);
                strItemInfo += String.Format("IItem members:\n  Name: {0}\n" +
                        "  CanBeDisabled: {1}\n" +
                        "  CanSetName: {2}\n" +
                        "  Enabled: {3}\n" +
                        "  Parent: {4}\n" +
                        "  Next: {5}\n" +
                        "  Previous: {6}\n" +
                        "  FirstChild: {7}\n" +
                        "  Size: {8}\n" +
                        "  UniqueId: {9}\n",
                        iItem.Name, iItem.CanBeDisabled, iItem.CanSetName, 
                        iItem.Enabled, iItem.Parent, iItem.Next, iItem.Previous,
                        iItem.FirstChild, iItem.Size, iItem.UniqueId
                        );
            }

            if (item is ICompressableItem)
            {
                ICompressableItem icItem = (item as ICompressableItem);
                strItemInfo += String.Format("ICompressableItem members:\n" +
                        "  Quality: {0}\n" +
                        "  CanSetQuality: {1}\n" +
                        "  MinQuality: {2}\n" +
                        "  MaxQuality: {3}\n" +
                        "  CompressedSize: {4}\n",
                        icItem.Quality, icItem.CanSetQuality, icItem.MinQuality, 
                        icItem.MaxQuality, icItem.CompressedSize
                        );
            }

            if (item is IDvdItem)
            {
                IDvdItem dvdItemInterface = (item as IDvdItem);
                strItemInfo += String.Format("IDvdItem members:\n" +
                        "  DisableStrategyType: {0}\n" +
                        "  DisableStrategy: {1}\n",
                        dvdItemInterface.DisableStrategyType, dvdItemInterface.DisableStrategy
                        );
            }

            if (item is IAudioStream)
            {
                IAudioStream audioStreamInterface = (item as IAudioStream);
                // The codec line is filled from Format.ToString().
                strItemInfo += String.Format("IAudioStream members:\n  BitRate: {0}\n" +
                        "  Channels: {1}\n" +
                        "  SampleRate: {2}\n" +
                        "  Codec: {3}\n" +
                        "  Extension: {4}\n" +
                        "  Language: {5}\n",
                        audioStreamInterface.BitRate, audioStreamInterface.Channels, audioStreamInterface.SampleRate, 
                        audioStreamInterface.Format.ToString(), audioStreamInterface.Extension, audioStreamInterface.Language
                        );
            }

            if (item is IDvdAngle)
            {
                // Only a heading is written, with no member values under it.
                strItemInfo += "IDvdAngle members:\n";
            }

            if (item is IDvdCategory)
            {
                IDvdCategory dvdcatInterface = (item as IDvdCategory);
                strItemInfo += String.Format("IDvdCategory members:\n  Type: {0}\n", dvdcatInterface.Type);
            }

            if (item is ISubtitleStream)
            {
                ISubtitleStream subStreamInterface = (item as ISubtitleStream);
                strItemInfo += String.Format("ISubtitleStream members:\n  Language: {0}\n" +
                        "  Extension: {1}\n",
                        subStreamInterface.Language, subStreamInterface.Extension
                        );
            }

            if (item is IMediaItem)
            {
                IMediaItem mediaItemInterface = (item as IMediaItem);
                strItemInfo += String.Format("IMediaItem members:\n  Duration: {0}\n",
                        mediaItemInterface.Duration
                        );
            }

            if (item is IVideoStream)
            {
                IVideoStream videoStreamInterface = (item as IVideoStream);
                strItemInfo += String.Format("IVideoStream members:\n  BitRate: {0}\n" +
                        "  FrameRate: {1}\n" +
                        "  VideoResolution: {2}\n" +
                        "  Codec: {3}\n" +
                        "  ScanType: {4}\n",
                        videoStreamInterface.BitRate, videoStreamInterface.FrameRate, 
                        videoStreamInterface.VideoResolution, videoStreamInterface.Codec, videoStreamInterface.ScanType
                        );
            }

            // A separator ends each entry, so the entries joined by DumpItemsInfo can be told
            // apart.
            strItemInfo += "\n============\n\n";
            return strItemInfo;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// The IsDisposed guard means a second call does nothing more.
        /// </summary>
        protected override void Dispose(bool releaseManagedResources)
        {
            if (IsDisposed)
                return;

            // Both sources are disposed, not only the selected one, because each pair member holds
            // its own source.
            if (releaseManagedResources)
            {
                //Dispose the managed resources
                if (ShrinkingMediaSource != null)
                    ShrinkingMediaSource.Dispose();

                if (RippingMediaSource != null)
                    RippingMediaSource.Dispose();

                // MediaSource pointed at one of the sources just disposed, so it is cleared before
                // the base disposal runs.
                MediaSource = null;
            }

            base.Dispose(releaseManagedResources);
        }
        #endregion
    }
}
