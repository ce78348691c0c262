#if !debug
namespace PlaybackLibrary
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    public class AutoComPtr<T> : DisposableObject where T : class
    {
        #region Fields (1)

        private T ptr;

        #endregion

        #region Constructors (2)

        public AutoComPtr()
        {
            ptr = null;
        }

        public AutoComPtr(T comPtr)
        {
            if ((comPtr != null) && (!Marshal.IsComObject(comPtr)))
            {
                throw new ArgumentException("must be com object!!!!");
            }
            ptr = comPtr;
        }

        #endregion

        #region Properties (1)

        public T Ptr
        {
            get { return ptr; }
        }

        #endregion

        #region Methods (4)

        // Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                var oldPtr = Interlocked.Exchange(ref ptr, null);
                if (oldPtr != null)
                {
                    Marshal.ReleaseComObject(oldPtr);
                    oldPtr = null;
                }
            }

            base.Dispose(disposing);
        }


        public T Detach()
        {
            return Interlocked.Exchange(ref ptr, null);
        }


        public void Attach(T pointerToAttach)
        {
            pointerToAttach = Interlocked.Exchange(ref ptr, pointerToAttach);
            if (pointerToAttach != null)
            {
                Marshal.ReleaseComObject(pointerToAttach);
            }
        }

        #endregion
    }
}
#endif
