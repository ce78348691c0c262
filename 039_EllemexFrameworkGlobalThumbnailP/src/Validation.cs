/*
 * Named validation levels, stored as the integer values 0 to 2.
 */
namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal enum Validation : int
    {
        None = 0,
        OnePercent = 1,
        Continuous = 2
    }
}
