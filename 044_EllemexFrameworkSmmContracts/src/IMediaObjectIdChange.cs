/*
 * A COM-visible change record that pairs an old and a new MediaObjectId with a timestamp; all
 * three can be set.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [Guid("82E09182-E797-47F5-AA21-10D81BA2A918")]
    [ComVisible(true)]
    public interface IMediaObjectIdChange
    {
        MediaObjectId OldValue { get; set; }
        MediaObjectId NewValue { get; set; }
        DateTime Timestamp { get; set; }
    };
}
