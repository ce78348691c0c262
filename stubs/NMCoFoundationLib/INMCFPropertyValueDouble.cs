// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueDouble, a property value of
// type Double.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueDouble
    {
        void Set(double value);
    }
}
