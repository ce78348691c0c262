using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Threading;
using BurnAPILib;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// The drives of the burn engine and its image recorder. They are read once the dispatcher runs, so whoever
	/// subscribed to the collection meanwhile sees the list change, even when it stays empty
	/// because there is no engine. The disc of each drive is read on a worker and read again
	/// when Windows reports a media change for its letter.
	/// </summary>
	public class BurnAPIOpticalDevicesProvider : OpticalDevicesProvider
	{
		/// <summary>
		/// Carries a disc reading from the worker to the completion handler.
		/// </summary>
		internal class UpdateDiscInfoResults
		{
			public BurnAPIDevice Device;
			public bool DiscInDrive;
			public Disc.DiscInfos DiscInfos;
		}

		private readonly IBurnAPI _engine;
		private readonly Dispatcher _dispatcher;
		private HwndSource _deviceChangeWindow;
		private bool _disposed;

		/// <summary>
		/// Reads the drives of the installed burn engine.
		/// </summary>
		public BurnAPIOpticalDevicesProvider()
			: this(new BurnAPILib.BurnAPI())
		{
		}

		/// <summary>
		/// Reads the drives of the given engine; anything that is not a BurnAPI engine gives no drives.
		/// </summary>
		internal BurnAPIOpticalDevicesProvider(object engine)
		{
			_engine = engine as IBurnAPI;
			_dispatcher = Dispatcher.CurrentDispatcher;
			_dispatcher.BeginInvoke(new Action(UpdateDevices));
		}

		private void UpdateDevices()
		{
			if (_disposed)
				return;
			List<BurnAPIDevice> devices = new List<BurnAPIDevice>();
			lock (this)
			{
				Clear();
				if (_engine == null)
				{
					Logger.Warn("BurnAPIOpticalDevicesProvider.UpdateDevices", "No burn engine, so no drives.");
					return;
				}
				int count = _engine.GetDeviceCount();
				for (int i = 0; i < count; i++)
				{
					BurnAPIDevice device = new BurnAPIDevice(_engine.GetDevice(i));
					devices.Add(device);
					Add(device);
					// Windows knows no volume of the stand-in engine's recorder; it tells its media changes itself.
					VirtualRecorder recorder = device.AssosiatedBurnEngineDeviceHandle as VirtualRecorder;
					if (recorder != null)
						recorder.MediaChanged += VirtualMediaChanged;
				}
				// The engine also writes image files, so its list ends with an image recorder.
				Add(new BurnAPIImageRecorder());
			}
			foreach (BurnAPIDevice device in devices)
			{
				UpdateDiscInfo(device);
			}
			WatchDeviceChanges();
		}

		public override OpticalDevice CreateImageRecorder(ViewModel.ICompilation imageCompilation)
		{
			BurnAPIImageRecorder imageRecorder = new BurnAPIImageRecorder();
			if (imageCompilation != null)
			{
				imageRecorder.MountImage(imageCompilation);
			}
			return imageRecorder;
		}

		#region Disc information

		/// <summary>
		/// Reads the disc of the device again; meanwhile the device is analyzing.
		/// </summary>
		internal void UpdateDiscInfo(BurnAPIDevice device)
		{
			device.DiscRecognitionStatus = DiscRecognitionStatus.Analyzing;
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += ReadDiscInfos;
			worker.RunWorkerCompleted += ReadDiscInfosCompleted;
			worker.RunWorkerAsync(new UpdateDiscInfoResults() { Device = device });
		}

		private static void ReadDiscInfos(object sender, DoWorkEventArgs e)
		{
			UpdateDiscInfoResults results = (UpdateDiscInfoResults)e.Argument;
			IOpticalDevice handle = results.Device.AssosiatedBurnEngineDeviceHandle;
			Disc.DiscInfos infos = new Disc.DiscInfos();
			infos.sessionsOnDisc = new List<AbstractSession>();
			// The media type, session and copy protection values are equal in the engine's enums.
			infos.currentMediaType = (MediaType)handle.GetMediaType();
			results.DiscInDrive = infos.currentMediaType != MediaType.MT_NO_DISC;
			if (results.DiscInDrive)
			{
				infos.currentDiscType = ToDiscType(handle.GetDiscStatus());
				infos.sessionStatus = (SessionStatus)handle.GetSessionStatus();
				infos.copyProtection = (CopyProtectionStatus)handle.GetCopyProtectionStatus();
				infos.volumeLabel = handle.GetVolumeLabel();
				int total, used, free;
				handle.GetCapacity(out total, out used, out free);
				infos.totalDiscCapacity = total;
				infos.usedDiscCapacity = used;
				infos.freeDiscCapacity = free;
				handle.GetDiscLayout(out infos.discLayout.numSessions, out infos.discLayout.numTracks);
				for (int trackIndex = 0; trackIndex < infos.discLayout.numTracks; trackIndex++)
				{
					int sessionIndex, start, readableLength, overallLength;
					BurnAPITrackType trackType;
					handle.GetTrackLayout(trackIndex, out sessionIndex, out start, out readableLength, out overallLength, out trackType);
					// Sessions are numbered from 1 and come in ascending order.
					while (infos.sessionsOnDisc.Count < sessionIndex)
					{
						infos.sessionsOnDisc.Add(new Session(infos.sessionsOnDisc.Count + 1) { _VolumeName = infos.volumeLabel });
					}
					Session session = (Session)infos.sessionsOnDisc[sessionIndex - 1];
					bool isAudio = trackType == BurnAPITrackType.BurnAPI_AudioMode;
					session.Tracks.Add(new Track(start, readableLength, overallLength, (TrackType)trackType, session.Tracks.Count + 1, isAudio));
				}
			}
			results.DiscInfos = infos;
			e.Result = results;
		}

		/// <summary>
		/// Runs on the thread that started the reading, where the device's properties may be set.
		/// </summary>
		private void ReadDiscInfosCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			((BackgroundWorker)sender).Dispose();
			if (_disposed)
				return;
			if (e.Error != null)
			{
				Logger.Error("BurnAPIOpticalDevicesProvider.ReadDiscInfosCompleted", "Reading the disc failed: " + e.Error.Message);
				return;
			}
			UpdateDiscInfoResults results = (UpdateDiscInfoResults)e.Result;
			if (!results.DiscInDrive)
			{
				results.Device.CurrentDiscInDrive = null;
				results.Device.DiscRecognitionStatus = DiscRecognitionStatus.NoDiscInDrive;
				return;
			}
			Disc.DiscInfos infos = results.DiscInfos;
			Disc disc = new Disc();
			disc.VolumeLabel = infos.volumeLabel;
			disc.CopyProtection = infos.copyProtection;
			disc.CurrentDiscType = infos.currentDiscType;
			disc.CurrentMediaType = infos.currentMediaType;
			disc.SessionStatus = infos.sessionStatus;
			disc.DiscLayout = infos.discLayout;
			foreach (AbstractSession session in infos.sessionsOnDisc)
			{
				disc.Sessions.Add(session);
				foreach (Track track in session.Tracks)
				{
					disc.Tracks.Add(track);
				}
			}
			disc.SetDiscCapacity(infos.totalDiscCapacity, infos.usedDiscCapacity, infos.freeDiscCapacity);
			results.Device.CurrentDiscInDrive = disc;
			results.Device.DiscRecognitionStatus = DiscRecognitionStatus.DiscInDrive;
		}

		private static DiscType ToDiscType(BurnAPIDiscStatus discStatus)
		{
			switch (discStatus)
			{
				case BurnAPIDiscStatus.BurnAPI_SilverDisc:
					return DiscType.OriginalPressedMedia;
				case BurnAPIDiscStatus.BurnAPI_RandomAccessMedia:
					return DiscType.RandomAccessMedia;
				case BurnAPIDiscStatus.BurnAPI_Writable:
					return DiscType.Writable;
				case BurnAPIDiscStatus.BurnAPI_Rewritable:
					return DiscType.Rewritable;
				default:
					return DiscType.StatusNotAvailable;
			}
		}

		#endregion

		#region Media changes

		/// <summary>
		/// A hidden top-level window receives the WM_DEVICECHANGE broadcasts for inserted and
		/// removed media.
		/// </summary>
		private void WatchDeviceChanges()
		{
			if (_deviceChangeWindow != null || Count == 0)
				return;
			HwndSourceParameters parameters = new HwndSourceParameters("BurnAPIOpticalDevicesProvider");
			parameters.WindowStyle = Win32APIWrapper.WS_POPUP;
			_deviceChangeWindow = new HwndSource(parameters);
			_deviceChangeWindow.AddHook(DeviceChangeHook);
		}

		private IntPtr DeviceChangeHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg != Win32APIWrapper.WM_DEVICECHANGE || lParam == IntPtr.Zero)
				return IntPtr.Zero;
			int eventType = wParam.ToInt32();
			if (eventType != Win32APIWrapper.DBT_DEVICEARRIVAL && eventType != Win32APIWrapper.DBT_DEVICEREMOVECOMPLETE)
				return IntPtr.Zero;
			Win32APIWrapper.DEV_BROADCAST_HDR header = (Win32APIWrapper.DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(Win32APIWrapper.DEV_BROADCAST_HDR));
			if (header.dbch_devicetype != Win32APIWrapper.DBT_DEVTYP_VOLUME)
				return IntPtr.Zero;
			Win32APIWrapper.DEV_BROADCAST_VOLUME volume = (Win32APIWrapper.DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(Win32APIWrapper.DEV_BROADCAST_VOLUME));
			if ((volume.dbcv_flags & Win32APIWrapper.DBTF_MEDIA) == 0)
				return IntPtr.Zero;
			foreach (char letter in Win32APIWrapper.DriveMaskToLetter(volume.dbcv_unitmask))
			{
				foreach (OpticalDevice device in this)
				{
					BurnAPIDevice burnDevice = device as BurnAPIDevice;
					if (burnDevice != null && burnDevice.DriveLetter == letter)
					{
						UpdateDiscInfo(burnDevice);
					}
				}
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Comes on the thread that changed the disc; the disc is read again on the provider's thread.
		/// </summary>
		private void VirtualMediaChanged(object sender, EventArgs e)
		{
			_dispatcher.BeginInvoke(new Action(delegate
			{
				if (_disposed)
					return;
				foreach (OpticalDevice device in this)
				{
					BurnAPIDevice burnDevice = device as BurnAPIDevice;
					if (burnDevice != null && burnDevice.AssosiatedBurnEngineDeviceHandle == sender)
					{
						UpdateDiscInfo(burnDevice);
					}
				}
			}));
		}

		#endregion

		public override void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			if (_deviceChangeWindow != null)
			{
				_deviceChangeWindow.RemoveHook(DeviceChangeHook);
				_deviceChangeWindow.Dispose();
				_deviceChangeWindow = null;
			}
			lock (this)
			{
				foreach (OpticalDevice device in this)
				{
					BurnAPIDevice burnDevice = device as BurnAPIDevice;
					if (burnDevice != null && burnDevice.AssosiatedBurnEngineDeviceHandle is VirtualRecorder)
					{
						((VirtualRecorder)burnDevice.AssosiatedBurnEngineDeviceHandle).MediaChanged -= VirtualMediaChanged;
					}
					else if (burnDevice != null && Marshal.IsComObject(burnDevice.AssosiatedBurnEngineDeviceHandle))
					{
						Marshal.ReleaseComObject(burnDevice.AssosiatedBurnEngineDeviceHandle);
					}
					else if (device is ImageRecorder)
					{
						((ImageRecorder)device).Dispose();
					}
				}
				Clear();
			}
			if (_engine != null && Marshal.IsComObject(_engine))
			{
				Marshal.ReleaseComObject(_engine);
			}
		}
	}
}
