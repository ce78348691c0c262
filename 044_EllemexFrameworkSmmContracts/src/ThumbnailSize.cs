using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Pico to Large (1 to 6) run from smallest to largest; 0 means no size requested.
    /// </summary>
    [ComVisible(true)]
    [Guid("7F14C433-BCDB-4223-8752-51878610489A")]
    public enum ThumbnailSize
    {
        None = 0,
        Pico = 1,
        Nano = 2,
        Micro = 3,
        Mini = 4,
        Small = 5,
        Large = 6,
        ExtraLarge = 7,
        Size128 = 8
    }
}
