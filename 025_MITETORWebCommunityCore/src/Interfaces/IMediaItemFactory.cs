/*
 * Creates IMediaItem objects from a file name and its metadata, and updates an existing MediaItem.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
  using System.IO;
  using MITETOR.WebCommunity.Core.Model.Data;

  public interface IMediaItemFactory
  {
    /// <summary>
    /// The thumbnail comes in as a Stream, not as an image.
    /// </summary>
    IMediaItem CreateMediaItem(string filename, string title, string description, Stream thumbnail, long duration, bool needsTranscoding);

    void UpdateMediaItem(MediaItem mediaItem);
  }
}
