// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// IEllemexApplication: the licence's view of the running application (start, main window, exit).

using System;
using System.Globalization;

namespace Ellemex.License
{
    public interface IEllemexApplication : IDisposable
    {
        OnAppStart_Status OnAppStart(EllemexApplicationId applicationId, EllemexApplicationFlags appFlags,
                                     LicenseInitFlags initFlags, IntPtr parentWindow, CultureInfo culture);
        bool OnShowMainWindow(IntPtr mainWindow);
        void OnCloseMainWindow(IntPtr mainWindow);
        void OnAppExit();
        bool SetAdvrCntrLanguage(CultureInfo culture);
        bool CheckAndDisplayApplication(EllemexApplicationId applicationId, IntPtr parentWindow, string arguments,
                                        string workingDirectory, WebLinkId webLinkId, ref bool allowed);
    }
}
