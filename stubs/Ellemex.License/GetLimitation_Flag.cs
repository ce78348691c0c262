// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// GetLimitation_Flag: the request flags the parts pass with a limitation query, one bit each,
// since callers combine them (JustForView | VerifyInvisibility | Enabled | GetRelative).

using System;

namespace Ellemex.License
{
    [Flags]
    public enum GetLimitation_Flag
    {
        Local = 0x1,
        PluginLicenseMask = 0x2,
        GL_DATE_TO_NOW = 0x4,
        GL_Force_Update = 0x8,
        GL_Full = 0x10,
        GetLicLimit_LockedFunction = 0x20,
        GetLimitation_Flag_Existence = 0x40,
        GetLimitation_Flag_PromoteOnFail = 0x80,
        Consume = 0x100,
        UseDefaultRequest = 0x200,
        JustForView = 0x400,
        VerifyInvisibility = 0x800,
        Enabled = 0x1000,
        GetRelative = 0x2000,
    }
}
