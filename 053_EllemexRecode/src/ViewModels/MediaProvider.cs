/*
 * Pairs a media source with its MediaInfo and an encoder; the file variant builds its
 * MediaInfoFile from the source it is given.
 */
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.MediaInfo;

namespace Ellemex.Recode.ViewModels
{
    public abstract class MediaProvider
    {
        public IMediaSource MediaSource { get; set; }

        public virtual MediaInfo.MediaInfo MediaInfo { get; set; }
        public virtual IEncoder Encoder { get; set; }
    }

    public class FileMediaProvider : MediaProvider
    {
        public FileMediaProvider(Ellemex.Recode.Encoding.PttFileMediaSource mediaSource)
        {
            this.MediaSource = mediaSource;
            // MediaInfoFile is built from the MediaSource just assigned, so the two describe the
            // same file.
            this.MediaInfo = new MediaInfoFile(this.MediaSource);
        }
    }
}
