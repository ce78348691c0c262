namespace NBBridgeLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch-only event source; its IID is the one _INBBridgeEvents_EventProvider.Init looks up.
    /// The members and their order follow _INBBridgeEvents_SinkHelper; the DispIds are numbered in
    /// that order and must match the native side.
    /// </summary>
    [Guid("C7A5E2C5-6590-4CC0-A66B-FB35F85AF750")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _INBBridgeEvents
    {
        [DispId(1)]
        void AddLogMsg([MarshalAs(UnmanagedType.BStr)] string message, [MarshalAs(UnmanagedType.BStr)] string caption, int msgType);
        [DispId(2)]
        void LoadString(uint stringId, [MarshalAs(UnmanagedType.BStr)] ref string text);
        [DispId(3)]
        void GetSizeString(long size, [MarshalAs(UnmanagedType.BStr)] ref string text);
        [DispId(4)]
        void GetKBSizeString(long size, [MarshalAs(UnmanagedType.BStr)] ref string text);
        [DispId(5)]
        void UpdateFileName([MarshalAs(UnmanagedType.BStr)] string fileName);
    }
}
