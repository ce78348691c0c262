/*
 * Maps .NET subscriptions to the six IAutoUpdateEvents2 events onto one COM connection point. Each
 * add looks up the connection point on first use, creates a new sink helper, advises it and keeps
 * the returned cookie. Each remove finds the first helper holding that delegate, unadvises it by
 * its cookie and drops it. All six events share one helper list and one connection point, which
 * are released only when the last helper of any event is removed, and the next add looks them up
 * again. Every add and remove locks the provider instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace AlleNex.Interop
{
	internal sealed partial class IAutoUpdateEvents2_EventProvider : IAutoUpdateEvents2_Event, IDisposable
	{
		/// <summary>
		/// Held weakly so the provider does not keep the event source alive; if the container has
		/// been collected, Target is null and Init throws a NullReferenceException.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		/// <summary>
		/// One sink helper per subscription, in subscription order; null before the first add and
		/// again after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Runs only while m_ConnectionPoint is null, and it replaces the helper list with a new
		/// empty one.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			// riid is the id of the outgoing interface whose connection point is requested from
			// the container.
			Guid riid = new Guid(new byte[16]
			{
				5,
				189,
				112,
				138,
				91,
				92,
				162,
				76,
				177,
				144,
				28,
				38,
				118,
				120,
				180,
				208
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out ppCP);
			// If FindConnectionPoint throws, neither field is set and the caller never reaches
			// Advise.
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Adding the same handler twice creates two helpers and two advises, so it must also be
		/// removed twice.
		/// </summary>
		public void add_GetClientContext(IAutoUpdateEvents2_GetClientContextEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper = new IAutoUpdateEvents2_SinkHelper();
				int pdwCookie = 0;
				// Advise returns the cookie that Unadvise needs later; if Advise throws, nothing
				// is added to the list.
				m_ConnectionPoint.Advise(iAutoUpdateEvents2_SinkHelper, out pdwCookie);
				iAutoUpdateEvents2_SinkHelper.m_dwCookie = pdwCookie;
				iAutoUpdateEvents2_SinkHelper.m_GetClientContextDelegate = handler;
				m_aEventSinkHelpers.Add(iAutoUpdateEvents2_SinkHelper);
			}
		}

		/// <summary>
		/// A linear scan from the front finds the first helper whose GetClientContext delegate
		/// equals handler (same target and method); helpers for other events have this field null
		/// and are skipped. If there is no match or no list, the method returns with nothing
		/// changed.
		/// </summary>
		public void remove_GetClientContext(IAutoUpdateEvents2_GetClientContextEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				// count is taken before RemoveAt, so count <= 1 means the list has just become
				// empty.
				int count = m_aEventSinkHelpers.Count;
				int num = 0;
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper;
				while (true)
				{
					if (num < count)
					{
						iAutoUpdateEvents2_SinkHelper = (IAutoUpdateEvents2_SinkHelper)m_aEventSinkHelpers[num];
						if (iAutoUpdateEvents2_SinkHelper.m_GetClientContextDelegate != null && iAutoUpdateEvents2_SinkHelper.m_GetClientContextDelegate.Equals(handler))
						{
							break;
						}
						num++;
						continue;
					}
					return;
				}
				// The entry leaves the list before Unadvise runs, so if Unadvise throws, the
				// helper is already gone.
				m_aEventSinkHelpers.RemoveAt(num);
				m_ConnectionPoint.Unadvise(iAutoUpdateEvents2_SinkHelper.m_dwCookie);
				// Example: with one subscription, count is 1, so the connection point is released
				// and both fields are nulled, and the next add calls Init again; with three
				// subscriptions, count is 3 and only this cookie is unadvised.
				if (count <= 1)
				{
					// Releases the runtime wrapper's reference to the connection point now instead
					// of waiting for garbage collection.
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}

		/// <summary>
		/// Same steps as add_GetClientContext, but the handler goes into the OnStateChanged2 slot.
		/// </summary>
		public void add_OnStateChanged2(IAutoUpdateEvents2_OnStateChanged2EventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper = new IAutoUpdateEvents2_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iAutoUpdateEvents2_SinkHelper, out pdwCookie);
				iAutoUpdateEvents2_SinkHelper.m_dwCookie = pdwCookie;
				iAutoUpdateEvents2_SinkHelper.m_OnStateChanged2Delegate = handler;
				m_aEventSinkHelpers.Add(iAutoUpdateEvents2_SinkHelper);
			}
		}

		/// <summary>
		/// Matches on the OnStateChanged2 delegate; because the list is shared, this can release
		/// the connection point used by every event.
		/// </summary>
		public void remove_OnStateChanged2(IAutoUpdateEvents2_OnStateChanged2EventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				int num = 0;
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper;
				while (true)
				{
					if (num < count)
					{
						iAutoUpdateEvents2_SinkHelper = (IAutoUpdateEvents2_SinkHelper)m_aEventSinkHelpers[num];
						if (iAutoUpdateEvents2_SinkHelper.m_OnStateChanged2Delegate != null && iAutoUpdateEvents2_SinkHelper.m_OnStateChanged2Delegate.Equals(handler))
						{
							break;
						}
						num++;
						continue;
					}
					return;
				}
				m_aEventSinkHelpers.RemoveAt(num);
				m_ConnectionPoint.Unadvise(iAutoUpdateEvents2_SinkHelper.m_dwCookie);
				if (count <= 1)
				{
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}

		/// <summary>
		/// Same steps, with the handler stored in the OnProgressInit2 slot.
		/// </summary>
		public void add_OnProgressInit2(IAutoUpdateEvents2_OnProgressInit2EventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper = new IAutoUpdateEvents2_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iAutoUpdateEvents2_SinkHelper, out pdwCookie);
				iAutoUpdateEvents2_SinkHelper.m_dwCookie = pdwCookie;
				iAutoUpdateEvents2_SinkHelper.m_OnProgressInit2Delegate = handler;
				m_aEventSinkHelpers.Add(iAutoUpdateEvents2_SinkHelper);
			}
		}

		/// <summary>
		/// Matches only on the OnProgressInit2 delegate.
		/// </summary>
		public void remove_OnProgressInit2(IAutoUpdateEvents2_OnProgressInit2EventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				int num = 0;
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper;
				while (true)
				{
					if (num < count)
					{
						iAutoUpdateEvents2_SinkHelper = (IAutoUpdateEvents2_SinkHelper)m_aEventSinkHelpers[num];
						if (iAutoUpdateEvents2_SinkHelper.m_OnProgressInit2Delegate != null && iAutoUpdateEvents2_SinkHelper.m_OnProgressInit2Delegate.Equals(handler))
						{
							break;
						}
						num++;
						continue;
					}
					return;
				}
				m_aEventSinkHelpers.RemoveAt(num);
				m_ConnectionPoint.Unadvise(iAutoUpdateEvents2_SinkHelper.m_dwCookie);
				if (count <= 1)
				{
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}

		/// <summary>
		/// Same steps, with the handler stored in the OnProgressFinish2 slot.
		/// </summary>
		public void add_OnProgressFinish2(IAutoUpdateEvents2_OnProgressFinish2EventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper = new IAutoUpdateEvents2_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iAutoUpdateEvents2_SinkHelper, out pdwCookie);
				iAutoUpdateEvents2_SinkHelper.m_dwCookie = pdwCookie;
				iAutoUpdateEvents2_SinkHelper.m_OnProgressFinish2Delegate = handler;
				m_aEventSinkHelpers.Add(iAutoUpdateEvents2_SinkHelper);
			}
		}

		/// <summary>
		/// Matches only on the OnProgressFinish2 delegate.
		/// </summary>
		public void remove_OnProgressFinish2(IAutoUpdateEvents2_OnProgressFinish2EventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				int num = 0;
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper;
				while (true)
				{
					if (num < count)
					{
						iAutoUpdateEvents2_SinkHelper = (IAutoUpdateEvents2_SinkHelper)m_aEventSinkHelpers[num];
						if (iAutoUpdateEvents2_SinkHelper.m_OnProgressFinish2Delegate != null && iAutoUpdateEvents2_SinkHelper.m_OnProgressFinish2Delegate.Equals(handler))
						{
							break;
						}
						num++;
						continue;
					}
					return;
				}
				m_aEventSinkHelpers.RemoveAt(num);
				m_ConnectionPoint.Unadvise(iAutoUpdateEvents2_SinkHelper.m_dwCookie);
				if (count <= 1)
				{
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}

		/// <summary>
		/// Same steps, with the handler stored in the OnProgress2 slot.
		/// </summary>
		public void add_OnProgress2(IAutoUpdateEvents2_OnProgress2EventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper = new IAutoUpdateEvents2_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iAutoUpdateEvents2_SinkHelper, out pdwCookie);
				iAutoUpdateEvents2_SinkHelper.m_dwCookie = pdwCookie;
				iAutoUpdateEvents2_SinkHelper.m_OnProgress2Delegate = handler;
				m_aEventSinkHelpers.Add(iAutoUpdateEvents2_SinkHelper);
			}
		}

		/// <summary>
		/// Matches only on the OnProgress2 delegate.
		/// </summary>
		public void remove_OnProgress2(IAutoUpdateEvents2_OnProgress2EventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				int num = 0;
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper;
				while (true)
				{
					if (num < count)
					{
						iAutoUpdateEvents2_SinkHelper = (IAutoUpdateEvents2_SinkHelper)m_aEventSinkHelpers[num];
						if (iAutoUpdateEvents2_SinkHelper.m_OnProgress2Delegate != null && iAutoUpdateEvents2_SinkHelper.m_OnProgress2Delegate.Equals(handler))
						{
							break;
						}
						num++;
						continue;
					}
					return;
				}
				m_aEventSinkHelpers.RemoveAt(num);
				m_ConnectionPoint.Unadvise(iAutoUpdateEvents2_SinkHelper.m_dwCookie);
				if (count <= 1)
				{
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}

		/// <summary>
		/// Same steps, with the handler stored in the OnError2 slot.
		/// </summary>
		public void add_OnError2(IAutoUpdateEvents2_OnError2EventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper = new IAutoUpdateEvents2_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iAutoUpdateEvents2_SinkHelper, out pdwCookie);
				iAutoUpdateEvents2_SinkHelper.m_dwCookie = pdwCookie;
				iAutoUpdateEvents2_SinkHelper.m_OnError2Delegate = handler;
				m_aEventSinkHelpers.Add(iAutoUpdateEvents2_SinkHelper);
			}
		}

		/// <summary>
		/// Matches only on the OnError2 delegate.
		/// </summary>
		public void remove_OnError2(IAutoUpdateEvents2_OnError2EventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				int num = 0;
				IAutoUpdateEvents2_SinkHelper iAutoUpdateEvents2_SinkHelper;
				while (true)
				{
					if (num < count)
					{
						iAutoUpdateEvents2_SinkHelper = (IAutoUpdateEvents2_SinkHelper)m_aEventSinkHelpers[num];
						if (iAutoUpdateEvents2_SinkHelper.m_OnError2Delegate != null && iAutoUpdateEvents2_SinkHelper.m_OnError2Delegate.Equals(handler))
						{
							break;
						}
						num++;
						continue;
					}
					return;
				}
				m_aEventSinkHelpers.RemoveAt(num);
				m_ConnectionPoint.Unadvise(iAutoUpdateEvents2_SinkHelper.m_dwCookie);
				if (count <= 1)
				{
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}

		/// <summary>
		/// Keeps only a weak reference and looks up no connection point until the first add; the
		/// cast throws InvalidCastException if the object is not an IConnectionPointContainer.
		/// </summary>
		public IAutoUpdateEvents2_EventProvider(object ContainerIUnknown)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)ContainerIUnknown, false);
		}

		/// <summary>
		/// Invoking object.Finalize through reflection dispatches virtually, so any Finalize
		/// override of this class runs now; SuppressFinalize then stops the garbage collector from
		/// running it a second time.
		/// </summary>
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
