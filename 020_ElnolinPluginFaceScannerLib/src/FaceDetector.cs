/*
 * FaceDetector queues face-detection tasks on a TaskDispatcher and turns the events of those tasks
 * into its own face-detected, progress and cancel events. The constructor subscribes to the
 * dispatcher's task-state and finished events. While a detect task runs, the detector is attached
 * to that task's FaceDetected and DetectProcessing events. The counters detectedFileNumber and
 * undetectedFileNumber and the startTime share the calcSync lock. An undetected count of -1 means
 * no run has reported progress yet, and Dispatcher_Finished puts the counters back to that state.
 */
namespace Elnolin.Plugin.FaceScannerLib
{
    using System;
    using System.Collections.Generic;

    #region FaceDetector

    /// <summary>
    /// Represents face detector.
    /// </summary>
    internal sealed class FaceDetector
    {
        /// <summary>
        /// Face detected event.
        /// </summary>
        private EventHandler<FaceDetectedEventArgs> faceDetected;

        /// <summary>
        /// Detect canceled event.
        /// </summary>
        private EventHandler<DetectCanceledEventArgs> detectCanceled;

        /// <summary>
        /// Progress detect event.
        /// </summary>
        private EventHandler<FaceDetectProgressChangedEventArgs> detectProgressChanged;

        /// <summary>
        /// Represents task dispatcher.
        /// </summary>
        private TaskDispatcher dispatcher;

        /// <summary>
        /// Object for lock.
        /// </summary>
        private object calcSync = new object();

        /// <summary>
        /// Detected file number.
        /// </summary>
        private long detectedFileNumber = 0;

        /// <summary>
        /// Un-detected file number. -1 if it has not been calculated.
        /// </summary>
        private long undetectedFileNumber = -1;

        /// <summary>
        /// Start time of processing.
        /// </summary>
        private DateTime startTime;

        /// <summary>
        /// Initializes a new instance of the FaceDetector class.
        /// </summary>
        /// <param name="dispatcher">Task dispatcher.</param>
        internal FaceDetector(TaskDispatcher dispatcher)
        {
            // The dispatcher must exist before the subscriptions below, and ClearEvent later uses
            // this same reference to unsubscribe.
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }

            this.dispatcher = dispatcher;
            // These subscriptions let the dispatcher keep this detector reachable until ClearEvent
            // removes them.
            dispatcher.TaskStateChanged += this.Dispatcher_TaskStateChanged;
            dispatcher.Finished += this.Dispatcher_Finished;
        }

        /// <summary>
        /// Occurs when state of task was changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void Dispatcher_TaskStateChanged(object sender, TaskStateChangedEventArgs e)
        {
            // Only the two detect task types are handled here, so identify tasks and null tasks
            // are ignored.
            if (e.Task == null ||
                    (e.Task.Type != TaskType.DetectFace && e.Task.Type != TaskType.ForceDetectFace))
            {
                return;
            }

            // Tasks of these two types are expected to derive from DetectTaskBase, because the
            // cast result is used without a null check.
            DetectTaskBase task = e.Task as DetectTaskBase;

            // Handlers are attached when the task starts and detached when it stops, so the
            // detector only hears a task while that task runs.
            if (e.IsStarted)
            {
                task.FaceDetected += this.Task_FaceDetected;
                task.DetectProcessing += this.Task_DetectProcessing;
            }
            else
            {
                task.FaceDetected -= this.Task_FaceDetected;
                task.DetectProcessing -= this.Task_DetectProcessing;
                task.ClearEvent(this);
            }
        }

        /// <summary>
        /// Occurs when face has been detected.
        /// </summary>
        public event EventHandler<FaceDetectedEventArgs> FaceDetected
        {
            add
            {
                // Add and remove are serialized on this instance. Raisers copy the delegate field
                // to a local first, so a concurrent remove cannot null it between the check and
                // the call.
                lock (this)
                {
                    this.faceDetected += value;
                }
            }

            remove
            {
                lock (this)
                {
                    this.faceDetected -= value;
                }
            }
        }

        /// <summary>
        /// Occurs when detect was canceled.
        /// </summary>
        internal event EventHandler<DetectCanceledEventArgs> DetectCanceled
        {
            add
            {
                lock (this)
                {
                    this.detectCanceled += value;
                }
            }

            remove
            {
                lock (this)
                {
                    this.detectCanceled -= value;
                }
            }
        }

        /// <summary>
        /// Occurs when detect progress has changed.
        /// </summary>
        internal event EventHandler<FaceDetectProgressChangedEventArgs> DetectProgressChanged
        {
            add
            {
                lock (this)
                {
                    this.detectProgressChanged += value;
                }
            }

            remove
            {
                lock (this)
                {
                    this.detectProgressChanged -= value;
                }
            }
        }

        /// <summary>
        /// Starts detecting faces.
        /// </summary>
        internal void DetectFaces()
        {
            // Automatic detection goes through TryAddTaskWithCheck, whereas ForceDetectFace adds
            // its task with AddTask.
            DetectFaceTask task = new DetectFaceTask(this);

            if (this.dispatcher != null)
            {
                this.dispatcher.TryAddTaskWithCheck(task);
            }
        }

        /// <summary>
        /// Force to detect face.
        /// </summary>
        /// <param name="photoKey">Photo unique value.</param>
        /// <param name="shouldRestartDetecting">Flag that indicates whether should restart detecting.</param>
        internal void ForceDetectFace(long photoKey, bool shouldRestartDetecting)
        {
            ForceDetectFaceTask task = new ForceDetectFaceTask(this, photoKey, shouldRestartDetecting);

            if (this.dispatcher != null)
            {
                this.dispatcher.AddTask(task);
            }
        }

