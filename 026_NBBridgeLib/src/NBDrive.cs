namespace NBBridgeLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface over INBDrive, as returned by INBBridge.CreateNBDrive. It adds no members
    /// and carries the IID of INBDrive. The type library has no creatable NBDrive class, so no
    /// CoClass attribute is given.
    /// </summary>
    [Guid("85BB4EEA-01BD-4846-8D5D-C658F0B0E829")]
    [ComImport]
    public interface NBDrive : INBDrive
    {
    }
}
