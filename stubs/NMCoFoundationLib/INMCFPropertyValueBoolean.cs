// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueBoolean, a property value of
// type Boolean.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueBoolean
    {
        void Set(bool value);
    }
}
