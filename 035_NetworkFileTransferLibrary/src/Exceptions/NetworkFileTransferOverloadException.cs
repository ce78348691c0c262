using System;

namespace NetworkFileTransferLibrary.Exceptions
{
    /// <summary>
    /// Raised when no transfer thread is free to start a task; TryStart and TryRestart turn it into
    /// a false result and put the old state back.
    /// </summary>
    [Serializable]
    public class NetworkFileTransferOverloadException : Exception
    {
    }
}
