/*
 * Abstract base for a face recognition backend. Initialize sets a success flag and then signals a
 * manual-reset event. IsInitialized waits on that event, so callers on other threads block until
 * initialization is done, and it returns true only if the flag is set. Detection and
 * identification are virtual no-ops here; subclasses report results through ReportFaceDetected and
 * ReportFaceIdentified. Dispose clears the flag and closes the event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Elnolin.Plugin.FaceScannerLib
{
    abstract class FaceRecognitionImpl : IDisposable
    {
        #region Constants

        /// <summary>
        /// Milliseconds IsInitialized waits for the initialized event.
        /// </summary>
        const int initializeTimeout = 20000;
        
        #endregion

        #region Methods

        /// <summary>
        /// The flag is set before the event, so a waiter woken by Set already sees success.
        /// </summary>
        internal virtual bool Initialize(FaceScannerSettings settings)
        {
            isSuccessfullyInitialized = true;
            initializedEvent.Set();

            return true;
        }

        internal virtual void FindFacesFromPhotoes(Photo photo, Func<bool> stopCallback)
        {
        }

        internal virtual void IdentifyFaces(IEnumerable<Face> newFaces, Func<IEnumerable<Face>> getComparedFaces, Func<bool> stopCallback)
        {
        }

        #endregion

        #region Events/Delegates

        public event EventHandler<FaceDetectedEventArgs> FaceDetected;
        public event EventHandler<FaceIdentifiedEventArgs> FaceIdentified;
        
        protected void ReportFaceDetected(FaceDetectedEventArgs e)
        {
            var handler = FaceDetected;
            if (handler != null)
            {
                // The sender is null, so handlers cannot use it to tell which implementor raised
                // the event.
                handler(null, e);
            }
        }

        protected void ReportFaceIdentified(FaceIdentifiedEventArgs e)
        {
            var handler = FaceIdentified;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        #endregion

        #region Utils methods

        /// <summary>
        /// If the event is never set, this returns false after 20000 ms. After Dispose the event is
        /// null, so it returns false at once without waiting.
        /// </summary>
        protected bool IsInitialized()
        {
            if (initializedEvent != null)
            {
                if (initializedEvent.WaitOne(initializeTimeout) && isSuccessfullyInitialized)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Cleared first so any later IsInitialized call fails even if the event were still
                // signalled.
                isSuccessfullyInitialized = false;
                initializedEvent.Close();
                initializedEvent = null;
            }
        }

        #endregion

        #region Fields

        ManualResetEvent initializedEvent = new ManualResetEvent(false);
        bool isSuccessfullyInitialized;

        #endregion
    }
}
