/*
 * Holds the shared change counter that each new catalog entry increments.
 */
namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal interface ILastChangeIndexProvider
    {
        long LastChangeIndex
        {
            get;
            set;
        }
    }
}
