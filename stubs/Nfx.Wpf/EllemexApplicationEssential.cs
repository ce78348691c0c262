// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// EllemexApplicationEssential: the running application as IEllemexApplicationEssential (null when
// the program is not built on EllemexApplication).

using System.Windows;

namespace Ellemex.Framework.Wpf
{
    public static class EllemexApplicationEssential
    {
        public static IEllemexApplicationEssential Current
        {
            get { return Application.Current as IEllemexApplicationEssential; }
        }
    }
}
