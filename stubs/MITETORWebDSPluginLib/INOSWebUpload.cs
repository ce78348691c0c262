// Stand-in for the native MITETOR web plug-in's COM interop: INOSWebUpload, uploads a file or
// a COM stream to the selected provider; false means failed (see INOSWebErrorInfo).
using System.Runtime.InteropServices.ComTypes;

namespace MITETORWebDSPluginLib
{
    public interface INOSWebUpload
    {
        bool UploadStream(IStream stream, string fileName);

        bool Upload(string fileName);
    }
}
