// Stand-in for the native authoring engine's COM interop (NAE), which builds disc menus. The engine is
// native and not installed here; the callers get its objects from the host, so only the interfaces
// they call are declared.
// IAEParser: applies a menu template file to an authoring project.
namespace NAE
{
    public interface IAEParser
    {
        void ApplyTemplate(string templateFile, AEProject project);
    }
}
