/*
 * Serves as the shared base for media descriptions, holding audio and file details that derived
 * constructors fill in. Once a derived constructor has set its values it must call
 * GetPropertyValues, which snapshots them as strings; GetProperty and Properties read only that
 * snapshot. Before that call the snapshot is null, so GetProperty throws NullReferenceException
 * and Properties throws on enumeration, and later property changes are not reflected.
 */
namespace Ellemex.Recode.MediaInfo
{
    using Ellemex.Framework.SmmBasics;
    using Ellemex.Framework.SmmContracts;
    using Ellemex.Recode;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.CommonContracts.Encoding;
    using Ellemex.Recode.Controls;
    using Ellemex.Recode.Converters;
    using Ellemex.Recode.Encoding;
    using Ellemex.Recode.Encoding.PTT.MediaSource;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.Helper.Metadata;
    using Ellemex.Recode.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.Reflection;
    using System.Windows;

    public abstract class MediaInfo : NotifyPropertyBase, IMediaInfo, IMetadata
    {
        private Dictionary<Ellemex.Recode.Helper.Metadata.Property, string> _propertyValues;

        /// <summary>
        /// Zero and the empty string act as not-yet-known markers that derived constructors compare
        /// against or append to.
        /// </summary>
        public MediaInfo(IMediaSource mediaSource)
        {
            this.MediaSource = mediaSource;
            this.AudioChannels = 0;
            this.AudioSampleRate = 0;
            this.AudioBitRate = 0;
            this.AudioCodec = string.Empty;
        }

        public string AudioCodec { get; protected set; }

        public BitrateMode AudioBitRateMode { get; protected set; }

        public int AudioBitRate { get; protected set; }

        public int AudioMaxBitRate { get; protected set; }

        public int AudioChannels { get; protected set; }

        public int AudioSampleRate { get; protected set; }

        public long FileSize { get; protected set; }

        public string FileName { get; protected set; }

        public string FolderPath { get; protected set; }

        public DateTime LastModified { get; protected set; }

        public IMediaSource MediaSource { get; private set; }

        public int ProductionYear { get; protected set; }

        public string Genre { get; protected set; }

        public int TrackNumber { get; protected set; }

        protected void GetPropertyValues()
        {
            this._propertyValues = new Dictionary<Ellemex.Recode.Helper.Metadata.Property, string>();
            // GetType returns the runtime type, so properties declared in derived classes, such as
            // the video fields, are matched as well.
            PropertyInfo[] properties = base.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (Ellemex.Recode.Helper.Metadata.Property property in Enum.GetValues(typeof(Ellemex.Recode.Helper.Metadata.Property)))
            {
                foreach (PropertyInfo info in properties)
                {
                    // A property is captured only when its name equals an enum member's name
                    // exactly; enum members without a matching property get no entry.
                    if (info.Name == property.ToString())
                    {
                        this._propertyValues[property] = Ellemex.Recode.Helper.Metadata.Helper.ConvertToString(info.GetValue(this, null), property);
                        break;
                    }
                }
            }
        }

        public string GetProperty(Ellemex.Recode.Helper.Metadata.Property property)
        {
            string str = string.Empty;
            // TryGetValue resets str to null on a miss, so an unknown property yields null rather
            // than the empty string.
            this._propertyValues.TryGetValue(property, out str);
            return str;
        }

        public IEnumerable<Ellemex.Recode.Helper.Metadata.Property> Properties
        {
            get
            {
                // Yields the snapshot's keys lazily, so each enumeration sees the dictionary as it
                // is at that moment.
                foreach (Ellemex.Recode.Helper.Metadata.Property property in this._propertyValues.Keys)
                {
                    yield return property;
                }
            }
        }

        public abstract string Title { get; set; }
    }
}
