using System;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Use in a using block: construction increments the object's update counter, and disposal
    /// decrements it exactly once, even when Dispose is called repeatedly.
    /// </summary>
    class NestedUpdater : IDisposable
    {
        /// <summary>
        /// Constructor to mark an object as updating
        /// </summary>
        /// <param name="obj">Object to be marked as updating</param>
        public NestedUpdater(INestedUpdate obj)
        {
            UpdatableObject = obj;
            UpdatableObject.UpdateReferenceCounter++;
        }

        /// <summary>
        /// Removes updating count from object and disposes this object.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                UpdatableObject.UpdateReferenceCounter--;
            }
        }

        protected INestedUpdate UpdatableObject;
        protected bool          IsDisposed = false;
    }
}
