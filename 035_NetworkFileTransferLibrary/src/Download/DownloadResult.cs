namespace NetworkFileTransferLibrary.Download
{
    /// <summary>
    /// How one request of a download ended.
    /// </summary>
    internal enum DownloadResult
    {
        Successful,
        Canceled,
        FailedToConnect
    }
}
