using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Coclass interface: the auto-update service object as seen by callers.
    /// It adds no members and carries the IID of IAutoUpdate2; CoClass lets new create AutoUpdateClass.
    /// </summary>
    [ComImport]
    [Guid("C30D587F-28AD-424D-A98C-B17ACC347E31")]
    [CoClass(typeof(AutoUpdateClass))]
    public interface AutoUpdate : IAutoUpdate2, IAutoUpdateEvents_Event
    {
    }
}
