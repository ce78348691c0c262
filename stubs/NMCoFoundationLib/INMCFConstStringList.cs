// Stand-in for the native NMCoFoundation component's COM interop: INMCFConstStringList,
// the read-only view of a native list of strings.
namespace NMCoFoundationLib
{
    public interface INMCFConstStringList
    {
        INMCFStringEnumerator GetEnumerator();
        int GetCount();
        string GetItem(int lIndex);
    }
}
