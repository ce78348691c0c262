/*
 * Receives _IZenraRioEvents callbacks from a COM connection point and forwards each to its
 * delegate field, returning without action when that field is null. _IZenraRioEvents_EventProvider
 * creates one sink per subscribed handler and fills in one delegate and the Advise cookie. It
 * later matches on that delegate and uses the cookie to unadvise the sink.
 */
using System.Runtime.InteropServices;

namespace RenviDor
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IZenraRioEvents_SinkHelper : _IZenraRioEvents
	{
		public _IZenraRioEvents_PreLoadDrivesInfoEventHandler m_PreLoadDrivesInfoDelegate;
		public _IZenraRioEvents_PostLoadDrivesInfoEventHandler m_PostLoadDrivesInfoDelegate;
		public _IZenraRioEvents_UpdateContentsEventHandler m_UpdateContentsDelegate;
		public _IZenraRioEvents_ImportExportJobStatusEventHandler m_ImportExportJobStatusDelegate;
		public _IZenraRioEvents_UPnPDeviceFoundEventHandler m_UPnPDeviceFoundDelegate;
		/// <summary>
		/// Set by the event provider right after Advise and passed back to Unadvise when the
		/// handler is removed.
		/// </summary>
		public int m_dwCookie;

		public void PreLoadDrivesInfo()
		{
			if (m_PreLoadDrivesInfoDelegate != null)
			{
				m_PreLoadDrivesInfoDelegate();
				return;
			}
			else
			{
				return;
			}
		}
		
		public void PostLoadDrivesInfo(LoadDrivesInfoResult result)
		{
			if (m_PostLoadDrivesInfoDelegate != null)
			{
				m_PostLoadDrivesInfoDelegate(result);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void UpdateContents(long contentsId, long itemCount, long totalSize, long currentSize, bool completed)
		{
			if (m_UpdateContentsDelegate != null)
			{
				m_UpdateContentsDelegate(contentsId, itemCount, totalSize, currentSize, completed);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void ImportExportJobStatus(long jobId, long status, bool finished, string message)
		{
			if (m_ImportExportJobStatusDelegate != null)
			{
				m_ImportExportJobStatusDelegate(jobId, status, finished, message);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void UPnPDeviceFound()
		{
			if (m_UPnPDeviceFoundDelegate != null)
			{
				m_UPnPDeviceFoundDelegate();
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Internal, so only code in this assembly, such as the event provider, creates sinks; all
		/// delegates start null, so a new sink ignores every callback.
		/// </summary>
		internal _IZenraRioEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_PreLoadDrivesInfoDelegate = null;
			m_PostLoadDrivesInfoDelegate = null;
			m_UpdateContentsDelegate = null;
			m_ImportExportJobStatusDelegate = null;
			m_UPnPDeviceFoundDelegate = null;
		}
	}
}
