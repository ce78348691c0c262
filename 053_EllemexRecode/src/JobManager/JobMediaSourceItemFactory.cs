/*
 * Copies an item's state into a JobMediaSourceItem, the reverse of JobMediaSourceItem.Apply.
 */
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// Takes the state of a source item for the job.
    /// </summary>
    public static class JobMediaSourceItemFactory
    {
        /// <summary>
        /// The item must not be null. Trim and crop are taken only from IMediaItem items and stay
        /// null otherwise.
        /// </summary>
        public static JobMediaSourceItem Create(IItem item)
        {
            var result = new JobMediaSourceItem
            {
                UniqueID = item.UniqueId,
                Enabled = item.Enabled,
                Index = item.Index
            };
            var mediaItem = item as IMediaItem;
            if (mediaItem != null)
            {
                result.Trim = mediaItem.Trim;
                result.Crop = mediaItem.Crop;
            }
            return result;
        }
    }
}
