using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.Serializer
{
    internal class MediaSourceItemSerializer
    {
        /// <summary>
        /// Adds one job item per descendant. Null arguments do nothing.
        /// </summary>
        public static void Write(IMediaSource mediaSource, RecodeJob job)
        {
            // CAUTION: 
            // "Descendants()" is not working when mediasource is a sequnce and IFIM-option
            // is active. The Chapterlist of the scanned video also doesn't appear in the list of descendants
            // so it will be lost during serializing.
            if (null != mediaSource && null != job)
            {
                foreach (var item in mediaSource.Descendants())
                {
                    job.AddJobMediaSourceItem(JobMediaSourceItemFactory.Create(item));
                }
            }
        }

        /// <summary>
        /// Matches on UniqueId, so ids must be the same at Write and Read. Descendants with no
        /// stored item stay unchanged.
        /// </summary>
        public static void Read(IMediaSource mediaSource, RecodeJob job)
        {
			// CAUTION: 
            // "Descendants()" is not working when mediasource is a sequnce and IFIM-option
            // is active. The Chapterlist of the scanned video also doesn't appear in the list of descendants
            // so it will be lost during serializing.
            if (null != mediaSource && null != job)
            {
                foreach (var item in mediaSource.Descendants())
                {
                    var jobMediaSourceItem = job.GetJobMediaSourceItem(item.UniqueId);
                    if (null != jobMediaSourceItem)
                    {
                        jobMediaSourceItem.Apply(item);
                    }
                }
            }
        }
    }
}
