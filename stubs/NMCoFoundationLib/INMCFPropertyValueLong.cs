// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueLong, a property value of
// type Long.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueLong
    {
        void Set(int value);
    }
}
