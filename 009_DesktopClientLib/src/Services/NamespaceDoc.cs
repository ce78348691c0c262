namespace DesktopClientLib.Services
{
    /// <summary>
    /// The namespace 'DesktopClientLib.Services' contains global types for HTTP client.
    /// </summary>
    class NamespaceDoc
    {
    }
}
