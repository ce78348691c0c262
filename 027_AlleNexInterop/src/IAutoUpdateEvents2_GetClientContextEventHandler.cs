/*
 * Delegate mirroring IAutoUpdateEvents2.GetClientContext; handlers must assign both out ints.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [ComVisible(false)]
    public delegate void IAutoUpdateEvents2_GetClientContextEventHandler(
        out int nCompatLevel,
        out int nGeneration);
}
