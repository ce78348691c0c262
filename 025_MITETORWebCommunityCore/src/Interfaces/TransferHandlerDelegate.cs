/*
 * Signature for transfer progress events; it carries the sender and a TransferEventArgs.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using MITETOR.WebCommunity.Core.Model;

    public delegate void TransferHandlerDelegate(object sender, TransferEventArgs args);
}
