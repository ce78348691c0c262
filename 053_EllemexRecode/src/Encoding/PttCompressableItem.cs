/*
 * Keeps an item's size, compressed size, quality range and enabled flag in step with the
 * transcoder's per-item options. Update reads the Reducibility option, or falls back to a metadata
 * size with quality fixed at 1. It then reads DisableStrategy or UseItem for the enabled state and
 * raises change notifications. The Quality setter writes back through the same Reducibility
 * option. A static lock count lets callers suspend Update across all instances, and one static
 * lock object serializes option access.
 */
using System;
using System.Linq;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Framework.SmmBasics;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Framework.SmmContracts;


namespace Ellemex.Recode.Encoding
{
    public class PttCompressableItem : PttItem, ICompressableItem
    {
        /// <summary>
        /// Static and shared with subclasses, so only one thread at a time reads or writes
        /// transcoder options anywhere in the item tree.
        /// </summary>
        static protected Object _locker = new Object();

        /// <summary>
        /// Quality range reported by the Reducibility option; all three are 1 when the option is
        /// unsupported, meaning no compression is possible.
        /// </summary>
        private double _minQuality;
        private double _maxQuality;
        private double _curQuality;

        /// <summary>
        /// Counts Update calls that got past the lock check, summed over all instances; nothing
        /// here resets it.
        /// </summary>
        public static int UpdateCount { get; set; }

        /// <summary>
        /// Nesting depth of LockUpdates; Update returns at once while it is above zero, so each
        /// LockUpdates needs a matching UnlockUpdates.
        /// </summary>
        public static int _updateLockCount = 0;

        public static void LockUpdates()
        {
            _updateLockCount++;
        }

        public static void UnlockUpdates()
        {
            // An unmatched unlock at zero is ignored, so the count never goes negative and a later
            // LockUpdates still takes effect.
            if (_updateLockCount > 0)
            {
                _updateLockCount--;
            }
        }

        protected static bool IsUpdateLocked
        {
            get { return _updateLockCount > 0; }
        }

        public PttCompressableItem(INMTranscoderItemConfigurator configurator, PttItem parent, PttItem previous) :
            base(configurator, parent, previous)
        {
        }

