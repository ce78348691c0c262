/*
 * Scheduler task that identifies faces from the local media library in batches. Each Process call
 * loads up to 64 faces still in the Original state and subscribes to the implementor's
 * FaceIdentified only for the span of IdentifyFaces. It forwards each result, tagged with IsForce,
 * through its own event unless the task was stopped. The comparison set is passed as a delegate,
 * so the implementor loads it only when it calls it. Forced tasks get Custom priority and the rest
 * Lowest; every such task bypasses the dispatcher's one-per-type wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using System.Windows.Threading;

namespace Elnolin.Plugin.FaceScannerLib
{
    sealed class IdentifyFaceTask : BaseTask
    {
        #region Constructors

        /// <summary>
        /// isForce chooses the priority and is copied into every forwarded result.
        /// </summary>
        internal IdentifyFaceTask(bool isForce)
            : base(TaskType.IdentifyFace, isForce ? Ellemex.Framework.SmmBasics.TaskPriority.Custom : Ellemex.Framework.SmmBasics.TaskPriority.Lowest)
        {
            IsForce = isForce;
        }

        #endregion

        #region Events/Delegates

        public event EventHandler<FaceIdentifiedEventArgs> FaceIdentified;

        #endregion

        #region Properties

        internal bool IsForce { get; private set; }        

        #endregion

        #region Methods/Event Handlers
        
        /// <summary>
        /// Returns true after a batch was handed to the implementor. Returns false when there is no
        /// implementor or no Original face remains.
        /// </summary>
        internal override bool Process()
        {
            var impl = FaceScanner.Instance.Implementor;
            if (impl != null)
            {
                var faces = QueryNewFaces();
                if (faces == null || !faces.Any())
                {
                    // we don't have any new faces for identifying
                    return false;
                }
                // The handler is removed right after IdentifyFaces returns, so this task forwards
                // results only while its own batch runs.
                impl.FaceIdentified += FaceRecognitionImpl_FaceIdentified;
                impl.IdentifyFaces(faces, GetComparedFaces, StopCallback);
                impl.FaceIdentified -= FaceRecognitionImpl_FaceIdentified;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Take caps the batch at chunkSize (64). ToList materializes the rows inside the adapter
        /// callback, so the returned list runs no further library queries.
        /// </summary>
        static IEnumerable<Face> QueryNewFaces()
        {
            IEnumerable<Face> faces = null;
            TaskDispatcher.LibraryAdapter.Invoke(mediaLibrary =>
                   faces =
                       mediaLibrary.Entities.Face.Where(face => face.StateInternal == (int)FaceStateInternal.Original)
                       .Select(face => new Face { FaceKey = face.PKFace, Guid = face.Guid })
                       .Take(chunkSize)
                       .ToList(), DispatcherPriority.Normal);

            return faces;
        }

        /// <summary>
        /// Faces in the CurrentlyPresent, PreviouslyPresent, Approved or Forbidden states form the
        /// comparison set. It is not capped, so the whole set is loaded on each call.
        /// </summary>
        IEnumerable<Face> GetComparedFaces()
        {
            IEnumerable<Face> comparedFaces = null;
            TaskDispatcher.LibraryAdapter.Invoke(mediaLibrary =>
                   comparedFaces =
                       mediaLibrary.Entities.Face
                       .Where(face => face.StateInternal == (int)FaceStateInternal.CurrentlyPresent || face.StateInternal == (int)FaceStateInternal.PreviouslyPresent || face.StateInternal == (int)FaceStateInternal.Approved || face.StateInternal == (int)FaceStateInternal.Forbidden)
                       .Select(face => new Face { FaceKey = face.PKFace, Guid = face.Guid })
                       .ToList(), DispatcherPriority.Normal);

            return comparedFaces;
        }

        /// <summary>
        /// Results that arrive after Stop are dropped. The shared event args are changed to carry
        /// IsForce only when someone listens.
        /// </summary>
        void FaceRecognitionImpl_FaceIdentified(object sender, FaceIdentifiedEventArgs e)
        {
            if (StopCallback())
            {
                return;
            }
            var handler = FaceIdentified;
            if (handler != null)
            {
                e.IsForce = IsForce;
                handler(this, e);
            }
        }
       
        #endregion

        /// <summary>
        /// True makes TaskDispatcher skip its one-per-type check and post this task to the
        /// scheduler at once.
        /// </summary>
        internal override bool ShouldStartImmediately
        {
            get
            {
                return true;
            }
        }
    }
}
