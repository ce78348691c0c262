// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IAppPluginsLoading: exported by the host; tells whether every plug-in has been started.

using System;

namespace Elnolin.Sdk
{
    public interface IAppPluginsLoading
    {
        bool IsPluginsLoadingCompleted { get; }

        event EventHandler PluginsLoadingCompleted;
    }
}