        public virtual void Update(bool recursive, bool silent = false)
        {
            // While locked, nothing is refreshed or notified and UpdateCount is not bumped, so
            // cached values stay as they were.
            if (IsUpdateLocked) return;

            UpdateCount++;

            // Descendants are refreshed before this item reads its own options and before
            // GetCompressionRatio sums their sizes.
            if (recursive)
            {
                var containers = this.Descendants().Where(a => a is PttCompressableItem).Select(a => a as PttCompressableItem).ToList();
                foreach (var container in containers)
                {
                    container.Update(true, silent);
                }
            }

            lock (_locker)
            {
                try
                {
                    var pttCompressionOptions = PttConfigurator.GetItemOptions();
                    if (pttCompressionOptions != null)
                    {
                        // First check for support of Reducibility options (only video streams, DVD menu, etc. have this)
                        // We cannoot use VideoStream IsComp flag as this only tells if the source video stream is compressed (mpeg2 video)
                        // but doesn't tell if MPEG2 encoding is done
                        if (OptionsHelper.IsOptionSupported(pttCompressionOptions, "NMT.Option.Reducibility..{E238BA44-E189-4D38-9C36-EFB0FADA198B}"))
                        {
                            var optReducibility = (pttCompressionOptions.GetOption("NMT.Option.Reducibility..{E238BA44-E189-4D38-9C36-EFB0FADA198B}") as INMTranscoderOptionReducibility);

                            // Fills all three quality fields at once from the transcoder.
                            optReducibility.GetReducibilityRange(out _minQuality, out _maxQuality, out _curQuality);

                            this.Size = optReducibility.OriginalSize;
                            this.CompressedSize = optReducibility.CompressedSize;
                        }
                        else
                        {
                            // Quality fixed at 1 makes IsCompressable and CanSetQuality false
                            // below, and size and compressed size both take the plain metadata
                            // size.
                            _curQuality = _minQuality = _maxQuality = 1;

                            this.Size = this.CompressedSize = MetadataHelper.GetMetaInfoLongValue(this.PttConfigurator, "DvdItem.MetaData.Size");
                        }

                        // Starts from the current flag, so the item keeps its enabled state when
                        // neither DisableStrategy nor UseItem is supported.
                        var enabled = _isEnabled;
                        // Then check whether DisableStrategy or UseItem options are supported
                        if (OptionsHelper.IsOptionSupported(pttCompressionOptions, "NMT.Option.DisableStrategy..{7EF2E3D6-704F-4EA7-B237-3592E4E086CB}"))
                        {
                            var optDisableStrategy = (pttCompressionOptions.GetOption("NMT.Option.DisableStrategy..{7EF2E3D6-704F-4EA7-B237-3592E4E086CB}") as INMTranscoderOptionDisableStrategy);
                            // The item counts as enabled only while no disable strategy is applied
                            // to it.
                            enabled = optDisableStrategy.CurrentDisableStrategy == NMT_DisableStrategy.DISABLESTRATEGY_None;
                        }
                        else if (OptionsHelper.IsOptionSupported(pttCompressionOptions, "NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}"))
                        {
                            var optUseItem = (pttCompressionOptions.GetOption("NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}") as INMTranscoderOptionUseItem);
                            enabled = optUseItem.GetUseItem() == NMT_OPTION_USEITEM_STATE.USEITEM_USE;
                        }

                        // Raised only on a real change, and even when silent is true.
                        if (enabled != _isEnabled)
                        {
                            _isEnabled = enabled;
                            OnPropertyChanged("Enabled");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Computed outside the lock from the cached fields, which an exception above leaves
            // unchanged; e.g. min 0.5 and max 1 give compressable and settable, while min = max =
            // 1 gives neither.
            IsCompressable = _minQuality < 1;
            CanSetQuality = _minQuality < _maxQuality;
            CompressionRatio = this.GetCompressionRatio();

            // Silent callers such as GetCompressionRatio skip this batch, but an Enabled change
            // above was still announced.
            if (!silent)
            {
                OnPropertyChanged("Quality");
                OnPropertyChanged("MinQuality");
                OnPropertyChanged("MaxQuality");
                OnPropertyChanged("CompressionRatio");
                OnPropertyChanged("CompressedSize");
                OnPropertyChanged("Size");
                OnPropertyChanged("CanSetQuality");
                OnPropertyChanged("IsCompressable");
            }
        }

        private double GetCompressionRatio()
        {
            // Only enabled PttDvdVideoStream descendants count; audio, subtitles and disabled
            // streams do not add to the ratio.
            var leaves = this.Descendants().Where(a => a is PttDvdVideoStream && a.Enabled).Select(a => a as PttCompressableItem);

            long size = 0;
            long compressedSize = 0;

            foreach (var leaf in leaves)
            {
                // A non-recursive, silent refresh so that each leaf's sizes are current before
                // summing; while updates are locked it returns early and the stale sizes are used.
                leaf.Update(false, true);
                size += leaf.Size;
                compressedSize += leaf.CompressedSize;
            }

            // No enabled video leaves or a zero total gives 0 instead of dividing by zero; e.g.
            // sizes 100 and 300 with compressed 60 and 150 give 210 / 400 = 0.525.
            if (size <= 0) return 0;
            return compressedSize / (double)size;
        }

        public bool CanSetQuality { get; private set; }

        public bool IsCompressable { get; private set; }

        public double Quality
        {
            get
            {
                return _curQuality;
            }
            set
            {
                lock (_locker)
                {
                    // When the quality cannot be set, the value is dropped silently. Setting it
                    // changes neither _curQuality nor any notification; the new value shows only
                    // after the next Update reads it back.
                    if (CanSetQuality)
                    {
                        try
                        {
                            var pttConfigurator = PttConfigurator.GetItemOptions();
                            if (pttConfigurator != null)
                            {
                                if (OptionsHelper.IsOptionSupported(pttConfigurator, "NMT.Option.Reducibility..{E238BA44-E189-4D38-9C36-EFB0FADA198B}"))
                                {
                                    var optReducibility = (PttConfigurator.GetItemOptions().
                                        GetOption("NMT.Option.Reducibility..{E238BA44-E189-4D38-9C36-EFB0FADA198B}") as INMTranscoderOptionReducibility);
                                    optReducibility.Reducibility = value;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        public double MinQuality
        {
            get
            {
                return _minQuality;
            }
        }
        public double MaxQuality
        {
            get
            {
                return _maxQuality;
            }
        }

        /// <summary>
        /// Assigned by Update from the Reducibility option or from metadata; it is added up per
        /// leaf in GetCompressionRatio.
        /// </summary>
        public long CompressedSize
        {
            get;
            set;
        }
        public double CompressionRatio { get; private set; }
    }
}
