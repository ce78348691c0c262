using System.Diagnostics;
using System.Windows.Forms;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// Shuts the computer down or hibernates it when the job stack has finished.
    /// </summary>
    public static class PowerStateManager
    {
        public static void ShutDownComputer()
        {
            Process.Start(new ProcessStartInfo("shutdown", "/s /t 0") { CreateNoWindow = true, UseShellExecute = false });
        }

        public static void HibernateComputer()
        {
            Application.SetSuspendState(PowerState.Hibernate, false, false);
        }
    }
}
