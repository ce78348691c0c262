// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueTypeRegistry, the registry that creates
// property values of a native container by their type names ("NMCF.PVT.String" …).
namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueTypeRegistry
    {
        object CreateInstanceOfType(string typeName);
    }
}
