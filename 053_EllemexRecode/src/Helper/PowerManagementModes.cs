/*
 * Power-management bit flags; All combines 1, 2 and 4 into 7 and leaves PreventShutdown (8) out.
 */
using System;

namespace Ellemex.Recode.Helper
{
    [Flags]
    public enum PowerManagementModes
    {
        None = 0x0,
        PreventSystemSleep = 0x1,
        PreventScreenSleep = 0x2,
        PreventScreensaver = 0x4,
        PreventShutdown = 0x8,
        All = PreventSystemSleep | PreventScreenSleep | PreventScreensaver
    }
}
