/*
 * Direction of a transfer. Unknown is zero, the default.
 */
namespace MITETOR.WebCommunity.Core.Model.Data
{
    public enum TransferType
    {
        Unknown = 0,
        Upload,
        Download
    }
}
