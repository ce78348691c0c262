using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// What a job keeps of one item of its source (a title, a stream): whether it is used, its
    /// order, and its trim and crop; it is applied to the item again when the source is imported
    /// anew.
    /// </summary>
    public class JobMediaSourceItem
    {
        public string UniqueID { get; set; }
        public bool Enabled { get; set; }
        public int Index { get; set; }
        public TrimRange Trim { get; set; }
        public CropRect Crop { get; set; }

        /// <summary>
        /// Gives the item the stored state.
        /// </summary>
        public void Apply(IItem item)
        {
            if (item == null)
            {
                return;
            }
            item.Enabled = Enabled;
            item.Index = Index;
            var mediaItem = item as IMediaItem;
            if (mediaItem != null)
            {
                if (Trim != null)
                {
                    mediaItem.Trim = Trim;
                }
                if (Crop != null)
                {
                    mediaItem.Crop = Crop;
                }
            }
        }
    }
}
