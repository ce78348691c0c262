/*
 * Disposable IPC endpoint on a named channel: Broadcast sends a SimpleIpcMessage, MessageReceived
 * delivers incoming ones, and SenderId identifies this endpoint.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("E70963CD-2AFE-423f-A2A9-2EE163FAF855")]
    public interface ISimpleIpc : IDisposable
    {
        void Broadcast(SimpleIpcMessage message);
        event IpcMessageReceivedEventHandler MessageReceived;
        // sender id of this endpoint
        int SenderId { get; }
        string ChannelName { get; }
    }
}
