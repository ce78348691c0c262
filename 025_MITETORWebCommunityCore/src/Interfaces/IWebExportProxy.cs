/*
 * An IWebProxy that also exposes an upload manager.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    public interface IWebExportProxy : IWebProxy
    {
        IWebUploadManager UploadManager { get; }
    }
}
