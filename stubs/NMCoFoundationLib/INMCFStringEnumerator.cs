// Stand-in for the native NMCoFoundation component's COM interop: INMCFStringEnumerator,
// the forward-only enumerator over a native list of strings.
namespace NMCoFoundationLib
{
    public interface INMCFStringEnumerator
    {
        bool MoveNext();
        string GetCurrent();
    }
}
