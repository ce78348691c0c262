// Stand-in for the native NMCoFoundation component's COM interop: INMCFPropertyValueComplex, a property value made of named
// members (date and time, dimension).
namespace NMCoFoundationLib
{
    public interface INMCFPropertyValueComplex
    {
        object GetMember(string memberName);
    }
}
