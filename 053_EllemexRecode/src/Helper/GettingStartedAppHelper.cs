using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Starts the suite's getting started application (the "SGA"), which is installed beside
    /// Recode; the Get Started entry is offered only when it is there.
    /// </summary>
    public static class GettingStartedAppHelper
    {
        private const string GettingStartedAppFileName = "GettingStarted.exe";

        private static string AppPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GettingStartedAppFileName); }
        }

        public static bool IsAvailable
        {
            get { return File.Exists(AppPath); }
        }

        /// <summary>
        /// Starts the getting started application; userRequested tells it that the user chose it
        /// from the menu rather than at the first start.
        /// </summary>
        public static void RunSGA(bool userRequested)
        {
            if (!IsAvailable)
            {
                return;
            }
            try
            {
                Process.Start(AppPath, userRequested ? "/user" : string.Empty);
            }
            catch (Win32Exception ex)
            {
                Logger.Error("Starting the getting started application failed", ex);
            }
        }
    }
}
