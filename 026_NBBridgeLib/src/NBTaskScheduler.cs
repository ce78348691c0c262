namespace NBBridgeLib
{
    /// <summary>
    /// Return type of INBBridge.CreateNBTaskScheduler. Neither its interface nor its IID is among
    /// the interop declarations, so it has no members; a cast of the native object to it fails.
    /// </summary>
    public interface NBTaskScheduler
    {
    }
}
