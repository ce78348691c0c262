// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ScriptObject: the object that a page shown in the host's web browser controls reaches as
// window.external; no caller uses a member of it.

using System.Runtime.InteropServices;

namespace Elnolin.Sdk.ViewModels
{
    [ComVisible(true)]
    public class ScriptObject
    {
    }
}
