/*
 * Holds the PC sharing choices for one device: its id and selection flags for music, photos, video
 * and automatic sync, plus a list type for them.
 */
using System.Collections.Generic;

namespace Elnolin.Plugins.Sync.ViewModels
{
    public class PCInfo
    {
        public string DeviceId { get; set; }
        public bool IsMusicSelected { get; set; }
        public bool IsPhotoSelected { get; set; }
        public bool IsVideoSelected { get; set; }
        public bool IsAutoSyncSelected { get; set; }
    }

    public class PCInfoCollection : List<PCInfo>
    {
    }
}
