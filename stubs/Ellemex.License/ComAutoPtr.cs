// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// ComAutoPtr<T>: owns a COM interface pointer and releases the object on Dispose.

using System;
using System.Runtime.InteropServices;

namespace Ellemex.License
{
    public sealed class ComAutoPtr<T> : IDisposable where T : class
    {
        public ComAutoPtr(T pointer)
        {
            Pointer = pointer;
        }

        public T Pointer { get; private set; }

        public void Dispose()
        {
            if (Pointer != null && Marshal.IsComObject(Pointer))
                Marshal.ReleaseComObject(Pointer);
            Pointer = null;
        }
    }
}
