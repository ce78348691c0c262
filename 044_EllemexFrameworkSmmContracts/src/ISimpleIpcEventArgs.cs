/*
 * Data passed to MessageReceived handlers: the sending endpoint's id, the message, and the channel
 * as a Guid rather than a name.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("FBE61C6A-8040-4F6a-AB21-5174C9EFD92E")]
    public interface ISimpleIpcEventArgs
    {
        int SenderId { get; }
        SimpleIpcMessage Message { get; }
        Guid ChannelId { get; }
    }
}
