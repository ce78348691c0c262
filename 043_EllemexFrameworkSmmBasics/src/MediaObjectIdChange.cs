/*
 * Plain record of one media object id change with its sequence index and time; ToString prints the
 * old and new ids joined by an arrow.
 */
using System;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    public class MediaObjectIdChange : IMediaObjectIdChange
    {
        public long Index { get; set; }
        public MediaObjectId OldValue { get; set; }
        public MediaObjectId NewValue { get; set; }
        public DateTime Timestamp { get; set; }

        public override string ToString()
        {
            return OldValue.ToString() + " -> " + NewValue;
        }
    }
}
