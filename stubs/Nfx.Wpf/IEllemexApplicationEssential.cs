// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// IEllemexApplicationEssential: what the framework libraries need of the running application.

using System.Globalization;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf
{
    public interface IEllemexApplicationEssential
    {
        string Name { get; }
        IApplicationPolicy ApplicationPolicy { get; }
        CultureInfo UICulture { get; }
    }
}
