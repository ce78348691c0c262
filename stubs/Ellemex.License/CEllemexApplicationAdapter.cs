// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// CEllemexApplicationAdapter: without a licence no application may start or show its main window,
// no other application is reported installed or allowed, and no language is taken.

using System;
using System.Globalization;

namespace Ellemex.License
{
    public class CEllemexApplicationAdapter : IEllemexApplication
    {
        public OnAppStart_Status OnAppStart(EllemexApplicationId applicationId, EllemexApplicationFlags appFlags,
                                            LicenseInitFlags initFlags, IntPtr parentWindow, CultureInfo culture)
        {
            return OnAppStart_Status.APPSTART_NO_LICENSE;
        }

        public bool OnShowMainWindow(IntPtr mainWindow)
        {
            return false;
        }

        public void OnCloseMainWindow(IntPtr mainWindow)
        {
        }

        public void OnAppExit()
        {
        }

        public bool SetAdvrCntrLanguage(CultureInfo culture)
        {
            return false;
        }

        public bool CheckAndDisplayApplication(EllemexApplicationId applicationId, IntPtr parentWindow, string arguments,
                                               string workingDirectory, WebLinkId webLinkId, ref bool allowed)
        {
            allowed = false;
            return false;
        }

        public void Dispose()
        {
        }
    }
}
