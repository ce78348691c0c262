// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyContainer2, the typed
// get and set calls of a native property container.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyContainer2 : INMCFPropertyContainer
    {
        string GetString(string id);
        void SetString(string id, string value);
        int GetLong(string id);
        void SetLong(string id, int value);
        object GetBytes(string id);
    }
}
