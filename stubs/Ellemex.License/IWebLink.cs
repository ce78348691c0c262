// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// IWebLink: a web link the licence library resolves; OpenPage shows it in the browser.

using System;

namespace Ellemex.License
{
    public interface IWebLink : IDisposable
    {
        string GetURL();

        void OpenPage();
    }
}
