// Stand-in for the native NMCoFoundation component's COM interop: INMCFStringStringDictionaryEnumerator,
// the forward-only enumerator over the key/value pairs of a native string-to-string dictionary.
namespace NMCoFoundationLib
{
    public interface INMCFStringStringDictionaryEnumerator
    {
        bool MoveNext();
        string GetKey();
        string GetValue();
    }
}
