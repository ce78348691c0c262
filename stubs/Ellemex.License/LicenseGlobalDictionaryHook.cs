// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// LicenseGlobalDictionaryHook: holds the resource dictionary the application policy fills with the
// licence's global values, for the licence library's own windows.

using System.Windows;

namespace Ellemex.License
{
    public static class LicenseGlobalDictionaryHook
    {
        public static ResourceDictionary Dictionary { get; set; }
    }
}
