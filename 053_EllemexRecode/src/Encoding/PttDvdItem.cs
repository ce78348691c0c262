/*
 * Represents a DVD item backed by a transcoder item configurator, reading its name, duration and
 * id from item metadata. Enabling or disabling the item sets the transcoder's DisableStrategy
 * option: it is removed on enable, and delete or picture is applied on disable. Update then
 * refreshes compression state. A strategy assigned to an item is passed down through its DvdItem
 * children, and option access takes the shared lock from PttCompressableItem.
 */
using System;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using NMTTranscoderLib;
using NMCoFoundationLib;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding
{
    public class PttDvdItem : PttCompressableItem, IDvdItem
    {
        /// <summary>
        /// Strategy applied when this item is disabled; null means disabling leaves the transcoder
        /// option untouched.
        /// </summary>
        private IDvdDisableStrategy _disableStrategy;

        public PttDvdItem(INMTranscoderItemConfigurator configurator, PttItem parent, PttItem previous)
            : base(configurator, parent, previous)
        {
            this.Name = MetadataHelper.GetMetaInfoStringValue(this.PttConfigurator, "DvdItem.MetaData.Name");
            this.Duration = GetDuration(this.PttConfigurator);

            var metaContainer = this.PttConfigurator.GetItemMetaInformation();
            this.UniqueId = metaContainer.GetValue("DvdItem.MetaData.Id").ToString();
        }

        /// <summary>
        /// A failed metadata read gives 0 instead of throwing, so the constructor still completes.
        /// </summary>
        public static long GetDuration(INMTranscoderItemConfigurator configurator)
        {
            try
            {
                var metadata = MetadataHelper.GetMetaInfoLongValue(configurator, "DvdItem.MetaData.Duration");
                return metadata;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public override string Name { get; set; }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // The transcoder option is changed before base.Enabled is set and Update(true)
                // runs, so the recursive refresh reads the option's new state.
                if (value)
                {
                    this.RemoveDisableStrategy();
                }
                else
                {
                    this.ApplyDisableStrategy();
                }
                base.Enabled = value;
                this.Update(true);
            }
        }

        public void RemoveDisableStrategy()
        {
            lock (_locker)
            {
                try
                {
                    var pttCompressionOptions = PttConfigurator.GetItemOptions();
                    if (pttCompressionOptions != null)
                    {
                        if (OptionsHelper.IsOptionSupported(pttCompressionOptions, "NMT.Option.DisableStrategy..{7EF2E3D6-704F-4EA7-B237-3592E4E086CB}"))
                        {
                            var optDisableStrategy = (pttCompressionOptions.GetOption("NMT.Option.DisableStrategy..{7EF2E3D6-704F-4EA7-B237-3592E4E086CB}") as INMTranscoderOptionDisableStrategy);
                            // Removes only when some strategy is actually applied.
                            if (optDisableStrategy.CurrentDisableStrategy != NMT_DisableStrategy.DISABLESTRATEGY_None)
                            {
                                optDisableStrategy.RemoveDisableStrategy();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        public void ApplyDisableStrategy()
        {
            if (this.DisableStrategy != null)
            {
                lock (_locker)
                {
                    try
                    {
                        var pttCompressionOptions = PttConfigurator.GetItemOptions();
                        if (pttCompressionOptions != null)
                        {
                            if (OptionsHelper.IsOptionSupported(pttCompressionOptions, "NMT.Option.DisableStrategy..{7EF2E3D6-704F-4EA7-B237-3592E4E086CB}"))
                            {
                                var optDisableStrategy = (pttCompressionOptions.GetOption("NMT.Option.DisableStrategy..{7EF2E3D6-704F-4EA7-B237-3592E4E086CB}") as INMTranscoderOptionDisableStrategy);

                                // Audio and subtitle streams are always deleted; e.g. a Picture
                                // strategy passed down to an audio stream is applied as Delete.
                                var strategyType = 
                                    (this is IAudioStream || this is ISubtitleStream) 
                                    ? DvdDisableStrategyType.Delete 
                                    : this.DisableStrategy.DisableStrategyType;

                                // For None, or any type without a case, nothing is applied.
                                switch (strategyType)
                                {
                                    case DvdDisableStrategyType.Delete:
                                        optDisableStrategy.ApplyDelete();
                                        break;

                                    case DvdDisableStrategyType.Picture:
                                        var pictureStrategy = this.DisableStrategy as PttDvdDisableStrategyPicture;
                                        if (pictureStrategy != null)
                                        {
                                            var buffer = pictureStrategy.Buffer;
                                            // The buffer is null when the strategy was built from
                                            // a null picture, and then nothing is applied.
                                            if (buffer != null)
                                            {
                                                optDisableStrategy.ApplyPicture(buffer.Width, buffer.Height, buffer.Stride, buffer.Data);
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stores the strategy and, with apply, applies or removes it according to this item's
        /// current Enabled state. It then repeats for each PttDvdItem child, so the strategy
        /// reaches every DvdItem below through child links; descent stops at any child of another
        /// type.
        /// </summary>
        private void SetDisableStrategy(IDvdDisableStrategy strategy, bool apply)
        {
            _disableStrategy = strategy;
            if (apply)
            {
                if (!Enabled)
                {
                    ApplyDisableStrategy();
                }
                else
                {
                    RemoveDisableStrategy();
                }
            }
            foreach (var child in this.ImmediateChildren())
            {
                if (child is PttDvdItem)
                {
                    (child as PttDvdItem).SetDisableStrategy(strategy, apply);
                }
            }
        }

        #region IDvdItem Members

        public DvdDisableStrategyType DisableStrategyType
        {
            // Reports None when no strategy is set.
            get { return (this.DisableStrategy != null) ? this.DisableStrategy.DisableStrategyType : DvdDisableStrategyType.None; }
        }

        public virtual IDvdDisableStrategy DisableStrategy
        {
            get
            {
                return _disableStrategy;
            }
            set
            {
                // Assigning always pushes the new state to the transcoder for this item and its
                // DvdItem children.
                this.SetDisableStrategy(value, true);
            }
        }

        #endregion
    }
}
