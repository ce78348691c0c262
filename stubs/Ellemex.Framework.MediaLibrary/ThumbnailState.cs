// Stand-in for the suite's media library, absent from the first commit: the thumbnail state of a
// library file, as the scanning tasks set and query it.
namespace Ellemex.Framework.MediaLibrary
{
    public enum ThumbnailState
    {
        None,
        NotChecked,
        NotQueried,
        NotAvailable,
        Available,
        AvailableInInMemoryCache,
        Updated,
        Extracted,
        Upgraded,
        Error
    }
}
