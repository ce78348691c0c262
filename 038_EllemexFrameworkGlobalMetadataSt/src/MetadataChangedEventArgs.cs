/*
 * Carries the bounds of a range of metadata change indexes to metadata-change event handlers. Both
 * values are set once by the constructor, and the private setters keep them fixed afterwards.
 */
#region Using directives
using Ellemex.Framework.SmmContracts;
#endregion

namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class MetadataChangedEventArgs : IMetadataChangedEventArgs
    {
        public MetadataChangedEventArgs(long changeIndexStart, long changeIndexEnd)
        {
            ChangeMetadataIndexStart = changeIndexStart;
            ChangeMetadataIndexEnd = changeIndexEnd;
        }

        #region IMetadataChangedEventArgs Members
        public long ChangeMetadataIndexStart { get; private set; }
        public long ChangeMetadataIndexEnd { get; private set; }
        #endregion
    }
}
