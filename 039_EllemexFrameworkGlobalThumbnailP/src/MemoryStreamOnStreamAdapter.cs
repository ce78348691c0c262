using System.IO;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// A memory stream that native code writes through its IStream (StreamAdapter) and .NET code
    /// then reads.
    /// </summary>
    internal class MemoryStreamOnStreamAdapter : MemoryStream
    {
        public MemoryStreamOnStreamAdapter()
        {
            StreamAdapter = new StreamAdapter(this, false);
        }

        public StreamAdapter StreamAdapter { get; private set; }
    }
}
