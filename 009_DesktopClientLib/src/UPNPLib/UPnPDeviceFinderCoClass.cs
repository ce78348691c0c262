// Stand-in for the Windows UPnP device finder coclass (UPNPLib.UPnPDeviceFinder, CLSID
// E2085F28-FEB7-404A-B8E7-E659BDEAAA02, upnp.dll), a native COM component that is not here.
// It sits beside the hand-declared interfaces it implements. It finds no device: a started
// search completes at once through the caller's callback, as an SSDP search that got no answer.
using System.Collections.Generic;
using System.Threading;

namespace UPNPLib
{
	public class UPnPDeviceFinder : IUPnPDeviceFinder
	{
		private readonly Dictionary<int, object> mFinds = new Dictionary<int, object>();
		private int mLastFind;

		public int CreateAsyncFind(string bstrTypeURI, uint dwFlags, object punkDeviceFinderCallback)
		{
			lock (mFinds)
			{
				mFinds[++mLastFind] = punkDeviceFinderCallback;
				return mLastFind;
			}
		}

		public void StartAsyncFind(int lFindData)
		{
			object callback;
			lock (mFinds)
			{
				mFinds.TryGetValue(lFindData, out callback);
			}
			DesktopClientLib.DeviceFinder.DeviceFinder.IUPnPDeviceFinderCallback finderCallback =
				callback as DesktopClientLib.DeviceFinder.DeviceFinder.IUPnPDeviceFinderCallback;
			if (finderCallback != null)
			{
				ThreadPool.QueueUserWorkItem(state => finderCallback.SearchComplete(lFindData));
			}
		}

		public void CancelAsyncFind(int lFindData)
		{
			lock (mFinds)
			{
				mFinds.Remove(lFindData);
			}
		}
	}
}
