/*
 * Runs face detection and face identification as one process-wide singleton that relays results
 * from its workers to subscribers. Initialize creates the working folders, builds the recognition
 * implementation and one TaskDispatcher that the FaceDetector and FaceIdentifier share, and wires
 * their events to the private relay handlers. Engine start-up then runs on a CustomThreadPool
 * worker and is reported through InitializeFinished. Stop, Restart and Shutdown change isStopped
 * under startStopSyncObj, and that flag gates the non-forced start calls and result relays.
 * Dispatcher start and finish toggle a sleep-preventing PowerManagement object and are relayed as
 * ScanStarted and ScanEnded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Toolkit;
using EvdaZa.Helper;
using Ellemex.Framework.MediaLibrary.Extensions;
using System.Text;
using Elnolin.Plugin.FaceScannerLib.FrSDKWrapper;

namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// The owned disposables (power management, dispatcher, recognition implementation) are
    /// released by Shutdown rather than by a Dispose method.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "There is no need to implement IDispose for singleton object")]
    public sealed class FaceScanner
    {
        /// <summary>
        /// Assigned once by the static constructor and never replaced, so every caller of Instance
        /// gets the same object.
        /// </summary>
        private static readonly FaceScanner instance;

        /// <summary>
        /// Created in Initialize before the background start-up is queued. Shutdown disposes it and
        /// sets it to null outside the start/stop lock.
        /// </summary>
        private FaceRecognitionImpl recognitionImplementor;

        private FaceDetector detector;

        private FaceIdentifier identifier;

        /// <summary>
        /// The detector and the identifier share this dispatcher. Its Started and Finished events
        /// drive power management and the ScanStarted and ScanEnded relays.
        /// </summary>
        private TaskDispatcher dispatcher;

        /// <summary>
        /// Guards isStopped transitions and the nulling of detector, identifier and dispatcher in
        /// Shutdown, so a start call never sees a half-torn-down scanner.
        /// </summary>
        private readonly object startStopSyncObj = new object();

        /// <summary>
        /// A separate lock for creating and disposing powerManagement inside the pool callbacks, so
        /// those callbacks never wait on startStopSyncObj.
        /// </summary>
        private readonly object powerManagementSync = new object();

        /// <summary>
        /// Volatile so the IsStopped getter, which reads without the lock, sees the latest value
        /// written under the lock.
        /// </summary>
        private volatile bool isStopped;

        private PowerManagement powerManagement;

        /// <summary>
        /// Backing delegate for FaceDetected. The custom accessors update it without a lock. The
        /// relay copies it to a local before invoking, so a concurrent unsubscribe cannot null it
        /// between the check and the call.
        /// </summary>
        private EventHandler<FaceDetectedEventArgs> faceDetected;

        private EventHandler<FaceDetectProgressChangedEventArgs> detectProgressChanged;

        private EventHandler<FaceIdentifiedEventArgs> faceIdentified;

        private EventHandler<InitializeFinishedEventArgs> initializeFinished;

        private EventHandler scanStarted;

        private EventHandler scanEnded;

        static FaceScanner()
        {
            instance = new FaceScanner();
            EvdaZa.Diagnostics.Trace.SetMark(typeof(FaceScanner).FullName + " (.cctor)");
        }

        private FaceScanner()
        {
            EvdaZa.Diagnostics.Trace.SetMark(this.GetType().FullName + " (.ctor)");
        }

        public static FaceScanner Instance
        {
            get
            {
                return instance;
            }
        }

        internal FaceRecognitionImpl Implementor
        {
            get { return this.recognitionImplementor; }
        }

        public bool IsStopped
        {
            get { return this.isStopped; }
        }

        /// <summary>
        /// Lock-free subscription. The accessor reads the current delegate, combines it with the
        /// new handler into a new delegate, and publishes that only if the field still holds what
        /// was read. If two threads add at once, one exchange succeeds and the other sees that the
        /// returned value differs from prev, so it retries on top of the winner's delegate and
        /// neither handler is lost.
        /// </summary>
        public event EventHandler<FaceDetectedEventArgs> FaceDetected
        {
            add
            {
                var orig = this.faceDetected;
                EventHandler<FaceDetectedEventArgs> prev;

                do
                {
                    prev = orig;
                    var @new = prev + value;
                    orig = Interlocked.CompareExchange(ref this.faceDetected, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }

            remove
            {
                var orig = this.faceDetected;
                EventHandler<FaceDetectedEventArgs> prev;

                do
                {
                    prev = orig;
                    // Removing a handler that was never added leaves the delegate unchanged.
                    // Removing the last handler stores null, which the relays treat as having no
                    // subscribers.
                    var @new = prev - value;
                    orig = Interlocked.CompareExchange(ref this.faceDetected, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }
        }

        /// <summary>
        /// Same compare-and-swap add and remove pattern as FaceDetected, applied to the progress
        /// delegate.
        /// </summary>
        public event EventHandler<FaceDetectProgressChangedEventArgs> DetectProgressChanged
        {
            add
            {
                var orig = this.detectProgressChanged;
                EventHandler<FaceDetectProgressChangedEventArgs> prev;

                do
                {
                    prev = orig;
                    var @new = prev + value;
                    orig = Interlocked.CompareExchange(ref this.detectProgressChanged, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }

            remove
            {
                var orig = this.detectProgressChanged;
                EventHandler<FaceDetectProgressChangedEventArgs> prev;

                do
                {
                    prev = orig;
                    var @new = prev - value;
                    orig = Interlocked.CompareExchange(ref this.detectProgressChanged, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern, applied to the identification-result delegate.
        /// </summary>
        public event EventHandler<FaceIdentifiedEventArgs> FaceIdentified
        {
            add
            {
                var orig = this.faceIdentified;
                EventHandler<FaceIdentifiedEventArgs> prev;

                do
                {
                    prev = orig;
                    var @new = prev + value;
                    orig = Interlocked.CompareExchange(ref this.faceIdentified, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }

            remove
            {
                var orig = this.faceIdentified;
                EventHandler<FaceIdentifiedEventArgs> prev;

                do
                {
                    prev = orig;
                    var @new = prev - value;
                    orig = Interlocked.CompareExchange(ref this.faceIdentified, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern. InitializeThread raises this event from a pool thread.
        /// </summary>
        public event EventHandler<InitializeFinishedEventArgs> InitializeFinished
        {
            add
            {
                var orig = this.initializeFinished;
                EventHandler<InitializeFinishedEventArgs> prev;

                do
                {
                    prev = orig;
                    var @new = prev + value;
                    orig = Interlocked.CompareExchange(ref this.initializeFinished, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }

            remove
            {
                var orig = this.initializeFinished;
                EventHandler<InitializeFinishedEventArgs> prev;

                do
                {
                    prev = orig;
                    var @new = prev - value;
                    orig = Interlocked.CompareExchange(ref this.initializeFinished, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern. TaskDispatcher_Started raises this event.
        /// </summary>
        public event EventHandler ScanStarted
        {
            add
            {
                var orig = this.scanStarted;
                EventHandler prev;

                do
                {
                    prev = orig;
                    var @new = prev + value;
                    orig = Interlocked.CompareExchange(ref this.scanStarted, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }

            remove
            {
                var orig = this.scanStarted;
                EventHandler prev;

                do
                {
                    prev = orig;
                    var @new = prev - value;
                    orig = Interlocked.CompareExchange(ref this.scanStarted, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern. TaskDispatcher_Ended raises this event.
        /// </summary>
        public event EventHandler ScanEnded
        {
            add
            {
                var orig = this.scanEnded;
                EventHandler prev;

                do
                {
                    prev = orig;
                    var @new = prev + value;
                    orig = Interlocked.CompareExchange(ref this.scanEnded, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }

            remove
            {
                var orig = this.scanEnded;
                EventHandler prev;

                do
                {
                    prev = orig;
                    var @new = prev - value;
                    orig = Interlocked.CompareExchange(ref this.scanEnded, @new, prev);
                }
                while (!ReferenceEquals(orig, prev));
            }
        }

        /// <summary>
        /// A null settings argument makes the whole call a no-op, and nothing is created.
        /// Folder-creation failures are rethrown whatever their type, but only IO-related ones are
        /// traced first.
        /// </summary>
        public void Initialize(FaceScannerSettings settings)
        {
            if (settings != null)
            {
                try
                {
                    if (!Directory.Exists(settings.FaceImageFolderPath))
                    {
                        Directory.CreateDirectory(settings.FaceImageFolderPath);
                    }
    
                    if (!Directory.Exists(settings.FaceIdentifyFolderPath))
                    {
                        Directory.CreateDirectory(settings.FaceIdentifyFolderPath);
                    }
                }
                catch (Exception e)
                {
                    if (e.IsIORelatedException())
                    {
                        Trace.TraceError("Could not generate the temp folder for face recognition");
                    }

                    throw;
                }
                
                // Assigned before the start-up work is queued, because InitializeThread calls
                // Initialize on this field.
                this.recognitionImplementor = new CognitecFaceRecognitionImpl();

                this.dispatcher = new TaskDispatcher();
                this.dispatcher.Started += this.TaskDispatcher_Started;
                this.dispatcher.Finished += this.TaskDispatcher_Ended;

                // The detector and the identifier receive the same dispatcher, so both kinds of
                // work are stopped by one Shutdown call on it.
                this.detector = new FaceDetector(this.dispatcher);
                this.detector.FaceDetected += this.FaceDetector_FaceDetected;
                this.detector.DetectProgressChanged += this.FaceDetector_DetectProgressChanged;

                this.identifier = new FaceIdentifier(this.dispatcher);
                this.identifier.FaceIdentified += this.FaceIdentifier_FaceIdentified;

                // Initialize returns before the engine is ready. The outcome arrives later through
                // InitializeFinished.
                CustomThreadPool.QueueUserWorkItem(this.InitializeThread, settings);
            }
        }

        /// <summary>
        /// Runs on a pool thread. The boolean from the implementation's Initialize is mapped to
        /// Success or Error. The event is raised with a null sender.
        /// </summary>
        private void InitializeThread(object state)
        {
            var setting = (FaceScannerSettings)state;
            var result = (this.recognitionImplementor.Initialize(setting)) ? InitializeResultType.Success : InitializeResultType.Error;
            var handler = this.initializeFinished;
            if (handler != null)
            {
                handler(null, new InitializeFinishedEventArgs() { ResultType = result });
            }
        }

        /// <summary>
        /// Returns true only when this call moves the scanner from running to stopped. A second
        /// Stop returns false and does nothing. The detector and identifier are kept, so Restart
        /// can resume without a new Initialize.
        /// </summary>
        public bool Stop()
        {
            bool result = false;
            lock (this.startStopSyncObj)
            {
                result = !this.isStopped;

                if (!this.isStopped)
                {
                    this.isStopped = true;

                    if (this.dispatcher != null)
                    {
                        this.dispatcher.Shutdown();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only clears the flag and returns true if the scanner was stopped. It queues no work, so
        /// callers must call StartDetectFaces or StartIdentifyFaces again.
        /// </summary>
        public bool Restart()
        {
            bool result = false;
            lock (this.startStopSyncObj)
            {
                result = this.isStopped;

                if (this.isStopped)
                {
                    this.isStopped = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Tear-down order: first mark the scanner stopped so later start calls and relays bail
        /// out, then release power management, then detach and clear the detector's and
        /// identifier's events, and finally shut down and unhook the dispatcher. After this,
        /// Restart clears the flag, but StartDetectFaces only traces an error because the detector
        /// is null.
        /// </summary>
        public void Shutdown()
        {
            lock (this.startStopSyncObj)
            {
                this.isStopped = true;

                if (this.powerManagement != null)
                {
                    this.powerManagement.Dispose();
                    this.powerManagement = null;
                }

                if (this.detector != null)
                {
                    this.detector.FaceDetected -= this.FaceDetector_FaceDetected;
                    this.detector.DetectProgressChanged -= this.FaceDetector_DetectProgressChanged;
                    this.detector.ClearEvent();
                    this.detector = null;
                }

                if (this.identifier != null)
                {
                    this.identifier.FaceIdentified -= this.FaceIdentifier_FaceIdentified;
                    this.identifier.ClearEvent();
                    this.identifier = null;
                }

                if (this.dispatcher != null)
                {
                    this.dispatcher.Shutdown();
                    this.dispatcher.Started -= this.TaskDispatcher_Started;
                    this.dispatcher.Finished -= this.TaskDispatcher_Ended;
                    this.dispatcher = null;
                }
            }

            // Done after the lock is released, once the detector, identifier and dispatcher fields
            // have been cleared.
            if (this.recognitionImplementor != null)
            {
                this.recognitionImplementor.Dispose();
                this.recognitionImplementor = null;
            }
        }

        /// <summary>
        /// Power management is created on a pool thread under its own lock. The null check keeps a
        /// repeated Started event from creating a second instance. ScanStarted is raised
        /// synchronously on the dispatcher's thread, with this object as the sender.
        /// </summary>
        private void TaskDispatcher_Started(object sender, EventArgs e)
        {
            CustomThreadPool.QueueUserWorkItem(() =>
            {
                lock (this.powerManagementSync)
                {
                    if (this.powerManagement == null)
                    {
                        this.powerManagement = new PowerManagement(PowerManagementModes.PreventSystemSleep);
                    }
                }
            });

            var handler = this.scanStarted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Mirrors TaskDispatcher_Started: the sleep-preventing object is disposed on a pool
        /// thread, and ScanEnded is raised synchronously.
        /// </summary>
        private void TaskDispatcher_Ended(object sender, EventArgs e)
        {
            CustomThreadPool.QueueUserWorkItem(() =>
            {
                lock (this.powerManagementSync)
                {
                    if (this.powerManagement != null)
                    {
                        this.powerManagement.Dispose();
                        this.powerManagement = null;
                    }
                }
            });

            var handler = this.scanEnded;
            if (handler != null)
            {
                handler(this, e);
            }
        }
       
        /// <summary>
        /// Keys of zero or below are ignored. The shared dispatcher is shut down before the forced
        /// detection starts. isStopped is not checked, and FaceDetector_FaceDetected also lets
        /// forced results through while the scanner is stopped.
        /// </summary>
        public void ForceDetectFaceFromPhoto(long photoKey, bool shouldRestartDetecting)
        {
            if (photoKey <= 0)
            {
                return;
            }

            lock (this.startStopSyncObj)
            {
                if (this.dispatcher != null)
                {
                    this.dispatcher.Shutdown();
                }

                this.detector.ForceDetectFace(photoKey, shouldRestartDetecting);
            }
        }

        /// <summary>
        /// Does nothing while the scanner is stopped. A null detector, which occurs before
        /// Initialize or after Shutdown, is traced and ignored.
        /// </summary>
        public void StartDetectFaces()
        {
            lock (this.startStopSyncObj)
            {
                if (this.isStopped)
                {
                    return;
                }

                if (this.detector == null)
                {
                    Trace.TraceError("detector Error!");
                    return;
                }

                this.detector.DetectFaces();
            }
        }

        /// <summary>
        /// The first null check, made without the lock, is a fast exit. The check is repeated
        /// inside the lock because Shutdown can null the detector in between.
        /// </summary>
        public void CancelDetect(IEnumerable<long> photoKeys)
        {
            if (this.detector == null)
            {
                Trace.TraceError("detector Error!");
                return;
            }
            lock (this.startStopSyncObj)
            {
                if (this.detector != null)
                {
                    this.detector.CancelDetect(photoKeys);
                }
            }
        }

        /// <summary>
        /// Non-forced results are dropped if the scanner is stopped when they arrive, even if
        /// detection began while it was running.
        /// </summary>
        private void FaceDetector_FaceDetected(object sender, FaceDetectedEventArgs e)
        {
            // if it's force, so no need checking Stop.
            if (!e.IsForce)
            {
                lock (this.startStopSyncObj)
                {
                    if (this.isStopped)
                    {
                        return;
                    }
                }
            }

            var handler = this.faceDetected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Progress is relayed even while the scanner is stopped, and with a null sender, unlike
        /// the result relays.
        /// </summary>
        private void FaceDetector_DetectProgressChanged(object sender, FaceDetectProgressChangedEventArgs e)
        {
            var handler = this.detectProgressChanged;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        /// <summary>
        /// Same gating as StartDetectFaces: nothing happens while stopped, and a null identifier is
        /// traced.
        /// </summary>
        public void StartIdentifyFaces()
        {
            lock (this.startStopSyncObj)
            {
                if (this.isStopped)
                {
                    return;
                }

                if (this.identifier == null)
                {
                    Trace.TraceInformation("Face recognition, identifier is empty");
                    return;
                }

                this.identifier.IdentifyFaces();
            }
        }

        /// <summary>
        /// Unlike StartIdentifyFaces, this ignores isStopped and passes true, so its results bypass
        /// the stop check in FaceIdentifier_FaceIdentified.
        /// </summary>
        public void ForceStartIdentifyFaces()
        {

            lock (this.startStopSyncObj)
            {
                if (this.identifier == null)
                {
                    Trace.TraceInformation("Face recognition, identifier is empty");
                    return;
                }

                this.identifier.IdentifyFaces(true);
            }
        }

        /// <summary>
        /// Same filtering as FaceDetector_FaceDetected: non-forced results are dropped while the
        /// scanner is stopped.
        /// </summary>
        private void FaceIdentifier_FaceIdentified(object sender, FaceIdentifiedEventArgs e)
        {
            // if it's force, so no need checking Stop.
            if (!e.IsForce)
            {
                lock (this.startStopSyncObj)
                {
                    if (this.isStopped)
                    {
                        return;
                    }
                }
            }

            var handler = this.faceIdentified;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Returns null only when both base directories are null or empty. Otherwise it returns a
        /// GUID turned into a relative path with two one-character folder levels, and creates those
        /// folders under each non-empty base.
        /// </summary>
        public static string GetFaceName(string baseImageDirectory, string baseFirDirectory)
        {
            if (string.IsNullOrEmpty(baseImageDirectory) && string.IsNullOrEmpty(baseFirDirectory))
            {
                return null;
            }

            // Resulting format: A\B\rest of the GUID
            var builder = new StringBuilder(MediaLibrary.GenerateGuid());
            // The insert at index 2 is done first, so that index 1 still refers to the original
            // second character. For a GUID text of "abcdef", this insert gives "ab\cdef" and the
            // next gives "a\b\cdef".
            builder.Insert(2, '\\');
            builder.Insert(1, '\\');
            string guid = builder.ToString();
            // Keeps everything before the last separator. Continuing the example, "a\b\cdef"
            // yields the folder part "a\b".
            string relativeFolderToBase = guid.ToString().Substring(0, guid.LastIndexOf('\\'));
            try
            {
                if (!string.IsNullOrEmpty(baseImageDirectory))
                {
                    // The trailing separator is added before combining, so Path.Combine produces,
                    // for example, base\a\b.
                    var fileFolder = Path.Combine(baseImageDirectory.AddTrailingDirectorySeparator(), relativeFolderToBase);
                    if (!Directory.Exists(fileFolder))
                    {
                        Directory.CreateDirectory(fileFolder);
                    }
                }

                if (!string.IsNullOrEmpty(baseFirDirectory))
                {
                    var firFolder = Path.Combine(baseFirDirectory.AddTrailingDirectorySeparator(), relativeFolderToBase);
                    if (!Directory.Exists(firFolder))
                    {
                        Directory.CreateDirectory(firFolder);
                    }
                }
            }
            catch (Exception e)
            {
                if (e.IsIORelatedException())
                {
                    Trace.TraceError("GetFaceNameCallback : Create directory failed");
                }

                throw;
            }

            // Returns the full relative name, such as "a\b\cdef", whose folder part now exists
            // under each given base.
            return guid;
        }
    }
}
