using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using BurnAPILib;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// Base of the compilation wrappers: holds the engine compilation, the burn options and the
	/// change notification, and reads the layout from the engine.
	/// </summary>
	public abstract class AbstractCompilation : ViewModel.ICompilation, IDisposable
	{
		bool shallSimulate;
		bool shallVerify;
		bool shallFinalize;

		/// <summary>
		/// Wraps the given engine compilation.
		/// </summary>
		/// <param name="physicalCompilation">the BurnAPI compilation</param>
		protected AbstractCompilation(object physicalCompilation)
		{
			PhysicalCompilation = physicalCompilation;
		} // CTOR

		/// <summary>
		/// The engine compilation; null once disposed.
		/// </summary>
		internal object PhysicalCompilation
		{
			get;
			private set;
		} // property PhysicalCompilation

		BurnAPILib.ICompilation Engine
		{
			get { return (BurnAPILib.ICompilation)PhysicalCompilation; }
		} // property Engine

		#region ICompilation Member
		public bool ShallSimulate
		{
			get { return shallSimulate; }
			set { shallSimulate = value; ReportPropertyChanged("ShallSimulate"); }
		}

		public bool ShallVerify
		{
			get { return shallVerify; }
			set { shallVerify = value; ReportPropertyChanged("ShallVerify"); }
		}

		public bool ShallFinalize
		{
			get { return shallFinalize; }
			set { shallFinalize = value; ReportPropertyChanged("ShallFinalize"); }
		}

		public abstract HashSet<MediaType> SupportedMediaTypes { get; }

		/// <summary>
		/// Burning needs a context; the derived compilations add their own conditions.
		/// </summary>
		public virtual bool CanBurn(BurnContext context)
		{
			return (context != null);
		} // CanBurn

		public void GetDiscLayout(out int numSessions, out int numTracks)
		{
			Engine.GetDiscLayout(out numSessions, out numTracks);
		} // GetDiscLayout

		/// <summary>
		/// The size of the content in sectors.
		/// </summary>
		public void GetSize(out int usedCapacity)
		{
			usedCapacity = Engine.GetSize();
		} // GetSize

		public void GetTrackLayout(int trackIndex, out int sessionIndex, out int trackStartAddress, out int readableTrackLength, out int overallTrackLength, out TrackType trackType)
		{
			BurnAPITrackType engineTrackType;
			Engine.GetTrackLayout(trackIndex, out sessionIndex, out trackStartAddress, out readableTrackLength, out overallTrackLength, out engineTrackType);
			if (engineTrackType == BurnAPITrackType.BurnAPI_TrackIndexOutOfRange)
				throw new ArgumentOutOfRangeException("trackIndex");
			// Both enums list DataMode1, DataMode2, AudioMode and TrackLayoutNotAvailable in the same order.
			trackType = (TrackType)engineTrackType;
		} // GetTrackLayout

		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		/// <summary>
		/// Hands the compilation to the engine for the given recorder and puts the engine's
		/// progress into the burn process. An image recorder writes its DestinationImageFileName.
		/// </summary>
		internal void BurnCompilation(OpticalDevice targetDevice, ref BurnProcess burnProcess)
		{
			if (targetDevice == null)
				throw new ArgumentNullException("targetDevice");
			if (burnProcess == null)
				throw new ArgumentNullException("burnProcess");

			ImageRecorder imageRecorder = targetDevice as ImageRecorder;
			if (imageRecorder != null)
			{
				burnProcess.BurnEngineProgress = Engine.BurnToImage(imageRecorder.DestinationImageFileName, ShallFinalize);
				return;
			} // if image recorder

			BurnAPIDevice device = targetDevice as BurnAPIDevice;
			if (device == null)
				throw new InvalidOperationException("The target device is not a BurnAPI device!");
			burnProcess.BurnEngineProgress = Engine.Burn(device.AssosiatedBurnEngineDeviceHandle, ShallSimulate, ShallVerify, ShallFinalize);
		} // BurnCompilation

		protected void ReportPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		} // ReportPropertyChanged

		#region IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the engine compilation.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && PhysicalCompilation != null)
			{
				if (Marshal.IsComObject(PhysicalCompilation))
					Marshal.FinalReleaseComObject(PhysicalCompilation);
				PhysicalCompilation = null;
			}
		} // Dispose(bool)
		#endregion
	} // class AbstractCompilation
} // namespace
