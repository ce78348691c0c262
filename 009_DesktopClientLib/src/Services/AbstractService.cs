namespace DesktopClientLib.Services
{
    /// <summary>
    /// Common base of the generated service bindings; each binding holds only static operations.
    /// </summary>
    public abstract class AbstractService
    {
    }
}
