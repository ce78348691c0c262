// Stand-in for the suite's shadow window library (Elnolin.ShadowWindow), which the first commit lacks.
// DwmHelper: whether desktop composition (DWM) is on, asked from the system; false where the system has
// no DWM.
using System;
using System.Runtime.InteropServices;

namespace Elnolin.ShadowWindow
{
    public static class DwmHelper
    {
        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled(out bool enabled);

        public static bool IsCompositionEnabled
        {
            get
            {
                try
                {
                    bool enabled;
                    return DwmIsCompositionEnabled(out enabled) == 0 && enabled;
                }
                catch (DllNotFoundException)
                {
                    return false;
                }
                catch (EntryPointNotFoundException)
                {
                    return false;
                }
            }
        }
    }
}
