/*
 * Tracks which values of T are in use by keeping a static count per value, shared by every
 * instance for the same T. The first locker created for a value owns it. Clones of an owning
 * locker also own it and add one to the count, and each owning Dispose takes one off, removing the
 * value at zero. Example: A owns k, then B = A.Clone() makes the count 2. After A.Dispose a new
 * locker for k still does not own it; after B.Dispose one would.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// <remarks>
    /// Significantly slower than normal weak locker.
    /// </remarks>
    /// </summary>
    /// <typeparam name="T">The type which needs synchronization.</typeparam>
    public sealed class ClonableWeakLocker<T> : IDisposable
    {
        private static object mutex = new Object();
        private static Dictionary<T, int> registry = new Dictionary<T, int>();
        private T theT;

        public ClonableWeakLocker(T t)
        {
            theT = t;
            lock (mutex)
            {
                this.Owns = !registry.ContainsKey(theT);
                if (this.Owns)
                {
                    registry[theT] = 1;
                }
            }
        }

        private ClonableWeakLocker(ClonableWeakLocker<T> proto)
        {
            theT = proto.theT;
            lock (mutex)
            {
                // A clone copies the prototype's ownership: clones of an owner raise the shared
                // count, and clones of a non-owner stay non-owners and leave the count alone.
                this.Owns = proto.Owns;
                if (this.Owns)
                {
                    registry[theT] = registry[theT] + 1;
                }
            }
        }

        public ClonableWeakLocker<T> Clone()
        {
            return new ClonableWeakLocker<T>(this);
        }

        public void Dispose()
        {
            lock (mutex)
            {
                if (this.Owns)
                {
                    // Non-owners never touch the registry, so only owning instances can bring the
                    // count to zero and free the value.
                    if ((registry[theT] = registry[theT] - 1) == 0)
                    {
                        registry.Remove(theT);
                    }
                }
            }
        }

        public bool Owns { get; private set; }
    }
}
