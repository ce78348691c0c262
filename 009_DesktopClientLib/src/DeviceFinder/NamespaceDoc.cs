/*
 * Empty class placed in the DeviceFinder namespace.
 */
namespace DesktopClientLib.DeviceFinder
{
    class NamespaceDoc
    {
    }
}
