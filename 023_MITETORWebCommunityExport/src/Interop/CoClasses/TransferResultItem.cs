/*
 * Reports the outcome of one file's transfer: its file name, whether it succeeded and a message.
 * All three values are fixed at construction.
 */
using System.Runtime.InteropServices;
using MITETOR.WebCommunity.Export.Interop.Interfaces;

namespace MITETOR.WebCommunity.Export.Interop.CoClasses
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("3eb9cd9d-f05c-4479-a349-8ecc829e5f5d")]
    public class TransferResultItem : ITransferResultItem
    {
        public TransferResultItem(string fileName, bool transferSuccessful, string message)
        {
            FileName = fileName;
            TransferSuccessful = transferSuccessful;
            Message = message;
        }

        /// <summary>
        /// Protected setters mean only this class or a subclass can change the values after
        /// construction. There is no parameterless constructor.
        /// </summary>
        public string FileName { get; protected set; }

        public bool TransferSuccessful { get; protected set; }

        public string Message { get; protected set; }
    }
}
