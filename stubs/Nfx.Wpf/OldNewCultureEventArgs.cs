// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// OldNewCultureEventArgs: the UI culture change EllemexApplication reports, with the new culture.

using System.Globalization;

namespace Ellemex.Framework.Wpf
{
    public class OldNewCultureEventArgs : UICultureChangedEventArgs
    {
        public OldNewCultureEventArgs(CultureInfo newCulture)
        {
            NewCulture = newCulture;
        }

        public CultureInfo NewCulture { get; private set; }
    }
}
