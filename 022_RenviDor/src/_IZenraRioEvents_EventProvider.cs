/*
 * Exposes the _IZenraRioEvents callbacks of a COM object as .NET events by managing
 * connection-point subscriptions. The constructor keeps only a weak reference to the container.
 * The first add_ call runs Init, which looks up the connection point and creates the sink list.
 * Each add_ advises a fresh _IZenraRioEvents_SinkHelper holding one handler. Each remove_
 * unadvises the first sink holding an equal delegate and, once the last sink is gone, releases the
 * connection point so a later add_ starts over with Init. All add and remove calls lock on the
 * instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace RenviDor
{
	internal sealed partial class _IZenraRioEvents_EventProvider : _IZenraRioEvents_Event, IDisposable
	{
		/// <summary>
		/// Weak, so this provider does not keep the COM container alive; Init reads Target and
		/// fails with a null reference once the container has been collected.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		/// <summary>
		/// Sinks currently advised, in subscription order; null before Init and again after the
		/// last one is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Doubles as the lazy-init flag: every add_ method calls Init whenever this is null.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// Interface ID of the events interface whose connection point is requested from the
			// container.
			Guid eventsGuid = new Guid(new byte[] { 87, 138, 40, 127, 252, 7, 45, 75, 178, 77, 6, 89, 220, 183, 109, 226 });
			((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref eventsGuid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new ArrayList();
		}

		public void add_PreLoadDrivesInfo(_IZenraRioEvents_PreLoadDrivesInfoEventHandler value)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IZenraRioEvents_SinkHelper sinkHelper = new _IZenraRioEvents_SinkHelper();
				int num = 0;
				// Advise must come before the sink is stored, because its cookie is known only
				// after this call; if Advise throws, nothing is added to the list.
				this.m_ConnectionPoint.Advise(sinkHelper, out num);
				sinkHelper.m_dwCookie = num;
				sinkHelper.m_PreLoadDrivesInfoDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

		public void remove_PreLoadDrivesInfo(_IZenraRioEvents_PreLoadDrivesInfoEventHandler value)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					// count is read before RemoveAt, so count == 1 below means the list held just
					// this sink and is now empty.
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IZenraRioEvents_SinkHelper item = (_IZenraRioEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Delegate.Equals compares type, target and method, so a handler added
						// twice has two sinks and needs two remove calls; break stops after the
						// first match.
						if (item.m_PreLoadDrivesInfoDelegate != null && item.m_PreLoadDrivesInfoDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
							if (count == 1)
							{
								// Releasing the connection point and nulling both fields returns
								// the provider to its initial state, so the next add_ call runs
								// Init again.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same steps as add_PreLoadDrivesInfo, but the handler goes into the PostLoadDrivesInfo
		/// slot; when an event reaches the advised sinks, those whose slot for it is null do
		/// nothing.
		/// </summary>
		public void add_PostLoadDrivesInfo(_IZenraRioEvents_PostLoadDrivesInfoEventHandler value)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IZenraRioEvents_SinkHelper sinkHelper = new _IZenraRioEvents_SinkHelper();
				int num = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out num);
				sinkHelper.m_dwCookie = num;
				sinkHelper.m_PostLoadDrivesInfoDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

		public void remove_PostLoadDrivesInfo(_IZenraRioEvents_PostLoadDrivesInfoEventHandler value)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IZenraRioEvents_SinkHelper item = (_IZenraRioEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (item.m_PostLoadDrivesInfoDelegate != null && item.m_PostLoadDrivesInfoDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public void add_UpdateContents(_IZenraRioEvents_UpdateContentsEventHandler value)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IZenraRioEvents_SinkHelper sinkHelper = new _IZenraRioEvents_SinkHelper();
				int num = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out num);
				sinkHelper.m_dwCookie = num;
				sinkHelper.m_UpdateContentsDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

		/// <summary>
		/// A handler that was never added, or a call while no sink exists, leaves the list and
		/// connection point unchanged.
		/// </summary>
		public void remove_UpdateContents(_IZenraRioEvents_UpdateContentsEventHandler value)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IZenraRioEvents_SinkHelper item = (_IZenraRioEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (item.m_UpdateContentsDelegate != null && item.m_UpdateContentsDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public void add_ImportExportJobStatus(_IZenraRioEvents_ImportExportJobStatusEventHandler value)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IZenraRioEvents_SinkHelper sinkHelper = new _IZenraRioEvents_SinkHelper();
				int num = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out num);
				sinkHelper.m_dwCookie = num;
				sinkHelper.m_ImportExportJobStatusDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

		public void remove_ImportExportJobStatus(_IZenraRioEvents_ImportExportJobStatusEventHandler value)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IZenraRioEvents_SinkHelper item = (_IZenraRioEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (item.m_ImportExportJobStatusDelegate != null && item.m_ImportExportJobStatusDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public void add_UPnPDeviceFound(_IZenraRioEvents_UPnPDeviceFoundEventHandler value)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_IZenraRioEvents_SinkHelper sinkHelper = new _IZenraRioEvents_SinkHelper();
				int num = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out num);
				sinkHelper.m_dwCookie = num;
				sinkHelper.m_UPnPDeviceFoundDelegate = value;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

		public void remove_UPnPDeviceFound(_IZenraRioEvents_UPnPDeviceFoundEventHandler value)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IZenraRioEvents_SinkHelper item = (_IZenraRioEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (item.m_UPnPDeviceFoundDelegate != null && item.m_UPnPDeviceFoundDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(item.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The cast throws InvalidCastException if container is not an IConnectionPointContainer;
		/// no connection point is looked up until the first subscription.
		/// </summary>
		public _IZenraRioEvents_EventProvider(object container)
		{
			this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)container, false);
		}

		/// <summary>
		/// Runs the instance's Finalize through reflection, then tells the garbage collector not to
		/// finalize it again.
		/// </summary>
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
