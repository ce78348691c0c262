/*
 * An item for a file-based source, built from a stream metadata container rather than from
 * transcoder item metadata. The constructor takes the id, a duration scaled by 1000 and a display
 * name from that container. Crop detection climbs the parent chain to the enclosing
 * PttFileMediaSource and returns its crop rectangle.
 */
using System;
using System.Text;

using NMTTranscoderLib;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Utilities;

using NMCoFoundationLib;

using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding
{
    public class PttFileItem : PttItem
    {
        public PttFileItem(IPropertyContainer streamMetaData, INMTranscoderItemConfigurator configurator, PttFileItem parent, PttFileItem previous, string uniqueId)
            : base(configurator, parent, previous)
        {
            UniqueId = uniqueId;
            StreamMetaData = streamMetaData;
            this.Duration = GetDuration(StreamMetaData);
            // Title is preferred over TitleOrFileName; if neither exists, Name is not set here.
            if (StreamMetaData.HasProperty(PropertyKeyFactory.Create(PredefinedPropertyKey.Title)))
            {
                Name = streamMetaData.GetString(PropertyKeyFactory.Create(PredefinedPropertyKey.Title));
            }
            else
            {
                if (StreamMetaData.HasProperty(PropertyKeyFactory.Create(PredefinedPropertyKey.TitleOrFileName)))
                {
                    Name = streamMetaData.GetString(PropertyKeyFactory.Create(PredefinedPropertyKey.TitleOrFileName));
                }
            }
        }

        public static long GetDuration(IPropertyContainer streamMetaData)
        {
            try
            {
                var key = PropertyKeyFactory.Create(PredefinedPropertyKey.DurationExact);
                // Scaled by 1000 and rounded up, e.g. 12.3456 becomes 12345.6 and then 12346.
                var metadata = (long)System.Math.Ceiling(1000.0 * streamMetaData.GetDouble(key));
                return metadata;
            }
            catch (Exception)
            {
                // Any exception while reading gives 0, so construction still completes.
                return 0;
            }
        }

        public IPropertyContainer StreamMetaData { get; private set; }

        public override CropRect GetAutoDetectedCrop()
        {
            IItem curItem = this;
            // Stops at the first PttFileMediaSource ancestor, or at the top when Parent is null.
            while (curItem != null && !(curItem is PttFileMediaSource))
            {
                curItem = curItem.Parent;
            }
            var mediaSource = curItem as PttFileMediaSource;
            if (mediaSource != null)
            {
                return mediaSource.CropRectangle;
            }
            // With no enclosing file source, a default CropRect is returned.
            return new CropRect();
        }
    }
}
