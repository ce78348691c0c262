namespace NBBridgeLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Delegates are not COM-visible. They exist only for managed event subscribers and mirror
    /// the calls _INBBridgeEvents_SinkHelper makes.
    /// </summary>
    [ComVisible(false)]
    public delegate void _INBBridgeEvents_AddLogMsgEventHandler(string message, string caption, int msgType);

    [ComVisible(false)]
    public delegate void _INBBridgeEvents_LoadStringEventHandler(uint stringId, out string text);

    [ComVisible(false)]
    public delegate void _INBBridgeEvents_GetSizeStringEventHandler(long size, ref string text);

    [ComVisible(false)]
    public delegate void _INBBridgeEvents_GetKBSizeStringEventHandler(long size, ref string text);

    [ComVisible(false)]
    public delegate void _INBBridgeEvents_UpdateFileNameEventHandler(string fileName);
}
