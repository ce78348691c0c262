using System;
using System.Runtime.InteropServices.ComTypes;

namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// The content of a cache entry as a read-only COM stream, for the native metadata readers.
    /// </summary>
    public interface IBrowserCacheFileStream : IStream, IDisposable
    {
    }
}
