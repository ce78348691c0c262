/*
 * Read-only properties that describe one video stream of a media item.
 */
namespace Ellemex.Recode.CommonContracts
{
	public interface IVideoStream : IMediaItem
	{
		int BitRate { get; }

		double FrameRate { get; }

		Resolution VideoResolution { get; }

        string Codec { get; }

        VideoScanType ScanType { get; }

        double AspectRatio { get; }
    }
}
