/*
 * Builds filtered, sorted collection views over the model's observable device list. The
 * constructor keeps the model's OpticalDevicesProvider. CreateView wraps that list in a new
 * CollectionViewSource, picks a static filter predicate from the filter mode and the
 * image-recorder flag, and sorts the result by SortIndex. Every predicate except
 * AllRecorderFilterWithImageRecorder and ImageRecorderOnly goes through CommonFilterPredicate.
 * That method decides image recorders by the flag alone and every other device by a device test.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Provides CollectionView for displaying all available OpticalDevices with different filters.
	/// No members of this class are thread safe!
	/// </summary>
	public class OpticalDevicesView
	{
		#region Fields

		/// <summary>
		/// This is the same collection instance the provider exposes, so devices that are added or
		/// removed appear in every view built from it.
		/// </summary>
		private ObservableCollection<OpticalDevice> _collection;

		#endregion

		#region Constructor, Destructor

		internal OpticalDevicesView(IBurnModel model)
		{
			if (model == null)
			{
				throw new System.ArgumentNullException("model");
			}

			_collection = model.OpticalDevicesProvider;
		}

		#endregion

		#region Methods

		internal ICollectionView CreateView(BurnEngine.DevicesFilterMode filterMode, bool withImageRecorder)
		{
			// A fresh CollectionViewSource per call gives each caller its own view, so one
			// caller's filter does not change another's.
			CollectionViewSource collectionView = new CollectionViewSource { Source = _collection };

			ICollectionView devicesView = collectionView.View;

			// Overwritten on each call. The chosen filters carry their image-recorder choice in
			// their own code rather than reading this field.
			_showImageRecorder = withImageRecorder;

			switch (filterMode)
			{
				case BurnEngine.DevicesFilterMode.All:
					if (_showImageRecorder)
					{
						devicesView.Filter = AllRecorderFilterWithImageRecorder;
					}
					else
					{
						devicesView.Filter = AllRecorderFilter;
					}
					break;

				case BurnEngine.DevicesFilterMode.RecordersOnly:
					if (_showImageRecorder)
					{
						devicesView.Filter = RecorderOnlyFilterWithImageRecorder;
					}
					else
					{
						devicesView.Filter = RecorderOnlyFilter;
					}
					break;

				case BurnEngine.DevicesFilterMode.DVDRecordersOnly:
					if (_showImageRecorder)
					{
						devicesView.Filter = DVDRecorderOnlyFilterWithImageRecorder;
					}
					else
					{
						devicesView.Filter = DVDRecorderOnlyFilter;
					}
					break;

				case BurnEngine.DevicesFilterMode.BDRecordersOnly:
					if (_showImageRecorder)
					{
						devicesView.Filter = BDRecorderOnlyFilterWithImageRecorder;
					}
					else
					{
						devicesView.Filter = BDRecorderOnlyFilter;
					}
					break;

				case BurnEngine.DevicesFilterMode.ReadOnlyDevicesOnly:
					if (_showImageRecorder)
					{
						devicesView.Filter = ReadOnlyDevicesFilterWithImageRecorder;
					}
					else
					{
						devicesView.Filter = ReadOnlyDevicesFilter;
					}
					break;

				// withImageRecorder is ignored here: only image recorders pass.
				case BurnEngine.DevicesFilterMode.ImageRecorderOnly:
					devicesView.Filter = ImageRecorderOnly;
					break;

				// An unknown mode, such as a cast from an undefined number, leaves Filter unset,
				// so every device is shown.
				default:
					Log.Info("OpticalDevicesView:CreateView", "Returning unfiltered devices view!");
					break;
			}

			// Sorts by each device's SortIndex property, which is looked up by name at runtime.
			devicesView.SortDescriptions.Add(new SortDescription("SortIndex", ListSortDirection.Ascending));

			return devicesView;
		}

		// filters:

		private delegate bool OpticalDevicePrefilter(OpticalDevice device);
		private bool _showImageRecorder;

		/// <summary>
		/// Rejects null items. An image recorder passes only when showImageRecorder is true,
		/// whatever the prefilter would say; any other device passes when the prefilter returns
		/// true. For example, RecorderOnlyFilter hides an image recorder even if that recorder's
		/// IsRecorder is true.
		/// </summary>
		private static bool CommonFilterPredicate(object obj, OpticalDevicePrefilter prefilter, bool showImageRecorder)
		{
			if (obj == null) return false;

			OpticalDevice device = obj as OpticalDevice;

			if (device.IsImageRecorder)
			{
				return showImageRecorder;
			}

			return prefilter(device);
		}

		public static bool RecorderOnlyFilter(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsRecorder, false);
		}

		public static bool RecorderOnlyFilterWithImageRecorder(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsRecorder, true);
		}

		public static bool DVDRecorderOnlyFilter(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsDVDRecorder, false);
		}

		public static bool DVDRecorderOnlyFilterWithImageRecorder(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsDVDRecorder, true);
		}

		public static bool BDRecorderOnlyFilter(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsBDRecorder, false);
		}

		public static bool BDRecorderOnlyFilterWithImageRecorder(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsBDRecorder, true);
		}

		public static bool ReadOnlyDevicesFilter(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsReadOnly, false);
		}

		public static bool ReadOnlyDevicesFilterWithImageRecorder(object obj)
		{
			return CommonFilterPredicate(obj, device => device.IsReadOnly, true);
		}

		public static bool AllRecorderFilter(object obj)
		{
			// Hides image recorders and passes every other device.
			return CommonFilterPredicate(obj, device => true, false);
		}

		public static bool AllRecorderFilterWithImageRecorder(object obj)
		{
			// Passes every non-null item, image recorders included, without any device test.
			return obj != null;
		}

		public static bool ImageRecorderOnly(object obj)
		{
			// Passes a device only when it is an image recorder, whatever its other properties.
			OpticalDevice device = obj as OpticalDevice;
			return device.IsImageRecorder;
		}

		#endregion
	}
}
