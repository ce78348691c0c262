/*
 * Flags for what a PowerManagement instance prevents; All combines the first three and leaves out
 * PreventShutdown.
 */
using System;


namespace EvdaZa.Helper
{


    [Flags]
    public enum PowerManagementModes
    {
        None = 0,
        PreventSystemSleep = 1,
        PreventScreenSleep = 2,
        PreventScreensaver = 4,
        PreventShutdown = 8,
        All = PreventSystemSleep | PreventScreenSleep | PreventScreensaver
    }
}
