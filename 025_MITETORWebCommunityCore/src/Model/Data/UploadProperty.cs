/*
 * Keys for the optional metadata map that IWebUploadManager.Upload accepts.
 */
namespace MITETOR.WebCommunity.Core.Model.Data
{
    public enum UploadProperty
    {
        Title = 0,
        Description,
        Keywords,
        Category,
        Privacy,
        Language,
    }
}
