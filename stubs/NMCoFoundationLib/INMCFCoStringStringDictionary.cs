// Stand-in for the native NMCoFoundation component's COM interop: INMCFCoStringStringDictionary,
// the writable view of a native string-to-string dictionary.
namespace NMCoFoundationLib
{
    public interface INMCFCoStringStringDictionary : INMCFConstStringStringDictionary
    {
        void SetValue(string key, string value);
    }
}
