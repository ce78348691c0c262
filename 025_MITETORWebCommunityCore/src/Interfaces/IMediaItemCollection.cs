namespace MITETOR.WebCommunity.Core.Interfaces
{
    /// <summary>
    /// A fixed set of media items that hands out the ones matching a predicate.
    /// </summary>
    public interface IMediaItemCollection : IMediaItemSource
    {
    }
}
