/*
 * Stores, retrieves and deletes IPropertyContainer data keyed by SharedObjectId, and reads or
 * writes a data version held in a container, where TryGetDataVersion's bool result tells whether
 * one was found. It is IDisposable, so callers dispose it when done.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("C3DFFA5B-8FE6-4314-ADB0-B2A63116AE59")]
    public interface ISharedDataStore : IDisposable
    {        
        IPropertyContainer Retrieve(SharedObjectId sharedObjectId);
        void Store(SharedObjectId sharedObjectId, IPropertyContainer data);
        void Delete(SharedObjectId sharedObjectId);
        bool TryGetDataVersion(IPropertyContainer data, out int dataVersion);
        void SetDataVersion(IPropertyContainer data, int dataVersion);
        short Version { get; }
    } 
}
