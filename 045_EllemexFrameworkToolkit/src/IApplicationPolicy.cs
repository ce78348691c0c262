using System;
using System.Globalization;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Identity and licence policy of the running application (generation, product line,
    /// application id, flavour). Changed is raised when these values change.
    /// </summary>
    public interface IApplicationPolicy
    {
        event EventHandler Changed;
        bool Initialize();
        bool Uninitialize();
        string GetGeneration();
        string GetProductLine();
        string GetApplicationId();
        string GetApplicationName();
        string GetProductName();
        ApplicationFlavour GetFlavour();
        CultureInfo FindAvailableCulture(string culture);
        bool LaunchHelp(CultureInfo startCulture);
        Uri GetLicenseWeblink(int linkId, CultureInfo ci);
        Object GetUnderlyingObject(string name);
    }
}
