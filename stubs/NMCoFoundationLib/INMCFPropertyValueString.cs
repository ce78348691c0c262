// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueString, a property value of
// type String.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueString
    {
        void Set(string value);
    }
}
