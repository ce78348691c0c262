/*
 * A [Flags] set in which each option has its own bit, so options combine, for example 2|4 = 6.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("A8166ADD-C826-45C2-87AC-974ADB4A895F")]
    [Flags]
    public enum PolicyParameters : int
    {
        None = 0,
        N11EnableOldGenerationProducts = 1,
        UseProductRegistration = 2,
        UseUsageStatistics = 4,
    }
}
