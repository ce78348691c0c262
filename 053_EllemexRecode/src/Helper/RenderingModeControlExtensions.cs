/*
 * Reads rendering modes from a rendering-mode control. GetRenderingModes collects every mode by
 * index into a list, GetCurrentMode returns the active one, and TraceModes writes the current mode
 * followed by each available mode to the trace output.
 */
using System.Collections.Generic;
using System.Diagnostics;
using NMPlaybackComponentLib;

namespace Ellemex.Recode.Helper
{
    public static class RenderingModeControlExtensions
    {
        /// <summary>
        /// Trace all available rendering modes.
        /// </summary>
        public static void TraceModes(this INMPCRTRenderingModeControl control)
        {
            // The null check inside GetCurrentMode covers this method too, since that call runs
            // before anything else touches control.
            Trace.TraceInformation(control.GetCurrentMode() + "\n");
            IEnumerable<string> modes = control.GetRenderingModes();
            foreach (string mode in modes) Trace.TraceInformation(mode + "\n");
        }

        /// <summary>
        /// Returns list of all currently availbale rendering modes.
        /// </summary>
        public static IEnumerable<string> GetRenderingModes(this INMPCRTRenderingModeControl control)
        {
            if (control == null)
            {
                throw new System.ArgumentNullException("control");
            }
            List<string> modes = new List<string>();
            // The count is read once, so the list is a snapshot taken when the method is called.
            int count = control.GetRenderingModeCount();
            for (int idx = 0; idx < count; ++idx)
            {
                modes.Add(control.GetRenderingModeByIndex(idx));
            }
            return modes;
        }

        /// <summary>
        /// Returns the current rendering mode.
        /// </summary>
        public static string GetCurrentMode(this INMPCRTRenderingModeControl control)
        {
            if (control == null)
            {
                throw new System.ArgumentNullException("control");
            }
            string mode; object obj;
            // The second out value is discarded; only the mode name is returned.
            control.GetCurrentRenderingMode(out mode, out obj);
            return mode;
        }
    }
}
