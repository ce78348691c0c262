/*
 * Models a DVD source as a tree of items built from the transcoder engine's configurators, with
 * this object as the root. The constructor walks the engine's child configurators recursively in
 * AddChildren, creating a typed wrapper for each metadata type, recording the menu, main-movie and
 * extras categories, and numbering the audio streams. The root also applies profiles, computes the
 * estimated size and releases the engine objects. RippingMode and IsAudioOnly change which items
 * are enabled, saving and restoring each item's Enabled flag for each ripping mode in
 * itemSelection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.Helper;
using NMTTranscoderLib;
using System;

namespace Ellemex.Recode.Encoding
{
    public class PttDvdMediaSource : PttDvdItem, IDvdMediaSource, INotifyPropertyChanged
    {
        /// <summary>
        /// The root item has no parent and no previous sibling, so both are null.
        /// </summary>
        public PttDvdMediaSource(NMTVideoDvd videoDvd, INMTranscoder transcoder, string sourcePath)
            : base (transcoder.GetRootItemConfigurator(), null, null)
        {
            VideoDvd = videoDvd;
            Transcoder = transcoder;
            Root = this;
            AddChildren(this, PttConfigurator);
            // new Uri throws when sourcePath is neither an absolute URI nor a rooted file path.
            Uri = new Uri(sourcePath);
        }

        public NMTVideoDvd VideoDvd { get; private set; }

        public IEnumerable<LicenseLimitationId> GetSourceCodecLimitations(bool selectedItemsOnly)
        {
            // The same single limitation is returned whatever selectedItemsOnly is.
            return new[] { LicenseLimitationId.MEDIAREAD };
        }

        public virtual void SetEncoderProfile(IEncoderContainer encoderContainer)
        {
            if (encoderContainer == null) return;

            // Each title gets the profile of its own encoder; titles whose encoder is not a
            // PttEncoder or has no profile are not changed.
            foreach (var title in MediaSourceExtensions.MediaTitles(this, true))
            {
                var title2 = title as PttItem;
                var encoder = encoderContainer[title2] as PttEncoder;
                if (encoder != null && encoder.Profile != null)
                {
                    title2.SetProfile(encoder.Profile);
                }
            }
        }

        public virtual void UpdateEstimatedSize()
        {
            try
            {
                // Any failure while reading the estimate leaves CompressedSize at 0, and the
                // change is announced either way.
                CompressedSize = OptionsHelper.GetEstimatedSize(PttConfigurator.GetItemOptions());
            }
            catch (Exception)
            {
                CompressedSize = 0;
            }

            OnPropertyChanged("CompressedSize");
        }

        /// <summary>
        /// Builds the subtree below item depth first: each recognised child gets a wrapper whose
        /// previous argument is the last wrapper created at this level, and then its own children
        /// are added.
        /// </summary>
        private void AddChildren(PttDvdItem item, INMTranscoderItemConfigurator configurator)
        {
            if (item == null) return;

            PttItem previous = null;
            for (int j = configurator.GetChildItemCount(), i = 0; i < j; i++)
            {
                PttDvdItem item2 = null;

                var id = configurator.GetChildItemId(i);
                var children = configurator.GetChildItemConfigurator(id);
                var value = MetadataHelper.GetMetaInfoStringValue(children, "DvdItem.MetaData.Type");

                switch (value)
                {
                    // The Dvd type creates no wrapper, so that child and its subtree are skipped
                    // and it does not become previous; unknown types are skipped by continue.
                    case "DvdItem.MetaData.Type.Dvd":
                        break;
                    case "DvdItem.MetaData.Type.CategoryMovie":
                        item2 = new PttDvdCategory(children, item, previous, DvdCategoryType.MainMovies);
                        // The category properties are set on this root object at whatever depth
                        // the category is found.
                        MainMovies = item2 as IDvdCategory;
                        break;
                    case "DvdItem.MetaData.Type.CategoryMenus":
                        item2 = new PttDvdCategory(children, item, previous, DvdCategoryType.Menus);
                        Menus = item2 as IDvdCategory;
                        break;
                    case "DvdItem.MetaData.Type.CategoryExtra":
                        item2 = new PttDvdCategory(children, item, previous, DvdCategoryType.Extras);
                        Extras = item2 as IDvdCategory;
                        break;
                    case "DvdItem.MetaData.Type.StreamAudio":
                        item2 = new PttDvdAudioStream(children, item, previous);
                        break;
                    case "DvdItem.MetaData.Type.StreamVideo":
                        item2 = new PttDvdVideoStream(children, item, previous);
                        break;
                    case "DvdItem.MetaData.Type.StreamSubtitle":
                        item2 = new PttDvdSubtitleStream(children, item, previous);
                        break;
                    case "DvdItem.MetaData.Type.Title":
                        item2 = new PttDvdTitle(children, item, previous);
                        break;
                    case "DvdItem.MetaData.Type.TitleMultiAngle":
                        item2 = new PttDvdMultiAngleTitle(children, item, previous);
                        break;
                    case "DvdItem.MetaData.Type.Angle":
                        item2 = new PttDvdAngle(children, item, previous);
                        break;
                    case "DvdItem.MetaData.Type.Menu":
                        item2 = new PttDvdMenu(children, item, previous);
                        break;
                    case "DvdItem.MetaData.Type.MenuLanguage":
                        item2 = new PttDvdMenuLanguage(children, item, previous);
                        break;
                    default:
                        continue;
                }

                if (item2 != null)
                {
                    AddChildren(item2, item2.PttConfigurator);
                    previous = item2;
                }
            }

            // Runs at every level of the recursion, and the root call runs last over all audio
            // streams in the tree, so its numbering is the one that stays. The typed range
            // variable casts every descendant to PttItem. Streams are sorted by Language
            // descending, with ties broken by Format descending, and get Index 0, 1, 2 and so on;
            // of three streams, the one with the greatest Language gets 0.
            var selector = from PttItem title in item.Descendants() where title is IAudioStream orderby ((IAudioStream)title).Language descending, ((IAudioStream)title).Format descending select title as PttItem;

            var num = 0;
            foreach (var i2 in selector)
            {
                i2.Index = num++;
            }
        }

        public INMTranscoder Transcoder { get; private set; }

        public override void SetProfile(INMTranscoderProfileGeneric profile)
        {
            base.SetProfile(profile);

            // After the root, only enabled single or multi-angle titles get the profile; disabled
            // titles keep theirs.
            foreach (var o in from a in this.Descendants() where a.Enabled && (a is PttDvdTitle || a is PttDvdMultiAngleTitle) select ((PttItem)a))
            {
                o.SetProfile(profile);
            }
        }

        public IDvdCategory Menus { get; protected set; }

        public IDvdCategory MainMovies { get; protected set; }

        public IDvdCategory Extras { get; protected set; }

        public MediaSourceType SourceType
        {
            get { return MediaSourceType.DVD; }
        }

        public Uri Uri { get; private set; }

        public Bitmap Thumbnail { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool releaseManagedResources)
        {
            // _isDisposed makes repeated calls do nothing; it is set even on a call with false,
            // which releases nothing.
            if (_isDisposed)
                return;

            if (releaseManagedResources)
            {
                if (VideoDvd != null)
                {
                    // FinalReleaseComObject drops every reference count this runtime wrapper
                    // holds, so no other code may use VideoDvd or Transcoder after disposal. An
                    // engine object that is not a COM object has no wrapper to release.
                    if (Marshal.IsComObject(VideoDvd)) Marshal.FinalReleaseComObject(VideoDvd);
                    VideoDvd = null;
                }

                if (Transcoder != null)
                {
                    if (Marshal.IsComObject(Transcoder)) Marshal.FinalReleaseComObject(Transcoder);
                    Transcoder = null;
                }
            }

            _isDisposed = true;
        }

        private RippingMode _rippingMode;
        public RippingMode RippingMode
        {
            get { return _rippingMode; }
            set 
            { 
                if(_rippingMode != value)
                {
                    // The Enabled changes made by the switch sit between LockUpdates and
                    // UnlockUpdates, and a single Update(true) follows once the new mode is
                    // stored.
                    LockUpdates();

                    switch (value)
                    {
                        // Saves the selection of the mode being left (None has no slot in
                        // itemSelection), switches to the delete disable strategy and enables all
                        // three categories.
                        case RippingMode.EntireDisc:
                            if (_rippingMode != RippingMode.None)
                            {
                                SaveItemSelection(_rippingMode);
                            }
                            if (DisableStrategyType != DvdDisableStrategyType.Delete)
                            {
                                DisableStrategy = new PttDvdDisableStrategyDelete();
                            }
                            if (Menus != null)
                            {
                                Menus.Enabled = true;
                            }
                            if (MainMovies != null)
                            {
                                MainMovies.Enabled = true;
                            }
                            if (Extras != null)
                            {
                                Extras.Enabled = true;
                            }
                            break;
                        // Entering MainMovie saves nothing for the mode being left and only
                        // restores what was saved under MainMovie; if nothing was saved there, no
                        // item changes.
                        case RippingMode.MainMovie:
                            RestoreItemSelection(RippingMode.MainMovie);
                            break;
                        // Works like EntireDisc, but Menus and Extras are disabled and MainMovies
                        // keeps its current state.
                        case RippingMode.CustomMode:
                            if (_rippingMode != RippingMode.None)
                            {
                                SaveItemSelection(_rippingMode);
                            }
                            if (DisableStrategyType != DvdDisableStrategyType.Delete)
                            {
                                DisableStrategy = new PttDvdDisableStrategyDelete();
                            }
                            if (Menus != null)
                            {
                                Menus.Enabled = false;
                            }
                            if (Extras != null)
                            {
                                Extras.Enabled = false;
                            }
                            break;
                        // None and any other value throw.
                        default:
                            throw new ArgumentException();
                    }

                    UnlockUpdates();
                    _rippingMode = value;
                    Update(true);
                }
            }
        }

        /// <summary>
        /// A snapshot of Enabled flags for each mode, keyed by UniqueId; None has no entry, so
        /// callers must not save or restore under it.
        /// </summary>
        private Dictionary<RippingMode, Dictionary<string, bool>> itemSelection = new Dictionary<RippingMode, Dictionary<string, bool>> { 
            { RippingMode.MainMovie, new Dictionary<string, bool>()},
            { RippingMode.EntireDisc, new Dictionary<string, bool>()},
            { RippingMode.CustomMode, new Dictionary<string, bool>()},           
        };
        private void SaveItemSelection(RippingMode mode)
        {
            foreach(var item in this.Descendants())
            {
                // In audio-only mode only audio streams are recorded, so the stored flags of other
                // items keep the values saved before audio-only was entered.
                if (!_isAudioOnly || item is IAudioStream)
                {
                    itemSelection[mode][item.UniqueId] = item.Enabled;
                }
            }
        }

        private void RestoreItemSelection(RippingMode mode)
        {
            foreach (var item in this.Descendants())
            {
                bool selected = false;
                // Items with no saved flag for this mode are left as they are.
                if (itemSelection[mode].TryGetValue(item.UniqueId, out selected))
                {
                    bool enable = selected;
                    // In audio-only mode, audio streams get their saved flag, video and subtitle
                    // streams are turned off, and a category or title is turned off when no audio
                    // stream below it is enabled; other items are left unchanged.
                    if (!_isAudioOnly || item is IAudioStream)
                    {
                        item.Enabled = enable;
                    }
                    else if (item is IVideoStream || item is ISubtitleStream)
                    {
                        item.Enabled = false;
                    }
                    else if (item is IDvdCategory || item is IDvdTitle)
                    {
                        if (!item.Descendants().Where(i => i is IAudioStream && i.Enabled).Any())
                        {
                            item.Enabled = false;
                        }
                    }
                }
            }
        }

        private bool _isAudioOnly = false;
        public bool IsAudioOnly
        {
            get
            {
                return _isAudioOnly;
            }
            set
            {
                // Nothing happens while no ripping mode is set. Example: in EntireDisc with a
                // video stream enabled, turning audio-only on saves all flags and then disables
                // the video stream; turning it off saves only audio flags and restores the video
                // stream to enabled from the earlier snapshot.
                if (_isAudioOnly != value && _rippingMode != RippingMode.None)
                {
                    SaveItemSelection(_rippingMode);
                    _isAudioOnly = value;
                    RestoreItemSelection(_rippingMode);
                }
            }
        }

        /// <summary>
        /// Shared with the derived Dispose, so both return early on a repeated call.
        /// </summary>
        protected bool _isDisposed;
    }
}
