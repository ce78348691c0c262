namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System;
    using System.Runtime.InteropServices.ComTypes;
    using MITETOR.WebCommunity.Core.Model;

    /// <summary>
    /// A read-only COM stream supporting transfer events and canceling
    /// </summary>
    public interface ITransferStream: IStream
    {
        /// <summary>
        /// A predicate that will be used before each transfer is done
        /// </summary>
        Predicate<object> CanDoTransfer { get; set; }

        /// <summary>
        /// Raised as a transfer starts, finishes or is aborted.
        /// </summary>
        event Action OnTransferStarted;

        event Action OnTransferFinished;

        event Action OnTransferAborted;

        /// <summary>
        /// Raised while data moves, with progress held in TransferEventArgs.
        /// </summary>
        event TransferHandlerDelegate OnTransferProgress;
    }
}
