// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// CWebLinkAdapter: the link table is part of the licence library's own data, which the stand-in
// does not have: no link resolves (GetURL gives null), so OpenPage opens nothing.

using System.Globalization;

namespace Ellemex.License
{
    public class CWebLinkAdapter : IWebLink
    {
        public CWebLinkAdapter(WebLinkId linkId, CultureInfo culture)
        {
        }

        public string GetURL()
        {
            return null;
        }

        public void OpenPage()
        {
        }

        public void Dispose()
        {
        }
    }
}
