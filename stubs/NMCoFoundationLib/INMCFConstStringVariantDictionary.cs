// Stand-in for the native NMCoFoundation component's COM interop: INMCFConstStringVariantDictionary,
// the read-only view of a native string-to-VARIANT dictionary.
namespace NMCoFoundationLib
{
    public interface INMCFConstStringVariantDictionary
    {
        INMCFStringVariantDictionaryEnumerator GetEnumerator();
        object GetValue(string key);
    }
}
