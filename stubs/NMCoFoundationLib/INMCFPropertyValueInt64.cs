// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueInt64, a property value of
// type Int64.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueInt64
    {
        void Set(long value);
    }
}
