namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// A title of a DVD (a main movie or an extra), holding its streams.
    /// </summary>
    public interface IDvdTitle : IDvdItem, IMediaItem
    {
    }
}
