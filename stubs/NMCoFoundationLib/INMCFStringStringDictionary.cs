// Stand-in for the native NMCoFoundation component's COM interop: INMCFStringStringDictionary,
// the full interface of a native string-to-string dictionary.
namespace NMCoFoundationLib
{
    public interface INMCFStringStringDictionary : INMCFCoStringStringDictionary
    {
    }
}
