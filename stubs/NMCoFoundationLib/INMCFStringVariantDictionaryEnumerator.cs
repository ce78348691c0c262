// Stand-in for the native NMCoFoundation component's COM interop: INMCFStringVariantDictionaryEnumerator,
// the forward-only enumerator over the key/value pairs of a native string-to-VARIANT dictionary
// (values come through as boxed objects).
namespace NMCoFoundationLib
{
    public interface INMCFStringVariantDictionaryEnumerator
    {
        bool MoveNext();
        string GetKey();
        object GetValue();
    }
}
