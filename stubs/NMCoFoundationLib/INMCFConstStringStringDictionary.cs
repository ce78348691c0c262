// Stand-in for the native NMCoFoundation component's COM interop: INMCFConstStringStringDictionary,
// the read-only view of a native string-to-string dictionary.
namespace NMCoFoundationLib
{
    public interface INMCFConstStringStringDictionary
    {
        string GetValue(string key);
        INMCFStringStringDictionaryEnumerator GetEnumerator();
    }
}
