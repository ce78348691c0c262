/*
 * Holds the state of one burn, erase or eject workflow for a WPF view. Progress, phases, target
 * device and buffer state live in dependency properties the UI can bind to, while plain properties
 * carry the current action and its result. Actions built by the model's factory report back
 * through ActionStarting, ActionRuns, ActionFailed and ActionSucceeded, and ActionStarting admits
 * one action at a time. Notifications from actions, from disc-status changes on the target device
 * and from compilation property changes all become ActionStateChangedEvent, which is posted to the
 * dispatcher. Requests for user input go out through UserInteractionEvent and come back by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Ellemex.Framework.Burn.ViewModel
{
    /// <summary>
    /// Derives from Freezable so that WPF can clone it, but FreezeCore below refuses freezing, so
    /// instances stay mutable.
    /// </summary>
    public class BurnContext : Freezable
    {
        #region Dependency properties

        /// <summary>
        /// Each change runs TargetDeviceChanged, which moves the disc-status listener from the old
        /// device to the new one; the default is null.
        /// </summary>
        public static readonly DependencyProperty TargetDeviceProperty
            = DependencyProperty.Register(
                "TargetDevice",
                typeof(OpticalDevice),
                typeof(BurnContext),
                new UIPropertyMetadata(null, TargetDeviceChanged));

        /// <summary>
        /// Defaults to true, so a new context reports itself abortable before any action sets this.
        /// </summary>
        public static readonly DependencyProperty IsAbortableProperty
            = DependencyProperty.Register(
                "IsAbortable",
                typeof(bool),
                typeof(BurnContext),
                new UIPropertyMetadata(true));

        public static readonly DependencyProperty BurnProgressProperty
            = DependencyProperty.Register(
                "BurnProgress",
                typeof(double),
                typeof(BurnContext),
                new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty EraseProgressProperty
            = DependencyProperty.Register(
                "EraseProgress",
                typeof(double),
                typeof(BurnContext),
                new UIPropertyMetadata(0.0));
        /// <summary>
        /// Registered without metadata, so this and the two phase properties below start at the
        /// default value of their enum types.
        /// </summary>
        public static readonly DependencyProperty MultiBurnProcessPhaseProperty
            = DependencyProperty.Register(
                "MultiBurnProcessPhase",
                typeof(MultiBurnProcessPhase),
                typeof(BurnContext));

        public static readonly DependencyProperty CurrentBurnPhaseProperty
            = DependencyProperty.Register(
                "CurrentBurnPhase",
                typeof(BurnPhase),
                typeof(BurnContext));

        public static readonly DependencyProperty CurrentSubBurnPhaseProperty
            = DependencyProperty.Register(
                "CurrentSubBurnPhase",
                typeof(SubBurnPhase),
                typeof(BurnContext));

        public static readonly DependencyProperty TransferSpeedProperty
            = DependencyProperty.Register(
                "TransferSpeed",
                typeof(int),
                typeof(BurnContext),
                new UIPropertyMetadata(0));

        /// <summary>
        /// No default is given, so this reads as null until a RecorderBufferState is assigned.
        /// </summary>
        public static readonly DependencyProperty CurrentRecorderBufferStateProperty
            = DependencyProperty.Register("CurrentRecorderBufferState",
                typeof(RecorderBufferState),
                typeof(BurnContext));

        /// <summary>
        /// Registered under the name CurrentTransferItem, which differs from both this field's name
        /// and its wrapper property TransferItem.
        /// </summary>
        public static readonly DependencyProperty TransferItemProperty
            = DependencyProperty.Register("CurrentTransferItem",
                typeof(string),
                typeof(BurnContext));

        /// <summary>
        /// Without metadata this starts at 0, the default of UInt32.
        /// </summary>
        public static readonly DependencyProperty EstimatedEraseTimeProperty
            = DependencyProperty.Register("EstimatedEraseTime",
                typeof(UInt32),
                typeof(BurnContext));

        #endregion Dependency properties

        /// <summary>
        /// Kept so that CreateInstanceCore can build a new context over the same model.
        /// </summary>
        private IBurnModel _burnModel;

        /// <summary>
        /// Built once in the constructor by the model's factory, which is handed this context;
        /// Shutdown relies on its Burn, Erase and Eject actions being present.
        /// </summary>
        public IActionFactory Actions
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true if the BurnContext is performing a burn, erase or eject action.
        /// Use this method to disable/enable controls.
        /// </summary>
        public bool ActionIsRunning
        {
            // Set by ActionStarting and cleared by ActionFailed or ActionSucceeded; ActionStarting
            // checks this flag to refuse a second action.
            get;
            private set;
        }

        /// <summary>
        /// Reference to the current action, used for CancelCurrentAction and generic
        /// notifications. Only call those with arguments equal to this value - the control
        /// system will then be consistent.
        /// </summary>
        public IAction CurrentAction
        {
            // Assigned by ActionStarting and left in place after the action finishes, so it still
            // names the last action once ActionIsRunning is false.
            get;
            set;
        }

        /// <summary>
        /// Not read anywhere in this class; CloneCore copies it by hand, because it is a plain
        /// property that base cloning does not carry.
        /// </summary>
        public bool FullErase
        {
            get;
            set;
        }

        /// <summary>
        /// The number of the copy being burned in a multi-copy job; 0 outside such a job.
        /// </summary>
        public int CopyNumber
        {
            get;
            set;
        }

        // for burn and erase error handling
        // contains the final result of the action
        public ActionFinishedArgs LastError
        {
            // Replaced by a fresh ActionFinishedArgs in ActionStarting, and passed as the event
            // data of ActionFinished.
            get;
            set;
        }

        /// <summary>
        /// Raised only through OnActionStateChanged, which queues it on the dispatcher.
        /// </summary>
        public event ActionStateChangedEventHandler ActionStateChangedEvent;

        /// <summary>
        /// Raised synchronously by OnUserInteraction; handlers answer through the event args.
        /// </summary>
        public event UserInteractionEventHandler UserInteractionEvent;

        /// <summary>
        /// Raised from ActionStarting after the new action has already been recorded.
        /// </summary>
        public event ActionStartedHandler ActionStarted;

        /// <summary>
        /// Raised synchronously from RaiseActionFinished with LastError as its args.
        /// </summary>
        public event ActionFinishedHandler ActionFinished;

        public bool AutomaticUserInteractionOnWrongMedia
        {
            get;
            set;
        }

        private ICompilation _compilation;

        [CLSCompliant(false)]
        public ICompilation Compilation
        {
            get
            {
                return _compilation;
            }
            set
            {
                // Detach from the old compilation first, so replacing it or setting the same
                // instance again never leaves a second subscription; after that, PropertyChanged
                // on the new compilation feeds OnActionStateChanged.
                if (_compilation != null)
                {
                    _compilation.PropertyChanged -= CompilationPropertyChangedEventHandler;
                }
                _compilation = value;
                if (_compilation != null)
                {
                    _compilation.PropertyChanged += CompilationPropertyChangedEventHandler;
                }
            }
        }

        public string ImageRecorderFileName
        {
            get
            {
                // Every read raises a SelectImageFile interaction seeded with an empty string, and
                // a handler must write a non-empty file name back into the ref object.
                string result = "";
                object o = result;

                OnUserInteraction(UserInteractionInputType.SelectImageFile, ref o);
                // A handler that stores a non-string value makes this cast throw an
                // InvalidCastException.
                result = (string)o;
                // A null or empty answer, including the case with no handler attached, becomes an
                // InvalidOperationException.
                if (string.IsNullOrEmpty(result))
                {
                    throw new InvalidOperationException("The RetrieveImageRecorderInfo event MUST be handled!");
                }
                return result;
            }
        }

        #region TargetDevice

        /// <summary>
        /// Assigning a different device runs TargetDeviceChanged; assigning the same instance again
        /// does not, because WPF skips unchanged values.
        /// </summary>
        public OpticalDevice TargetDevice
        {
            get
            {
                return (OpticalDevice)GetValue(TargetDeviceProperty);
            }
            set
            {
                SetValue(TargetDeviceProperty, value);
            }
        }

        #endregion TargetDevice

        #region IsAbortable

        public bool IsAbortable
        {
            get
            {
                return (bool)GetValue(IsAbortableProperty);
            }
            set
            {
                SetValue(IsAbortableProperty, value);
            }
        }

        #endregion IsAbortable

        #region Burn progress

        public double BurnProgress
        {
            get
            {
                return (double)GetValue(BurnProgressProperty);
            }
            set
            {
                SetValue(BurnProgressProperty, value);
            }
        }

        #endregion Burn progress

        #region Erase progress

        public double EraseProgress
        {
            get
            {
                return (double)GetValue(EraseProgressProperty);
            }
            set
            {
                SetValue(EraseProgressProperty, value);
            }
        }

        #endregion Erase progress

        #region MultiBurnProcessPhase

        public MultiBurnProcessPhase MultiBurnProcessPhase
        {
            get
            {
                return (MultiBurnProcessPhase)GetValue(MultiBurnProcessPhaseProperty);
            }
            set
            {
                SetValue(MultiBurnProcessPhaseProperty, value);
            }
        }

        #endregion MultiBurnProcessPhase

        #region CurrentBurnPhase

        public BurnPhase CurrentBurnPhase
        {
            get
            {
                return (BurnPhase)GetValue(CurrentBurnPhaseProperty);
            }
            set
            {
                SetValue(CurrentBurnPhaseProperty, value);
            }
        }

        #endregion CurrentBurnPhase

        #region CurrentSubBurnPhase

        public SubBurnPhase CurrentSubBurnPhase
        {
            get
            {
                return (SubBurnPhase)GetValue(CurrentSubBurnPhaseProperty);
            }
            set
            {
                SetValue(CurrentSubBurnPhaseProperty, value);
            }
        }

        #endregion CurrentSubBurnPhase

        #region TransferSpeed

        public int TransferSpeed
        {
            get
            {
                return (int)GetValue(TransferSpeedProperty);
            }
            set
            {
                SetValue(TransferSpeedProperty, value);
            }
        }

        #endregion TransferSpeed

        #region RecorderBufferState

        /// <summary>
        /// Clean up method which must be called when the BurnContext should be disposed
        /// </summary>
        public void Shutdown()
        {
            // An action is aborted only when one is running and it reports CanAbort.
            if (ActionIsRunning && CurrentAction.CanAbort)
            {
                CurrentAction.Abort();
            }
            // All three factory actions are disposed whether or not any of them ran.
            Actions.Burn.Dispose();
            Actions.Erase.Dispose();
            Actions.Eject.Dispose();
        }

        /// <summary>
        /// A plain field bag held by CurrentRecorderBufferState; it is marked non-CLS-compliant
        /// because of its UInt32 fields.
        /// </summary>
        [CLSCompliant(false)]
        public class RecorderBufferState : EventArgs
        {
            public UInt32 recorderBufferSize;

            public UInt32 recorderBufferFilled;

            public bool recorderBufferStateAvailable;
        }

        public RecorderBufferState CurrentRecorderBufferState
        {
            get
            {
                return (RecorderBufferState)GetValue(CurrentRecorderBufferStateProperty);
            }
            set
            {
                SetValue(CurrentRecorderBufferStateProperty, value);
            }
        }

        #endregion RecorderBufferState

        #region TransferItem

        public string TransferItem
        {
            get
            {
                return (string)GetValue(TransferItemProperty);
            }
            set
            {
                SetValue(TransferItemProperty, value);
            }
        }

        #endregion TransferItem

        #region EstimatedEraseTime

        public UInt32 EstimatedEraseTime
        {
            get
            {
                return (UInt32)GetValue(EstimatedEraseTimeProperty);
            }
            set
            {
                SetValue(EstimatedEraseTimeProperty, value);
            }
        }
        #endregion EstimatedEraseTime
        /// <summary>
        /// Constructs a BurnContext for use with the various media factories.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Thrown when model is null.
        /// </exception>
        public BurnContext(IBurnModel model)
        {
            // The model is required because the action factory is taken from it straight away.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _burnModel = model;
            ActionIsRunning = false;
            // Runs after _burnModel and ActionIsRunning are set, because the factory is handed
            // this context while it is still being constructed.
            Actions = model.ActionFactoryFactory.CreateActionFactory(this);
        }

        // Called from Actions, when an action starts
        public bool ActionStarting(IAction action)
        {
            // Returns false and changes nothing while another action is running, so the caller can
            // tell its action was not admitted.
            if (ActionIsRunning)
            {
                return false;
            }
            ActionIsRunning = true;
            CurrentAction = action;
            // Reset the previous result so LastError describes only this action; its fields start
            // at their default values.
            LastError = new ActionFinishedArgs();

            // ActionStarted runs synchronously on the caller's thread, after ActionIsRunning and
            // CurrentAction have been updated.
            if (ActionStarted != null)
            {
                var args = new ActionStartedArgs();
                args.StartedAction = CurrentAction;
                ActionStarted.Invoke(this, args);
            }
            return true;
        }

        // Actionspecific event handlers (triggered by events from the action)
        public void ActionRuns(IAction action)
        {
            // Only forwards a state-change notification; unlike the finishing calls, it does not
            // compare action with CurrentAction.
            OnActionStateChanged();
        }

        public void ActionFailed(IAction action)
        {
            // Only the action recorded by ActionStarting may finish, compared by reference; any
            // other instance throws without touching state.
            if (action != CurrentAction)
            {
                throw new InvalidOperationException("This action is not currently running");
            }
            // Cleared before the events are raised, so ActionFinished handlers can already start
            // the next action through ActionStarting.
            ActionIsRunning = false;
            RaiseActionFinished();
        }

        /// <summary>
        /// Does the same work as ActionFailed; the outcome that handlers see is whatever LastError
        /// holds.
        /// </summary>
        public void ActionSucceeded(IAction action)
        {
            if (action != CurrentAction)
            {
                throw new InvalidOperationException("This action is not currently running");
            }
            ActionIsRunning = false;
            RaiseActionFinished();
        }

        // called when state changes, e.g. if TargetDevice changes/is Burning/idle
        internal void OnActionStateChanged()
        {
            // Posted through this context's Dispatcher, so it may be called from any thread and
            // handlers run later on the dispatcher thread; the null check runs when the queued
            // delegate runs, so whoever is subscribed at that moment is called.
            Dispatcher.BeginInvoke(new System.Action(
                delegate
                {
                    if (ActionStateChangedEvent != null)
                    {
                        ActionStateChangedEvent(this, EventArgs.Empty);
                    }
                }));
        }

        internal void RaiseActionFinished()
        {
            OnActionStateChanged();
            // Unlike the queued state-change event, ActionFinished runs synchronously on the
            // calling thread, so its handlers may run before the ActionStateChangedEvent handlers
            // do.
            if (ActionFinished != null)
            {
                ActionFinished(this, LastError);
            }
        }

        // applications must handle the OnUserInteraction event - e.g. to open a file browser, confirm an erase type, etc. -
        // and return the new, modified value
        public UserInteractionReturnType OnUserInteraction(UserInteractionInputType inputType,
            ref object Data)
        {
            // With no subscriber, the result is NotHandled and Data is left unchanged;
            // ImageRecorderFileName then sees its empty string and throws.
            UserInteractionReturnType result = UserInteractionReturnType.NotHandled;
            if (UserInteractionEvent != null)
            {
                var args = new UserInteractionEventArgs();
                args.InteractionInput = inputType;
                args.Data = Data;

                // All handlers run synchronously on one shared args object, so the last handler to
                // set InteractionReturn or Data decides; if no handler sets InteractionReturn, it
                // keeps the enum's default value.
                UserInteractionEvent(this, args);
                result = args.InteractionReturn;
                // Writes the possibly replaced value back to the caller's ref argument.
                Data = args.Data;
            }
            return result;
        }

        public class ActionStartedArgs : EventArgs
        {
            public IAction StartedAction;
        }

        /// <summary>
        /// A fresh instance from ActionStarting has FinalResult at its enum default and
        /// FinalErrorReport null.
        /// </summary>
        public class ActionFinishedArgs : EventArgs
        {
            public BurnError FinalResult;
            public string FinalErrorReport;
        };

        public delegate void ActionStartedHandler(object sender, ActionStartedArgs args);

        public delegate void ActionFinishedHandler(object sender, ActionFinishedArgs args);

        public delegate void ActionStateChangedEventHandler(object sender, EventArgs e);

        public class UserInteractionEventArgs : EventArgs
        {
            public UserInteractionInputType InteractionInput
            {
                get;
                set;
            }

            public UserInteractionReturnType InteractionReturn
            {
                get;
                set;
            }

            public Object Data
            {
                get;
                set;
            }
        }

        public class WaitForMediaInfo
        {
            public HashSet<MediaType> ExpectedMediaTypes;

            public MediaType DetectedMediaType;

            public BurnError ReasonForWait;
        }

        public delegate void UserInteractionEventHandler(object sender, UserInteractionEventArgs e);

        private static void TargetDeviceChanged(DependencyObject depObject, DependencyPropertyChangedEventArgs e)
        {
            // Guards the static callback: a null object throws ArgumentNullException, and an
            // object whose runtime type name is not exactly BurnContext throws
            // InvalidOperationException before the cast.
            if (null == depObject)
            {
                throw new ArgumentNullException();
            }

            System.Type type = depObject.GetType();
            if ("BurnContext" != type.Name)
            {
                throw new InvalidOperationException();
            }

            var burnContext = depObject as BurnContext;
            // Hands off to the instance overload, which holds the listener logic.
            burnContext.TargetDeviceChanged(e);
        }

        /// <summary>
        /// TargetDevicePropertyHandler
        /// Called whenever the TargetDeviceProperty changes
        /// </summary>
        private void TargetDeviceChanged(DependencyPropertyChangedEventArgs e)
        {
            // Notify first, so the UI re-evaluates its controls for the new device even when the
            // new value is null.
            OnActionStateChanged();
            if (e.NewValue != null)
            {
                var opticalDevice = e.NewValue as OpticalDevice;
                if (null != opticalDevice)
                {
                    // Add property value changed handler for current target device.
                    DependencyPropertyDescriptor descr = DependencyPropertyDescriptor.FromProperty(
                        OpticalDevice.DiscRecognitionStatusProperty,
                        typeof(OpticalDevice));

                    // Each change to the new device's DiscRecognitionStatus reaches MediaChange
                    // and becomes a state-change notification, until the block below removes the
                    // listener when the device is replaced.
                    descr.AddValueChanged(
                        opticalDevice,
                        MediaChange);
                }
            }
            // The old device is detached after the new one is attached; WPF calls this only when
            // the value really changed, so the two devices differ.
            if (e.OldValue != null)
            {
                try
                {
                    var opticalDevice = e.OldValue as OpticalDevice;
                    // Remove property value changed handler for old target device.
                    DependencyPropertyDescriptor descr = DependencyPropertyDescriptor.FromProperty(
                        OpticalDevice.DiscRecognitionStatusProperty,
                        typeof(OpticalDevice));

                    descr.RemoveValueChanged(
                        opticalDevice,
                        MediaChange);
                }
                catch (InvalidCastException)
                {
                    // The failure is only logged, and the new device's listener stays registered.
                    Log.Warn("BurnContext:TargetDeviceChanged", "Could not unregister old DiscRecognitionStatusProperty property listener!");
                }
            }
        }

        //recognize media change during wait for media
        private void MediaChange(Object sender, EventArgs e)
        {
            // Sender and args are ignored; only the queued notification matters.
            OnActionStateChanged();
        }

        internal void CompilationPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the compilation raises a state change, whatever the property
            // name.
            OnActionStateChanged();
        }

        #region Freezable inherited methods below

        // this method is an inherited 'virtual abstract' method that must be implemented
        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning creates the new instance here; it gets its own action factory from
            // the same model rather than the source's actions.
            return new BurnContext(_burnModel);
        }

        protected override void CloneCore(Freezable sourceFreezable)
        {
            // The base copies the dependency property values, such as device, progress and phases,
            // but not the plain CLR properties, hence FullErase below.
            base.CloneCore(sourceFreezable);    // call the base version

            // WritePreamble checks thread access and that this instance is not frozen before the
            // writes below; WritePostscript then raises the Freezable change notification.
            WritePreamble();
            if (null == sourceFreezable)
            {
                throw new ArgumentNullException("sourceFreezable");
            }
            var sourceClass = (BurnContext)sourceFreezable;

            // Compilation set to null since it might be assigned by Client afterwards and
            // BurnContext must then be cloned again!
            Compilation = null;
            // FullErase is the only CLR property carried over; CopyNumber, CurrentAction,
            // LastError, AutomaticUserInteractionOnWrongMedia and event subscribers start fresh on
            // the clone.
            FullErase = sourceClass.FullErase;

            WritePostscript();    // mark the end of the write
        }

        protected override bool FreezeCore(bool isChecking)
        {
            // Returning false reports that the context cannot be frozen, so CanFreeze is false and
            // calling Freeze throws.
            return false;
        }
        #endregion
    }
}
