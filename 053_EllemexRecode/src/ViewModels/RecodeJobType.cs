/*
 * Job kinds: disc ripping, BD disc ripping, video file or audio file transcoding.
 */
namespace Ellemex.Recode.ViewModels
{
    public enum RecodeJobType
    {
        DiscRippingJob,
        VideoFileTranscodingJob,
        BDDiscRippingJob,
        AudioFileTranscodingJob,
    }
}
