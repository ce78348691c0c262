using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Coclass interface: one update as returned by IEnumUpdates.Next.
    /// It adds no members and carries the IID of IUpdate; CoClass lets new create UpdateClass.
    /// </summary>
    [ComImport]
    [Guid("650610A4-0032-4746-895C-2C5FD86A4BFB")]
    [CoClass(typeof(UpdateClass))]
    public interface Update : IUpdate
    {
    }
}
