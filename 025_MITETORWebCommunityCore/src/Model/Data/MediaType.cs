/*
 * Media categories. Unknown is zero, so it is the default value.
 */
namespace MITETOR.WebCommunity.Core.Model.Data
{
    public enum MediaType
    {
        Unknown = 0,
        Video,
        Audio,
        Image
    }
}
