#region Namespace
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using EvdaZa.Extensions;
using Ellemex.Framework.MediaLibrary;
using LibraryClient = Ellemex.Framework.MediaLibrary.MediaLibrary;
#endregion

namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// Implementor for recognize detected face
    /// </summary>
    internal sealed class FaceIdentifier
    {
        #region Fields

        /// <summary>
        /// To implement FaceIdentified event
        /// </summary>
        private EventHandler<FaceIdentifiedEventArgs> faceIdentified;

        /// <summary>
        /// Dispatch task
        /// </summary>
        private TaskDispatcher dispatcher;

        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Initializes a new instance of the FaceIdentifier class.
        /// </summary>
        /// <param name="dispatcher">Task dispatcher</param>
        internal FaceIdentifier(TaskDispatcher dispatcher)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }

            this.dispatcher = dispatcher;

            // The subscription lasts until ClearEvent. Until then the dispatcher holds a reference
            // to this instance.
            dispatcher.TaskStateChanged += new EventHandler<TaskStateChangedEventArgs>(Dispatcher_TaskStateChanged);
        }

        /// <summary>
        /// Handling task stated event
        /// </summary>
        /// <param name="sender">The sender of event. Generally speaking, it is the TaskDispatcher instance</param>
        /// <param name="e">Task state changed event arguments</param>
        private void Dispatcher_TaskStateChanged(object sender, TaskStateChangedEventArgs e)
        {
            // Only identify-face tasks publish FaceIdentified. Every other task type is ignored
            // before the cast, so the cast result is used only for that type.
            if (e.Task == null || e.Task.Type != TaskType.IdentifyFace) { return; }
            IdentifyFaceTask task = e.Task as IdentifyFaceTask;

            // Subscribe when the task starts and unsubscribe when it stops, so a finished task
            // keeps no reference to this identifier and raises nothing through it.
            if (e.IsStarted == true)
            {
                task.FaceIdentified += new EventHandler<FaceIdentifiedEventArgs>(this.Task_FaceIdentified);
            }
            else
            {
                task.FaceIdentified -= new EventHandler<FaceIdentifiedEventArgs>(this.Task_FaceIdentified);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurred when face recognize occurred
        /// </summary>
        public event EventHandler<FaceIdentifiedEventArgs> FaceIdentified
        {
            add
            {
                EventHandler<FaceIdentifiedEventArgs> original;
                EventHandler<FaceIdentifiedEventArgs> old;
                do
                {
                    // Snapshot the current delegate list. If another thread changes the field
                    // before the swap, CompareExchange returns the newer value and the loop
                    // retries, so no concurrent add is lost.
                    original = this.faceIdentified;
                    EventHandler<FaceIdentifiedEventArgs> @new = (EventHandler<FaceIdentifiedEventArgs>)
                        Delegate.Combine(original, value);
                    old = System.Threading.Interlocked.CompareExchange(ref this.faceIdentified, @new, original);
                }
                while (old != original);
            }

            remove
            {
                EventHandler<FaceIdentifiedEventArgs> original;
                EventHandler<FaceIdentifiedEventArgs> old;
                do
                {
                    // Same lock-free retry as add. Removing a handler that was never added leaves
                    // the list unchanged, and the loop still ends after one swap.
                    original = this.faceIdentified;
                    EventHandler<FaceIdentifiedEventArgs> @new = (EventHandler<FaceIdentifiedEventArgs>)
                        Delegate.Remove(original, value);
                    old = System.Threading.Interlocked.CompareExchange(ref this.faceIdentified, @new, original);
                }
                while (old != original);
            }
        }
        #endregion
    
        #region Methods

        #region Identify faces

        /// <summary>
        /// Identifies the wait for confirm faces.
        /// </summary>
        /// <param name="isForce">if set to <c>true</c> [is force].</param>
        internal void IdentifyFaces(bool isForce)
        {
            var task = new IdentifyFaceTask(isForce);
            // Without a dispatcher the task is built but never queued. The constructor rejects
            // null, so this branch only matters if the field changes later.
            if (this.dispatcher != null)
            {
                this.dispatcher.AddTask(task);
            }
        }

        /// <summary>
        /// Identifies the wait for confirm faces.
        /// </summary>
        internal void IdentifyFaces()
        {
            // The default call does not force identification.
            this.IdentifyFaces(false);
        }
        #endregion
      
        /// <summary>
        /// Occurred when task publishes score, photo file path, face image (if necessary) event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void Task_FaceIdentified(object sender, FaceIdentifiedEventArgs e)
        {
            // Copy the field before the null check. A concurrent remove can then neither null the
            // handler between check and call nor change who receives this event.
            EventHandler<FaceIdentifiedEventArgs> handler = this.faceIdentified;

            if (handler != null)
            {
                // Re-raised with this identifier as sender, so subscribers see the FaceIdentifier,
                // not the task.
                handler(this, e);
            }
        }

        /// <summary>
        /// Clear event
        /// </summary>
        internal void ClearEvent()
        {
            // Only the dispatcher subscription is dropped. Tasks that are still running keep their
            // own handler until they report a stop.
            this.dispatcher.TaskStateChanged -= this.Dispatcher_TaskStateChanged;
        }
        #endregion
    }

    /// <summary>
    /// Represents the detect cancel event arguments
    /// </summary>
    internal class DetectCanceledEventArgs : EventArgs
    {
        /// <summary>
        /// Canceled photo keys
        /// </summary>
        public IList<long> CanceledPhotoKeys
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Conatins the detect is in progress event args
    /// </summary>
    internal class DetectInProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the undetected file count
        /// </summary>
        public long UndetectedFileCount
        {
            get;
            set;
        }
    }
}
