/*
 * Exposes a filtered view of the burn engine's optical devices as a bindable CollectionView. A
 * change to BurnEngine, DevicesFilterMode or ShowImageRecorder reruns UpdateView. UpdateView
 * builds a new view from the engine's factory, or sets it to null when an input is missing or
 * invalid.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace Ellemex.Framework.Burn.ViewModel
{
    public class OpticalDevicesViewLocator : FrameworkElement
    {
        /// <summary>
        /// Holds a filter mode name as a string, defaulting to the name of All, and UpdateView
        /// parses it.
        /// </summary>
        public static readonly DependencyProperty DevicesFilterModeProperty = DependencyProperty.Register(
              "DevicesFilterMode",
              typeof(string),
              typeof(OpticalDevicesViewLocator),
              new PropertyMetadata(BurnEngine.DevicesFilterMode.All.ToString(), UpdateView));

        public string DevicesFilterMode
        {
            get
            {
                return (string)GetValue(DevicesFilterModeProperty);
            }
            set
            {
                SetValue(DevicesFilterModeProperty, value);
            }
        }

        /// <summary>
        /// Defaults to null, which keeps CollectionView null until this is set to true or false.
        /// </summary>
        public static readonly DependencyProperty ShowImageRecorderProperty = DependencyProperty.Register(
          "ShowImageRecorder",
          typeof(System.Nullable<Boolean>),
          typeof(OpticalDevicesViewLocator),
          new UIPropertyMetadata(null, UpdateView));

        public System.Nullable<Boolean> ShowImageRecorder
        {
            get
            {
                return (System.Nullable<Boolean>)GetValue(ShowImageRecorderProperty);
            }
            set
            {
                SetValue(ShowImageRecorderProperty, value);
            }
        }

        public static readonly DependencyProperty BurnEngineProperty = DependencyProperty.Register(
            "BurnEngine",
            typeof(BurnEngine),
            typeof(OpticalDevicesViewLocator),
            new UIPropertyMetadata(null, UpdateView));

        public BurnEngine BurnEngine
        {
            get
            {
                return (BurnEngine)GetValue(BurnEngineProperty);
            }
            set
            {
                SetValue(BurnEngineProperty, value);
            }
        }

        private static void UpdateView(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (OpticalDevicesViewLocator)d;

            // Three cases give a null view: no engine, ShowImageRecorder unset, or a filter string
            // that does not parse.
            if (obj.BurnEngine == null)
            {
                obj.CollectionView = null;
                return;
            }

            BurnEngine.DevicesFilterMode filterMode;
            Boolean showImageRecorder;

            if (!obj.ShowImageRecorder.HasValue)
            {
                obj.CollectionView = null;
                return;
            }

            try
            {
                // The match ignores case, so "all" matches All, and numeric strings parse too;
                // unknown names raise ArgumentException, and a null string raises
                // ArgumentNullException, which the catch also covers because it derives from
                // ArgumentException.
                filterMode = (BurnEngine.DevicesFilterMode)Enum.Parse(typeof(BurnEngine.DevicesFilterMode), obj.DevicesFilterMode, true);
            }
            catch (ArgumentException)
            {
                obj.CollectionView = null;
                return;
            }

            showImageRecorder = obj.ShowImageRecorder.HasValue && obj.ShowImageRecorder.Value;

            obj.CollectionView = obj.BurnEngine.OpticalDevicesViewFactory(filterMode, showImageRecorder);
            // A new view is built on every change, and its current item is cleared so that no
            // device starts out selected.
            obj.CollectionView.MoveCurrentTo(null);
        }

        /// <summary>
        /// An output only, written by UpdateView; a value set directly is replaced at the next
        /// input change.
        /// </summary>
        public static readonly DependencyProperty CollectionViewProperty = DependencyProperty.Register(
            "CollectionView",
            typeof(ICollectionView),
            typeof(OpticalDevicesViewLocator),
            new UIPropertyMetadata(null));

        public ICollectionView CollectionView
        {
            get
            {
                return (ICollectionView)GetValue(CollectionViewProperty);
            }
            set
            {
                SetValue(CollectionViewProperty, value);
            }
        }
    }
}
