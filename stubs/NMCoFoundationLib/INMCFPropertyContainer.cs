// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyContainer, a native
// container of named property values.
namespace NMCoFoundationLib
{
    public interface INMCFPropertyContainer
    {
        void SetProperty(string id, object value);
        INMCFPropertyValueTypeRegistry GetPropertyValueTypeRegistry();
    }
}
