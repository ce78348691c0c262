using System;

namespace NetworkFileTransferLibrary.Exceptions
{
    /// <summary>
    /// Raised when a transfer cannot be set up, such as a download segment that cannot be made.
    /// </summary>
    [Serializable]
    public class NetworkFileTransferException : Exception
    {
        public NetworkFileTransferException(string message)
            : base(message)
        {
        }
    }
}
