/*
 * Exposes a filtered device view through bindable properties. A change to BurnEngine,
 * DevicesFilterMode or ShowImageRecorder reruns UpdateView, which rebuilds CollectionView from the
 * engine's view factory. CollectionView is set to null while the engine is missing,
 * ShowImageRecorder is unset, or the mode text does not parse.
 */
using System.Windows;
using System.ComponentModel;
using System;

namespace Ellemex.Framework.Burn.ViewModel
{
	public class OpticalDevicesViewLocator : FrameworkElement
	{
		/// <summary>
		/// Stored as text with the default "All"; any change rebuilds the view.
		/// </summary>
		public static readonly DependencyProperty DevicesFilterModeProperty = DependencyProperty.Register(
			"DevicesFilterMode",
			typeof(string),
			typeof(OpticalDevicesViewLocator),
			new PropertyMetadata(BurnEngine.DevicesFilterMode.All.ToString(), UpdateView));

		/// <summary>
		/// The name of a value of the DevicesFilterMode enum.
		/// </summary>	
		public string DevicesFilterMode
		{
			get { return (string)GetValue(DevicesFilterModeProperty); }
			set { SetValue(DevicesFilterModeProperty, value); }
		}

		/// <summary>
		/// Starts as null, which keeps CollectionView null until a value is set.
		/// </summary>
		public static readonly DependencyProperty ShowImageRecorderProperty = DependencyProperty.Register(
			"ShowImageRecorder",
			typeof(bool?),
			typeof(OpticalDevicesViewLocator),
			new UIPropertyMetadata(null, UpdateView));

		public bool? ShowImageRecorder
		{
			get { return (bool?)GetValue(ShowImageRecorderProperty); }
			set { SetValue(ShowImageRecorderProperty, value); }
		}

		public static readonly DependencyProperty BurnEngineProperty = DependencyProperty.Register(
			"BurnEngine",
			typeof(BurnEngine),
			typeof(OpticalDevicesViewLocator),
			new UIPropertyMetadata(null, UpdateView));

		public BurnEngine BurnEngine
		{
			get { return (BurnEngine)GetValue(BurnEngineProperty); }
			set { SetValue(BurnEngineProperty, value); }
		}

		private static void UpdateView(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OpticalDevicesViewLocator loc = (OpticalDevicesViewLocator)d;
			if (loc.BurnEngine == null)
			{
				loc.CollectionView = null;
				return;
			}

			BurnEngine.DevicesFilterMode filterMode;
			bool showImageRecorder;

			// when ShowImageRecorder has not been set by the user, yet leave CollectionView null
			if (!loc.ShowImageRecorder.HasValue)
			{
				loc.CollectionView = null;
				return;
			}
			try
			{
				// Parsing ignores case, so "recordersonly" selects RecordersOnly. A null string
				// throws ArgumentNullException, which the ArgumentException catch also handles. A
				// numeric string such as "99" parses without error and yields an unfiltered view.
				filterMode = (BurnEngine.DevicesFilterMode)
					Enum.Parse(typeof(BurnEngine.DevicesFilterMode),
								loc.DevicesFilterMode, true);
			}
			catch (ArgumentException)
			{
				// invalid filter mode string
				loc.CollectionView = null;
				return;
			}

			// HasValue already holds at this point, so this is simply the value that was set.
			showImageRecorder = loc.ShowImageRecorder.GetValueOrDefault() &&
								loc.ShowImageRecorder.HasValue;

			loc.CollectionView = loc.BurnEngine.OpticalDevicesViewFactory(filterMode , showImageRecorder);
			// Leaves no device as the current item, so nothing starts out selected.
			loc.CollectionView.MoveCurrentTo(null);
		}

		public static readonly DependencyProperty CollectionViewProperty = DependencyProperty.Register(
			"CollectionView",
			typeof(ICollectionView),
			typeof(OpticalDevicesViewLocator),
			new UIPropertyMetadata(null));

		public ICollectionView CollectionView
		{
			get { return (ICollectionView)GetValue(CollectionViewProperty); }
			set { SetValue(CollectionViewProperty, value); }
		}
	}
}
