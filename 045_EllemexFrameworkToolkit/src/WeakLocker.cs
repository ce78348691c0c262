using System;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Utility class which help cleanup access on key fields. DOES NOT LOCK
    /// the object. Simply checks if it has already been locked, and helps
    /// dispose the object. Intended use:
    /// <example>
    /// using(new WeakLocker(something)) {
    ///     HandleSomething(something);
    /// }
    /// </example>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class WeakLocker<T> : IDisposable
    {
        private static object mutex = new Object();
        private static HashSet<T> registry = new HashSet<T>();
        private T theT;

        public WeakLocker(T t)
        {
            theT = t;
            lock (mutex)
            {
               this.Owns = !registry.Contains(theT);
               if (this.Owns)
               {
                   registry.Add(theT);
               }
            }
        }

        public void Dispose()
        {
            if (this.Owns)
            {
                lock (mutex)
                {
                    registry.Remove(theT);
                }
            }
        }

        public bool Owns { get; private set; }
    }
}
