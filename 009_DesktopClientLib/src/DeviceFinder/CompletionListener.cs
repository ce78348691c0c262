/*
 * Counts down search-source completions and tells DeviceFinder once, when the last one arrives.
 */
using System;
using UPNPLib;

namespace DesktopClientLib.DeviceFinder
{
    class CompletionListener
    {    
        private int miStackCount;
        private DeviceFinder mDeviceFinder;
        private Object mMutex = new Object();

        public CompletionListener(DeviceFinder finder, int iStackCount)
        {
            miStackCount = iStackCount;
            mDeviceFinder = finder;
        }

        public void OnSearchCompleted()
        {
            bool fireLocalListener = false;
            lock (mMutex)
            {
                // Decremented under the lock so two completions arriving together can't both miss
                // zero; a start count of 2 fires on the second call only.
                if (--miStackCount == 0)
                {
                    fireLocalListener = true;
                }
            }

            if (fireLocalListener && mDeviceFinder != null)
            {
                mDeviceFinder.FireOnSearchCompleted();
            }
        }
    }
}
