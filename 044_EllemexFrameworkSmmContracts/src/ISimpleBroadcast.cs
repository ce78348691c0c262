/*
 * Sender-only contract: publishes one SimpleIpcMessage, with no receive event or sender id.
 */
namespace Ellemex.Framework.SmmContracts
{
    public interface ISimpleBroadcast
    {
        void Broadcast(SimpleIpcMessage message);
    }
}
