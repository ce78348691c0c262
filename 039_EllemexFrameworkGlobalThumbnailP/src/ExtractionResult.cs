/*
 * Outcome codes of an extraction; Poisoned makes the catalog mark the source.
 */
namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal enum ExtractionResult : int
    {
        Ok = 0,
        NoAccess = 1,
        Poisoned = 2,
    }
}
