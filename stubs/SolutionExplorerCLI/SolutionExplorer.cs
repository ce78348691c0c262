// Stand-in for SolutionExplorerCLI, the C++/CLI wrapper of the native Solution Explorer that knows
// which suite applications are installed, where, and in which languages. The installation
// registry is the native component's: the stand-in knows only the running program, installed
// where its program file is, in its own version and languages; no other application is installed.
// SolutionExplorer: the running program (the application id the factory was given) is the one
// installed application. Its program file is the entry assembly, its version that assembly's, its
// languages en-US (the language the programs are written in) and the cultures of the program's
// satellite assemblies beside it; its current language is the user's UI language when installed,
// else en-US. The product line is the suite's one (045's location table).

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace SolutionExplorerCLI
{
    public class SolutionExplorer
    {
        private const string ProductLine = "Ellemex";
        private const string WrittenLanguage = "en-US";

        private readonly int runningApplicationId;
        private readonly ApplicationInstallationInfo runningApplication;

        internal SolutionExplorer(int runningApplicationId)
        {
            this.runningApplicationId = runningApplicationId;
            runningApplication = FindRunningApplication();
        }

        public bool IsInstalledApp(int applicationId)
        {
            return applicationId == runningApplicationId;
        }

        public int[] EnumerateInstalledAppIDs()
        {
            return new[] { runningApplicationId };
        }

        /// <summary>The installation of the application, null when it is not installed.</summary>
        public ApplicationInstallationInfo this[int applicationId]
        {
            get { return IsInstalledApp(applicationId) ? runningApplication : null; }
        }

        private static ApplicationInstallationInfo FindRunningApplication()
        {
            Assembly program = Assembly.GetEntryAssembly();
            string path = program != null ? program.Location : null;
            string version = program != null ? program.GetName().Version.ToString() : null;

            List<string> languages = new List<string> { WrittenLanguage };
            if (!string.IsNullOrEmpty(path))
            {
                string satellite = Path.GetFileNameWithoutExtension(path) + ".resources.dll";
                foreach (string folder in Directory.GetDirectories(Path.GetDirectoryName(path)))
                {
                    string culture = Path.GetFileName(folder);
                    if (File.Exists(Path.Combine(folder, satellite)) && !languages.Exists(l => SameName(l, culture)))
                        languages.Add(culture);
                }
            }

            string userLanguage = CultureInfo.CurrentUICulture.Name;
            string currentLanguage = languages.Find(l => SameName(l, userLanguage)) ?? WrittenLanguage;
            return new ApplicationInstallationInfo(ProductLine, version, path, languages.ToArray(), currentLanguage);
        }

        private static bool SameName(string language, string other)
        {
            return string.Equals(language, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}
