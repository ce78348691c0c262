/*
 * Read-only outcome for one media item: its id, title, ResultType and detail text.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
  using MITETOR.WebCommunity.Core.Model.Data;

  public interface IMediaItemResult
  {
    string Id { get; }

    string Title { get; }

    ResultType Result { get; }
    
    string Details { get; }
  }
}
