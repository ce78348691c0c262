// Stand-in for the native MITETOR web plug-in's COM interop: INOSWebErrorInfo, the text of the
// last failure.
namespace MITETORWebDSPluginLib
{
    public interface INOSWebErrorInfo
    {
        string ErrorMessage { get; }
    }
}