        /// <summary>
        /// Cancels the detect.
        /// </summary>
        /// <param name="photoKeys">Photo unique values.</param>
        internal void CancelDetect(IEnumerable<long> photoKeys)
        {
            // A null key sequence is ignored silently. Other input is copied into a new list, so
            // later changes to the caller's sequence do not reach subscribers.
            if (photoKeys == null)
            {
                return;
            }
            
            DetectCanceledEventArgs args = new DetectCanceledEventArgs()
            {
                CanceledPhotoKeys = new List<long>(photoKeys)
            };

            EventHandler<DetectCanceledEventArgs> handler = this.detectCanceled;

            if (handler != null)
            {
                // Cancel notifications are raised with a null sender.
                handler(null, args);
            }
        }

        /// <summary>
        /// Occurs when detec is processing.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void Task_DetectProcessing(object sender, DetectInProgressEventArgs e)
        {
            // Reports with no remaining files are ignored and do not start a run.
            if (e == null || e.UndetectedFileCount <= 0)
            {
                return;
            }

            lock (this.calcSync)
            {
                // The first report of a run (-1) starts the timer and sends one progress event
                // with zero remaining time. Later reports only overwrite the remaining count.
                if (this.undetectedFileNumber == -1)
                {
                    this.undetectedFileNumber = 0;
                    this.startTime = DateTime.Now;

                    EventHandler<FaceDetectProgressChangedEventArgs> handler = this.detectProgressChanged;

                    if (handler != null)
                    {
                        FaceDetectProgressChangedEventArgs args = new FaceDetectProgressChangedEventArgs();
                        args.RemainingTime = TimeSpan.Zero;
                        args.DetectedFileNumber = this.detectedFileNumber;
                        args.UndetectedFileNumber = this.undetectedFileNumber;
                        handler(null, args);
                    }
                }

                // The count is replaced with the task's latest figure rather than added to, so it
                // follows the task's own view of remaining files.
                this.undetectedFileNumber = e.UndetectedFileCount;
            }
        }

        /// <summary>
        /// Occurs when task dispatcher is finished.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void Dispatcher_Finished(object sender, EventArgs e)
        {
            // Going back to -1 and 0 makes the next run restart its timer at its first
            // DetectProcessing report.
            lock (this.calcSync)
            {
                this.undetectedFileNumber = -1;
                this.detectedFileNumber = 0;
            }
        }

        /// <summary>
        /// Handles the FaceDetected event of the detectFaceTask control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void Task_FaceDetected(object sender, FaceDetectedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // One second is the fallback estimate if no estimate can be computed.
            TimeSpan remainingTime = TimeSpan.FromSeconds(1);

            lock (this.calcSync)
            {
                // Faces that arrive before any progress report (count still -1) are forwarded
                // below but are not counted and produce no progress event.
                if (this.undetectedFileNumber >= 0)
                {
                    this.undetectedFileNumber--;
                    this.detectedFileNumber++;
                    remainingTime = TimeSpan.FromSeconds(1);
                    
                    try
                    {
                        if (this.detectedFileNumber > 0)
                        {
                            // The remaining time is elapsed time multiplied by the ratio of
                            // remaining to detected files, plus 5 seconds. For example, with 20 s
                            // elapsed, 10 detected and 30 remaining (after the update above), the
                            // estimate is 20 × 3 + 5 = 65 s.
                            remainingTime = TimeSpan.FromSeconds(DateTime.Now.Subtract(this.startTime).TotalSeconds * (this.undetectedFileNumber / (double)this.detectedFileNumber) + 5);
                        }
                    }
                    catch (Exception ex)
                    {
                        // TimeSpan.FromSeconds throws OverflowException for values beyond
                        // TimeSpan's range and ArgumentException for NaN. Those cases fall back to
                        // one second, and any other exception is rethrown.
                        if (ex is OverflowException || ex is ArgumentException)
                        {
                            remainingTime = TimeSpan.FromSeconds(1);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // Progress subscribers are called while calcSync is held, so they run before
                    // another task event can change the counters.
                    EventHandler<FaceDetectProgressChangedEventArgs> handler = this.detectProgressChanged;

                    if (handler != null)
                    {
                        FaceDetectProgressChangedEventArgs args = new FaceDetectProgressChangedEventArgs();
                        args.RemainingTime = remainingTime;
                        args.DetectedFileNumber = this.detectedFileNumber;
                        args.UndetectedFileNumber = this.undetectedFileNumber;
                        handler(null, args);
                    }
                }
            }

            // Faces of canceled photos still update the counters above but are not forwarded. The
            // forwarded event uses this detector as sender and assumes BasePhoto is set.
            if (!e.BasePhoto.IsCanceled)
            {
                EventHandler<FaceDetectedEventArgs> handler = this.faceDetected;

                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        
        /// <summary>
        /// Clears the event.
        /// </summary>
        internal void ClearEvent()
        {
            // Only the dispatcher subscriptions are removed here. Handlers on a task that is still
            // running stay attached until that task reports it has stopped.
            this.dispatcher.TaskStateChanged -= this.Dispatcher_TaskStateChanged;
            this.dispatcher.Finished -= this.Dispatcher_Finished;
        }
    }

    #endregion FaceDetector
}
