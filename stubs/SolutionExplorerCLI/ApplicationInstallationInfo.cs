// Stand-in for SolutionExplorerCLI, the C++/CLI wrapper of the native Solution Explorer that knows
// which suite applications are installed, where, and in which languages. The installation
// registry is the native component's: the stand-in knows only the running program, installed
// where its program file is, in its own version and languages; no other application is installed.
// ApplicationInstallationInfo: one installed application (here only the running program, see
// SolutionExplorer).

namespace SolutionExplorerCLI
{
    public class ApplicationInstallationInfo
    {
        private readonly string[] installedLanguages;
        private string currentLanguage;

        internal ApplicationInstallationInfo(string productLine, string version, string installationPath,
                                             string[] installedLanguages, string currentLanguage)
        {
            AppProductLine = productLine;
            AppVersion = version;
            InstallationPath = installationPath;
            this.installedLanguages = installedLanguages;
            this.currentLanguage = currentLanguage;
        }

        public string AppProductLine { get; }
        public string AppVersion { get; }

        /// <summary>Full path of the application's program file.</summary>
        public string InstallationPath { get; }

        /// <summary>Names of the UI languages installed with the application (e.g. "en-US").</summary>
        public string[] GetAppInstalledLanguages()
        {
            return installedLanguages;
        }

        public string GetAppCurrentLanguage()
        {
            return currentLanguage;
        }

        public void SetAppCurrentLanguage(string language)
        {
            currentLanguage = language;
        }
    }
}
