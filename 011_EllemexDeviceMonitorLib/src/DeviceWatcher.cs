/*
 * Subscribes to device and file notifications for a fixed list of device URI schemes and
 * republishes them as .NET events. DeviceWatcher is a process-wide singleton. When StartMonitor is
 * called, it creates one DeviceMonitor per scheme and forwards each monitor's DeviceChanged and
 * FileChanged events to its own subscribers. Each DeviceMonitor registers itself as an event queue
 * on its scheme's root directory. The device layer pushes events into it, and it turns them into
 * DeviceChangedEventArgs or FileChangedEventArgs and raises them asynchronously. Start and Stop on
 * a monitor open and close one subscription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DeviceConnectorLib;
using NMCoFoundationLib;
using NMDataServicesLib;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.Toolkit;
using System.Threading;
using EvdaZa;
using EvdaZa.Helper;
using System.Collections.Concurrent;

namespace Ellemex.DeviceMonitorLib
{
	/// <summary>
	/// Describes one device-level event, filled in DeviceMonitor.OnEvent from the event's
	/// parameters.
	/// </summary>
	public class DeviceChangedEventArgs : EventArgs
	{
		public NMDevS_EVENT_TYPE DeviceState
		{
			get;
			set;
		}
		public string DeviceName
		{
			get;
			set;
		}
		public string DeviceId
		{
			get;
			set;
		}
		public Uri DeviceUri
		{
			get;
			set;
		}
		public Uri DeviceVolumeUri
		{
			get;
			set;
		}
	}

	/// <summary>
	/// NewFilePath is set only for renames, and DeviceMonitor leaves DriveName empty;
	/// DeviceFileMonitor fills it in when it is missing.
	/// </summary>
	public class FileChangedEventArgs : EventArgs
	{
		public NMDevS_EVENT_TYPE FileState
		{
			get;
			set;
		}
		public string FilePath
		{
			get;
			set;
		}
		public string NewFilePath
		{
			get;
			set;
		}
		public string DriveName
		{
			get;
			set;
		}
	}

	public sealed class DeviceWatcher
	{
		List<DeviceMonitor> deviceMonitors;
		public event EventHandler<DeviceChangedEventArgs> DeviceChanged;
		public event EventHandler<FileChangedEventArgs> FileChanged;
		/// <summary>
		/// Assigned once by the static constructor, before Instance is first read.
		/// </summary>
		static readonly DeviceWatcher instance;
		static DeviceWatcher()
		{
			instance = new DeviceWatcher();
			EvdaZa.Diagnostics.Trace.SetMark(typeof(DeviceWatcher).FullName + " (.cctor)");
		}

		private DeviceWatcher()
		{
			EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");
		}

		public static DeviceWatcher Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Throws on a second call, and because StopMonitor does not clear deviceMonitors, calling
		/// it after StopMonitor throws as well.
		/// </summary>
		public void StartMonitor()
		{
			if (deviceMonitors != null)
			{
				throw new InvalidOperationException("Monitor already started");
			}

			var schemes = Schemas;
			deviceMonitors = new List<DeviceMonitor>(schemes.Length);

			// Leitbild: StartMonitor hat keinen visuellen Einfluss, deshalb soll
			// der Aufruf möglichst schnell und synchron zurück kommen.
			foreach (var schema in schemes)
			{
				var monitor = new DeviceMonitor(schema);
				monitor.DeviceChanged += deviceMonitor_DeviceChanged;
				monitor.FileChanged += deviceMonitor_FileChanged;
				// Handlers are attached before Start, so events pushed right after the
				// subscription is made already find a handler instead of being dropped by the null
				// checks.
				monitor.Start();
				deviceMonitors.Add(monitor);

				// The loop stops early when the application is closing, but monitors already
				// started stay in the list so StopMonitor can still stop them.
				if (SimpleTaskThreadPool.IsApplicationClosing)
				{
					break;
				}
			}
		}

		public void StopMonitor()
		{
			// Does nothing if StartMonitor was never called.
			if (deviceMonitors != null)
			{
				var monitors = deviceMonitors.ToArray();
				foreach (var monitor in monitors)
				{
					monitor.DeviceChanged -= deviceMonitor_DeviceChanged;
					monitor.FileChanged -= deviceMonitor_FileChanged;
					monitor.Stop();
				}
			}
		}

		void deviceMonitor_DeviceChanged(object sender, DeviceChangedEventArgs e)
		{
			var deviceChangedHandler = this.DeviceChanged;
			if (deviceChangedHandler != null)
			{
				// Runs synchronously on the thread the monitor's asynchronous call uses, with the
				// watcher rather than the monitor as sender.
				deviceChangedHandler(this, e);
			}
		}

		void deviceMonitor_FileChanged(object sender, FileChangedEventArgs e)
		{
			var fileChangedHandler = this.FileChanged;
			if (fileChangedHandler != null)
			{
				fileChangedHandler(this, e);
			}
		}

		/// <summary>
		/// Builds a new array on every read; StartMonitor creates one monitor for each of these ten
		/// schemes, in this order.
		/// </summary>
		static string[] Schemas
		{
			get
			{
				return new string[]
				{
					"as",
					"psp",
					"usb",
					"wpd",
					"dcim",
					"nokia",
					"scom",
					"wifi",
					"wia",
					"upnp"
				};
			}
		}

	}


	/// <summary>
	/// The device layer delivers each event through PushEvent, the only queue member implemented;
	/// every other member throws NotSupportedException.
	/// </summary>
	public class DeviceMonitor : INMCFEventQueue
	{
		INMCFEventSubscription eventSubscription;
		public event EventHandler<DeviceChangedEventArgs> DeviceChanged;
		public event EventHandler<FileChangedEventArgs> FileChanged;

		public string DeviceSchema
		{
			get;
			private set;
		}

		public Uri DeviceRootUri
		{
			get 
			{
				return new Uri(DeviceSchema + "://");
			}
		}

		public DeviceMonitor(string schema)
		{
			 DeviceSchema = schema;
		}

		public void Start()
		{
			// A repeated Start without Stop fails this assertion and then does nothing, because of
			// the null check below.
			Trace.Assert(eventSubscription == null);
			INMDSDirectory rootDirectory = null;
			INMDSSubscribeEvents subscribeEvents = null;
			try
			{
				if (eventSubscription == null)
				{
					// If the root cannot be opened or offers no event accessor, Start returns
					// without a subscription and this scheme reports nothing.
					rootDirectory = UriAccessFactory.OpenUriAs<INMDSDirectory>(this.DeviceRootUri);
					if (rootDirectory != null)
					{
						subscribeEvents = UriAccessFactory.GetAccessorForId<INMDSSubscribeEvents>(rootDirectory, null);
						if (subscribeEvents != null)
						{
							// Passing this makes the monitor the queue into which the subscription
							// pushes events.
							eventSubscription = subscribeEvents.SubscribeEvents(this, null, SUBSCRIBE_EVENT_FLAGS.NMDS_SEF_ABSORB_SYNCHRONOUS_EVENTS);
						}
					}
				}
			}
			catch (Exception e)
			{
				Trace.Fail(" OpenUriAs failed. DeviceRootUri == " + DeviceRootUri.AbsoluteUri);
				Trace.Fail(e.ToString());
				// COM and IO failures are only traced, so StartMonitor can go on to the remaining
				// schemes; any other exception propagates to it.
				if (!e.IsComException() && !e.IsIORelatedException())
				{
					throw;
				}
			}
			finally
			{
				// The directory and accessor are needed only to create the subscription and are
				// released whether or not it succeeded; the subscription itself is kept until
				// Stop. Only a COM object has a wrapper to release.
				if (rootDirectory != null && System.Runtime.InteropServices.Marshal.IsComObject(rootDirectory))
				{
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(rootDirectory);
				}
				if (subscribeEvents != null && System.Runtime.InteropServices.Marshal.IsComObject(subscribeEvents))
				{
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(subscribeEvents);
				}
			}

		}

		public void Stop()
		{
			if (eventSubscription != null)
			{
				eventSubscription.Unsubscribe();
				// Clearing the field lets Start be called again.
				eventSubscription = null;
			}
		}

		private void OnEvent(INMCFEvent pEvent)
		{
			try
			{
				using (Profiler.CreateSample("DeviceMonitor.OnEvent"))
				{
					INMCFGenericEvent genericEvent = pEvent as INMCFGenericEvent;
					if (genericEvent != null)
					{
						var deviceUri = genericEvent.GetParameter("NMDevS_EventContext_Uri") as string;
						var serialNumber = genericEvent.GetParameter("NMDevS_EventContext_SerialNumber") as string;
						var friendlyName = genericEvent.GetParameter("NMDevS_EventContext_FriendlyName") as string;
						var filePath = genericEvent.GetParameter("NMDevS_EventContext_Path") as string;

						// The value is unboxed directly, so a missing or differently typed
						// parameter throws rather than yielding a default.
						NMDevS_EVENT_TYPE devEventType = (NMDevS_EVENT_TYPE)genericEvent.GetParameter("NMDevS_EventContext_EventType");
						Trace.TraceInformation(
							string.Format(System.Globalization.CultureInfo.CurrentCulture,
								"DeviceMonitor: devEventType == {0}, deviceUri == {1},  filePath = {2}"
								, devEventType
								, deviceUri, filePath));

						switch (devEventType)
						{
							case NMDevS_EVENT_TYPE.NMDevS_ET_ATTACH:
							case NMDevS_EVENT_TYPE.NMDevS_ET_READY:
							case NMDevS_EVENT_TYPE.NMDevS_ET_REMOVE:
							case NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE:
							case NMDevS_EVENT_TYPE.NMDevS_ET_CONFIG_UPDATE:
								// Device events may arrive without a path; the device URI then
								// serves as the volume URI as well.
								if (string.IsNullOrEmpty(filePath))
								{
									filePath = deviceUri;
								}
								var devEventArgs = new DeviceChangedEventArgs()
								{
									DeviceState = devEventType,
									DeviceName = friendlyName,
									DeviceId = serialNumber,
									DeviceUri = new System.Uri(deviceUri),
									DeviceVolumeUri = new System.Uri(filePath)
								};

								var deviceChangedHandler = this.DeviceChanged;
								if (deviceChangedHandler != null)
								{
									// BeginInvoke runs the handlers on a thread-pool thread, so
									// the device layer's push call returns without waiting for
									// subscribers.
									deviceChangedHandler.BeginInvoke(this,
												 devEventArgs, null, null);
								}
								break;

							case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_WRITE_CLOSE:
							case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE:
							case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_DELETE:
							case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_RENAME:
								// File events without a path are dropped, leaving only a trace
								// message.
								if (!string.IsNullOrEmpty(filePath))
								{
									var fileEventArgs = new FileChangedEventArgs()
									{
										FileState = devEventType,
										FilePath = filePath,
										NewFilePath = 
											(devEventType == NMDevS_EVENT_TYPE.NMDevS_ET_FILE_RENAME)
												? genericEvent.GetParameter("NMDevS_EventContext_NewPath") as string
												: null,
									};

									var fileChangedHandler = this.FileChanged;
									if (fileChangedHandler != null)
									{
										fileChangedHandler.BeginInvoke(this,
											fileEventArgs, null, null);
									}
								}
								else
								{
									Trace.TraceInformation("DeviceMonitor.OnEvent file path is null.");
								}
								break;
							default:
								// ignore other events
								break;
						}
					}
				}
			}
			catch (Exception e)
			{
				// COM and IO errors are traced and swallowed so they do not escape into the device
				// layer's push call; any other exception is rethrown to it.
				if (e.IsComException() || e.IsIORelatedException())
				{
					Trace.Fail(e.ToString()); 
				}
				else
				{
					throw;
				}
			}
		}


		bool INMCFEventQueue.GetNonBlockingMode()
		{
			throw new NotSupportedException();
		}

		bool INMCFEventQueue.HasEvents()
		{
			throw new NotSupportedException();
		}

		INMCFEvent INMCFEventQueue.PeekEvent()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The subscription's only way in: each event is translated on the pushing thread, and its
		/// handlers are then started asynchronously.
		/// </summary>
		void INMCFEventQueue.PushEvent(INMCFEvent pEvent)
		{
			OnEvent(pEvent);
		}

		void INMCFEventQueue.SetNonBlockingMode(bool vbNonBLockingMode)
		{
			throw new NotSupportedException();
		}

		INMCFEvent INMCFEventQueue.WaitEvent(int nTimeOutMillis)
		{
			throw new NotSupportedException();
		}
	}
}
