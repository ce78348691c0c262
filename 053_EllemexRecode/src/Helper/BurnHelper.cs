/*
 * Wraps a burn engine, burn model and burn context, and turns their device and disc changes into
 * three events. The engine and model sit in static fields shared by every instance and are created
 * by the first constructor, while each instance builds its own context. The constructor hooks the
 * engine's device list and its current-device change, and watches the context's TargetDevice. When
 * TargetDevice changes, the instance raises TargetDeviceChanged, moves a watcher onto the new
 * device's CurrentDiscInDrive and raises TargetWriteSpeedsChanged with the disc's speeds. Devices
 * added to the list get a DiscRecognitionStatus watcher that raises the static
 * OpticalMediaChanged. The dialog methods reuse one lazily created static instance, which
 * ReleaseStaticObjects disposes before the shared engine and model.
 */
using Ellemex.Framework.Burn.BurnAPIModel;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Burn.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Collections.Specialized;
using CLSCompliant = System.CLSCompliantAttribute;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Recode.Helper
{
    //
    //---
    // BurnHelper
    //---
    //
    [@CLSCompliant(false)]
    public sealed class BurnHelper : IDisposable
    {
        /// <summary>
        /// Holds the write speed sets that the disc's properties returned when the event was
        /// raised; no copy is made here.
        /// </summary>
        public class TargetWriteSpeedArgs : EventArgs
        {
            public HashSet<long> WriteSpeeds;
            public HashSet<float> LogicalWriteSpeeds;
        }

        /// <summary>
        /// Device is the drive the event is about; the same args type serves both target-device and
        /// media events.
        /// </summary>
        public class OpticalMediaChangedArgs : EventArgs
        {
            public OpticalDevice Device;
        }

        //
        //---
        // BurnHelper
        //---
        //
        private BurnHelper()
        {
            // Only the first instance creates the shared model and engine; later instances reuse
            // them until ReleaseStaticObjects sets them back to null.
            if (null == _burnModel)
            {
                _burnModel = (IBurnModel) new BurnAPIBurnModel();
            }                        
            if (null == _burnEngine)
            {
                // The engine is built on the model, so the model has to exist before this line
                // runs.
                _burnEngine = new BurnEngine(_burnModel);
            }                        
            // Each instance gets its own context on the shared model, so target selection is per
            // instance.
            _burnContext = new BurnContext(_burnModel);

            // Both handlers are attached here for each instance and removed again in Dispose.
            _burnEngine.Devices.CollectionChanged += DriveChange;
            _burnEngine.Devices.CurrentChanged += CurrentDeviceSelectionHasChanged;
                       
            // A dependency property raises no CLR event, so this descriptor's AddValueChanged is
            // what observes TargetDevice; the stored descriptor lets Dispose remove the same
            // handler.
            _dpdBurnContextTargetDevice = 
                DependencyPropertyDescriptor.FromProperty(BurnContext.TargetDeviceProperty, typeof(BurnContext));            
            _dpdBurnContextTargetDevice.AddValueChanged(_burnContext, BurnContextTargetDeviceChanged);
        }


        //
        //---
        // BurnEngine
        //---
        //
        public BurnEngine BurnEngine
        {
            get { return _burnEngine; }
        }
        //
        //---
        // BurnContext
        //---
        //
        public BurnContext BurnContext
        {
            get { return _burnContext; }
        }

        public IBurnModel BurnModel
        {
            get { return _burnModel; }
        }

        /// <summary>
        /// Public route to the private constructor; every call builds a new context and new
        /// subscriptions, which the caller has to Dispose.
        /// </summary>
        public static BurnHelper getNewInstance()
        {
            return new BurnHelper();
        }

        /// <summary>
        /// rück Übersetzung aus Joliet  -> ISO UDF file Namen
        /// </summary>
        /// <param name="instring"></param>
        /// <returns></returns>
        public static string IsoFromJolietName(string instring)
        {
            // Each character missing from the allowed set becomes one underscore, so the output
            // keeps the input length. For example, "Film:Teil/2.mp4" becomes "Film_Teil_2.mp4",
            // and an umlaut turns into "_". IndexOf on a char is case-sensitive, and both cases of
            // the letters are listed.
            string outstring = "";
            string allowed = " !%&'()+,-.;=0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";

            foreach (char c in instring)
            {
                if (allowed.IndexOf(c) == -1)
                {
                    outstring = outstring + "_";
                }
                else
                {
                    outstring = outstring + c;
                }
            }
            return outstring;
        }

        /// <summary>
        /// BurnContextTargetDeviceChanged.
        /// Serves setting the targetMedia property that is normally done by the mainWindow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BurnContextTargetDeviceChanged(object sender, EventArgs e)
        {
            if (null == sender) { return; }
            // test if the burncontext has changed
            var burnContext = sender as BurnContext;
            if (null != burnContext)
            {
                // Before switching targets, the media watcher is taken off the old device so that
                // its disc changes stop reaching this instance.
                if (null != _targetDevice && _targetDevice != burnContext.TargetDevice)
                {                   
                    _dpdBurnContextTargetMedia.RemoveValueChanged(_targetDevice, BurnContextTargetMediaChanged);                    
                }

                // A null target is still stored, so the next switch skips the removal above; no
                // event is raised and no watcher is attached.
                _targetDevice = burnContext.TargetDevice;
                if (null == _targetDevice) { return; };
                var args = new OpticalMediaChangedArgs { Device = _targetDevice };
                // The event is initialized with an empty delegate, so it can be raised without a
                // null check.
                TargetDeviceChanged(this, args);
                
                // The descriptor is kept in a field so that the next device switch and Dispose can
                // remove this same handler.
                _dpdBurnContextTargetMedia = DependencyPropertyDescriptor.FromProperty(OpticalDevice.CurrentDiscInDriveProperty, typeof(OpticalDevice));
                _dpdBurnContextTargetMedia.AddValueChanged(_targetDevice, BurnContextTargetMediaChanged);

                // Calling the handler directly hands subscribers the new device's current write
                // speeds at once, without waiting for the next disc change.
                BurnContextTargetMediaChanged(_targetDevice, EventArgs.Empty);
            }

        }

        /// <summary>
        /// BurnContextTargetMediaChanged
        /// Serves setting the targetMedia property that is normally done by the mainWindow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BurnContextTargetMediaChanged(object sender, EventArgs e)
        {
            if (null == sender)
            {
                throw new ArgumentNullException();
            }
            var dev = sender as OpticalDevice;
            // Nothing is raised for a sender that is not an OpticalDevice, an empty drive, or a
            // disc without write speeds.
            if (null != dev && null != dev.CurrentDiscInDrive && null != dev.CurrentDiscInDrive.CurrentWriteSpeeds && dev.CurrentDiscInDrive.CurrentWriteSpeeds.Count > 0)
            {
                Logger.Debug("BurnModel: The write speeds of the target device have changed");
                // Reading the event into a local first means the null check and the call see the
                // same delegate.
                var handler = TargetWriteSpeedsChanged;
                if (null != handler)
                {
                    var args = new TargetWriteSpeedArgs { WriteSpeeds = dev.CurrentDiscInDrive.CurrentWriteSpeeds, LogicalWriteSpeeds = dev.CurrentDiscInDrive.LogicalWriteSpeeds };
                    handler(this, args);
                }
            }
            return;
        }

        /// <summary>
        /// CurrentDeviceSelectionHasChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDeviceSelectionHasChanged(object sender, EventArgs e)
        {
            try
            {
                // The engine's current item is passed as the sender, so OpticalMediaChanged
                // reports the newly selected device.
                MediaChange(_burnEngine.Devices.CurrentItem, e);
            }
            // NOTE: Due async changes the current device is not more ready and handled 
            //       then. Therefor will be catched here and return from the call at that time.
            catch (System.ArgumentNullException) 
            { }

            return;
        }

        /// <summary>
        /// DriveChange
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void DriveChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset gives no item lists, so every device currently in the engine's list gets a
            // recognition-status watcher.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // first call 
                foreach (OpticalDevice d in _burnEngine.Devices)
                {
                    if (null != d)
                    {
                        DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(OpticalDevice.DiscRecognitionStatusProperty, typeof(OpticalDevice));
                        dpd.AddValueChanged(d, MediaChange);
                    }
                }
            }

            // Each added device gets the same watcher, so inserting a disc there raises
            // OpticalMediaChanged.
            if (null != e.NewItems)
            {
                // read by plugging in a new or changing the reader at a running app (or to add the dpd change in the 'reset' part)
                foreach (var obj in e.NewItems)
                {
                    var d = obj as OpticalDevice;
                    if (null == d) { continue; }

                    // handle the added object
                    DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(OpticalDevice.DiscRecognitionStatusProperty, typeof(OpticalDevice));
                    dpd.AddValueChanged(d, MediaChange);
                }
            }

            // Removed devices lose their watcher and stop raising media events.
            if (null != e.OldItems)
            {
                // handle removing device by removing the eventhandler
                foreach (var obj in e.OldItems)
                {
                    var d = obj as OpticalDevice;
                    if (null == d) { continue; }

                    DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(OpticalDevice.DiscRecognitionStatusProperty, typeof(OpticalDevice));
                    dpd.RemoveValueChanged(d, MediaChange);
                }
            }

        }

        /// <summary>
        /// MediaChange
        /// Serves setting the targetMedia property that is normally done by the mainWindow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void MediaChange(object sender, EventArgs e)
        {
            // Raises the static event with the device as sender; a sender that is not an
            // OpticalDevice is ignored.
            if (null != sender)
            {
                var dev = sender as OpticalDevice;
                if (null != dev)
                {
                    var args = new OpticalMediaChangedArgs { Device = dev };
                    OpticalMediaChanged(sender, args);
                }
            }
        }

        /// <summary>
        /// Dispose(false) only sets the flag, because removing handlers would touch other managed
        /// objects from the finalizer thread.
        /// </summary>
        ~BurnHelper()
        {
            Dispose(false);
        }

        //
        //---
        // ShowDiscInfoDialog
        //---
        //
        static public void ShowDiscInfoDialog(OpticalDevice DefaultDevice = null)
        {
            // One shared instance serves both dialogs; later calls reuse it together with its
            // context and its target device.
            if (null == _ellemexWPFInstance)
            {
                _ellemexWPFInstance = getNewInstance();
            }

            if(null != DefaultDevice) 
            {
                // Setting the target on the shared context also runs
                // BurnContextTargetDeviceChanged on that instance.
                _ellemexWPFInstance.BurnContext.TargetDevice = DefaultDevice;
            }

            // The modal window is owned by the application's main window, so Application.Current
            // has to exist when this runs.
            var diWindow = new DiscInfoDialogWindow(_ellemexWPFInstance.BurnEngine, _ellemexWPFInstance.BurnContext) { Owner = Application.Current.MainWindow };
            diWindow.ShowDialog();
        }

        static public void ShowEraseDialog(OpticalDevice DefaultDevice = null)
        {
            if (null == _ellemexWPFInstance)
            {
                _ellemexWPFInstance = getNewInstance();
            }

            if (null != DefaultDevice)
            {
                _ellemexWPFInstance.BurnContext.TargetDevice = DefaultDevice;
            }

            var diWindow = new EraseDiscDialogWindow(_ellemexWPFInstance.BurnEngine, _ellemexWPFInstance.BurnContext) { Owner = Application.Current.MainWindow };
            diWindow.ShowDialog();
        }

        /// <summary>
        /// cleanup all static elements
        /// </summary>
        static public void ReleaseStaticObjects()
        {
            // The shared instance is disposed first so its handlers leave the engine before the
            // engine is disposed, and the engine goes before the model it was built on. After
            // this, the next constructor creates a fresh engine and model.
            if (null != _ellemexWPFInstance)
            {
                _ellemexWPFInstance.Dispose();
                _ellemexWPFInstance = null;
            }

            if (null != _burnEngine)
            {                
                _burnEngine.Dispose();
                _burnEngine = null;
            }

            if (null != _burnModel)
            {
                _burnModel.Dispose();
                _burnModel = null;
            }

        }
        #region IDisposable Impl.

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag turns repeated calls into no-ops; only Dispose() passes true and
        /// removes the handlers.
        /// </summary>
        private void Dispose(Boolean releaseManagedResources)
        {
            if (!_disposed)
            {
                if (releaseManagedResources)
                {
                    if (null != _burnContext)
                    {
                       _dpdBurnContextTargetDevice.RemoveValueChanged(_burnContext, BurnContextTargetDeviceChanged);                      
                    }
                    if (null != _targetDevice)
                    {
                        _dpdBurnContextTargetMedia.RemoveValueChanged(_targetDevice, BurnContextTargetMediaChanged);                        
                    }                    
                    if (null != _burnEngine)
                    {
                        _burnEngine.Devices.CollectionChanged -= DriveChange;
                        _burnEngine.Devices.CurrentChanged -= CurrentDeviceSelectionHasChanged;
                    }                    
                }
                _disposed = true;
            }
        }
             
        #endregion

        public delegate void TargetWriteSpeedsChangedHandler(object sender, TargetWriteSpeedArgs args);
        /// <summary>
        /// The empty delegate means raising the event never needs a null check.
        /// </summary>
        public event TargetWriteSpeedsChangedHandler TargetWriteSpeedsChanged = delegate { };

        
        public delegate void OpticalMediaChangedHandler(object sender, OpticalMediaChangedArgs args);
        /// <summary>
        /// The event is static, so its subscribers are tied to the type and receive media changes
        /// for every watched device, whichever instance attached the watcher.
        /// </summary>
        public static event OpticalMediaChangedHandler OpticalMediaChanged = delegate { };

        public delegate void TargetDeviceChangedHandler(object sender, OpticalMediaChangedArgs args);
        public event TargetDeviceChangedHandler TargetDeviceChanged = delegate { };
        

        private bool _disposed;
        /// <summary>
        /// _burnEngine, _burnModel and _ellemexWPFInstance are shared by all instances; the
        /// remaining fields belong to one instance.
        /// </summary>
        private static BurnEngine _burnEngine;        
        private static IBurnModel _burnModel;        
        private BurnContext _burnContext;
        private OpticalDevice _targetDevice;        
        private DependencyPropertyDescriptor _dpdBurnContextTargetDevice;        
        private DependencyPropertyDescriptor _dpdBurnContextTargetMedia;        
        private static BurnHelper _ellemexWPFInstance;

    }
}
