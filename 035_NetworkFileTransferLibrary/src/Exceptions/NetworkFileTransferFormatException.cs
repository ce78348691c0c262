using System;

namespace NetworkFileTransferLibrary.Exceptions
{
    /// <summary>
    /// Raised when a saved task file holds a missing, empty or malformed value. It is a
    /// FormatException, so callers that catch that type catch this one too.
    /// </summary>
    [Serializable]
    public class NetworkFileTransferFormatException : FormatException
    {
        public NetworkFileTransferFormatException(string message)
            : base(message)
        {
        }
    }
}
