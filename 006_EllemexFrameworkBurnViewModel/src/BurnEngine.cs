/*
 * Tracks whether any optical drive can be used and hands out filtered device views. The
 * constructor wraps the model's device provider in an OpticalDevicesView. InitBurnEngine then
 * subscribes to the provider's CollectionChanged, computes Status once and builds the unfiltered
 * Devices view. Each later change to the provider recomputes Status in UpdateEngineState. Dispose
 * removes the subscription and resets Status to NotInitialized; the model itself is not disposed
 * here.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Ellemex.Framework.Burn.ViewModel
{
	public class BurnEngine : DependencyObject, IDisposable
	{
		#region Fields

		private bool bDisposed;
		private IBurnModel _burnModel;
		private OpticalDevicesView _devicesView;

		#endregion

		#region Properties

		/// <summary>
		/// Registered as a dependency property so that bindings see each status change. With no
		/// metadata it starts at the enum default, Success, until InitBurnEngine sets
		/// NotInitialized.
		/// </summary>
		public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(
			"Status",
			typeof(BurnEngineStatus),
			typeof(BurnEngine));

		public BurnEngineStatus Status
		{
			get { return (BurnEngineStatus)GetValue(StatusProperty); }
			set { SetValue(StatusProperty, value); }
		}

		public ICollectionView Devices
		{
			get;
			private set;
		}

		#endregion

		#region Constructor, Destructor

		public BurnEngine(IBurnModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			try
			{
				_burnModel = model;
				_devicesView = new OpticalDevicesView(_burnModel);
			}
			catch (Exception ex)
			{
				// A failure while building the device view is traced and then rethrown unchanged,
				// so the engine is never half constructed.
				System.Diagnostics.Trace.TraceInformation("BurnEngine exception");
				System.Diagnostics.Trace.TraceError(ex.Message);
				throw;
			}
			bDisposed = false;

			InitBurnEngine();
		}

		#endregion

		#region Methods

		public enum DevicesFilterMode
		{
			All,
			RecordersOnly,
			DVDRecordersOnly,
			BDRecordersOnly,
			ReadOnlyDevicesOnly,
			ImageRecorderOnly
		}

		/// <summary>
		/// Each call builds a new view over the same live device collection, so callers can filter
		/// independently of each other and of Devices.
		/// </summary>
		public ICollectionView OpticalDevicesViewFactory(DevicesFilterMode filterMode, bool withImageRecorder)
		{
			return _devicesView.CreateView(filterMode, withImageRecorder);
		}

		public OpticalDevice GetTemporaryImageRecorder(ICompilation imageCompilation)
		{
			if (_burnModel == null)
			{
				throw new InvalidOperationException("BurnEngine: The BurnModel is not accessible!");
			}

			// The model's provider creates the recorder for the given compilation, and it is
			// returned as is.
			OpticalDevice opticalDevice = _burnModel.OpticalDevicesProvider.CreateImageRecorder(imageCompilation);
			return opticalDevice;
		}

		/// <summary>
		/// Initialize burn engine
		/// </summary>
		private void InitBurnEngine()
		{
			// Status is NotInitialized until the handler below evaluates the current device list once,
			// after which each CollectionChanged from the provider updates it.
			Status = BurnEngineStatus.NotInitialized;

			_burnModel.OpticalDevicesProvider.CollectionChanged += UpdateEngineState;
			// A synthetic Reset runs the same check the event would, so Status is correct even if
			// the provider never raises a change.
			UpdateEngineState(_burnModel.OpticalDevicesProvider, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

			try
			{
				Devices = OpticalDevicesViewFactory(DevicesFilterMode.All, true);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceInformation("Init burn Engine exception");
				System.Diagnostics.Trace.TraceError(ex.Message);
				throw;
			}
		}


		private void UpdateEngineState(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Locks the provider object during the scan, so other code that locks the same object
			// waits until Status has been set.
			lock (_burnModel.OpticalDevicesProvider)
			{
				// An empty provider means NoDriveFound. When devices are present, one accessible
				// device is enough for Success.
				if (_burnModel.OpticalDevicesProvider.Count == 0)
				{
					// at least no ImageRecorder exists:
					Status = BurnEngineStatus.NoDriveFound;
					return;
				}

				bool atLeastOnOpticalDeviceIsAccessible = false;
				foreach (OpticalDevice opticalDevice in _burnModel.OpticalDevicesProvider)
				{
					// Four statuses count as inaccessible. For example, one drive that is
					// DriveNotConnected and one that is Drive_LockedByOtherApplication give
					// Success, because the second status is not in the list.
					if (opticalDevice.CurrentDriveStatus != DriveStatus.Drive_NoRightsToAccessDevice &&
						opticalDevice.CurrentDriveStatus != DriveStatus.DriveNoCertification &&
						opticalDevice.CurrentDriveStatus != DriveStatus.DriveNotConnected &&
						opticalDevice.CurrentDriveStatus != DriveStatus.Drive_NoStateInfos)
					{
						atLeastOnOpticalDeviceIsAccessible = true;
					}
				}

				if (!atLeastOnOpticalDeviceIsAccessible)
				{
					Status = BurnEngineStatus.NoDriveAccessible;
					return;
				}

				Status = BurnEngineStatus.Success;
			}
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		private void Dispose(bool disposing)
		{
			// The flag makes a repeated Dispose call do nothing.
			if (!bDisposed)
			{
				if (disposing)
				{
					// get rid of managed resources
					ReleaseManagedResources();
				}
				// get rid of unmanaged resources
				ReleaseUnmanagedResources();
				// Set flag to true to indicate the object has been disposed
				bDisposed = true;
			}
		}

		#region Dispose Helper

		protected virtual void ReleaseUnmanagedResources()
		{
		}

		protected virtual void ReleaseManagedResources()
		{
			Status = BurnEngineStatus.NotInitialized;
			// Removing the handler stops later provider changes from writing Status on a disposed
			// engine.
			_burnModel.OpticalDevicesProvider.CollectionChanged -= UpdateEngineState;
		}

		#endregion
	}
}
