using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Coclass interface: the update enumerator returned by EnumerateUpdates and Clone.
    /// It adds no members and carries the IID of IEnumUpdates; CoClass lets new create EnumUpdatesClass.
    /// </summary>
    [ComImport]
    [Guid("D62E36C9-F3DB-492C-AE37-3BF2BCBDAF52")]
    [CoClass(typeof(EnumUpdatesClass))]
    public interface EnumUpdates : IEnumUpdates
    {
    }
}
