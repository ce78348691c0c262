namespace MiniHub.Helper
{
    using Ellemex.License;

    /// <summary>
    /// The MiniHub's own licence set-up for the out-of-process (Oops) calls: Initialize opens the
    /// MiniHub's licence for them, Cleanup lets it go again. The licence answers what it answers for
    /// the application itself.
    /// </summary>
    internal static class OopsLicenseSetup
    {
        private static IApplicationLicense license;

        public static void Initialize()
        {
            Cleanup();
            license = Global.CheckAndInitLicense(App.AppId);
        }

        public static void Cleanup()
        {
            if (license != null)
            {
                license.Dispose();
                license = null;
            }
        }
    }
}
