/*
 * Dual COM event interface, so COM clients can receive MessageReceived with the same sender and
 * ISimpleIpcEventArgs as .NET handlers.
 */
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("0EBD4998-48AA-47AA-BE05-10E0A2C6A536")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISimpleIpcEvents
    {
        void MessageReceived(object sender, ISimpleIpcEventArgs args);
    }
}
