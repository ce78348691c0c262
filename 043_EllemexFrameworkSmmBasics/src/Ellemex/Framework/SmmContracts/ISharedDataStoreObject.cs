/*
 * COM-visible contract for an object that stores and retrieves shared data, with version numbers
 * and a change event.
 */
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("61756ABD-F362-4F52-95A1-BBBA0CA85F5A")]
    public interface ISharedDataStoreObject
    {
        void Store();
        void Retrieve();

        event SharedDataChangedEventHandler DataChanged;
        int DataVersion { get; }
        int FreshDataVersion { get; }
    }
}
