/*
 * Handler signature for ISimpleIpc.MessageReceived, passing the sender and ISimpleIpcEventArgs.
 */
namespace Ellemex.Framework.SmmContracts
{
    public delegate void IpcMessageReceivedEventHandler(object sender, ISimpleIpcEventArgs eventArguments);
}
