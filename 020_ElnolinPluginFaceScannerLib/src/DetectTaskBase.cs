/*
 * Base for scheduled tasks that detect faces: subclasses raise results and progress through the
 * protected Report methods, and cancellations announced by the detector reach them through
 * OnDetectCanceled. The constructor subscribes to the detector, so ClearEvent must later be called
 * with that same detector to remove the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// 人脸检测Task，人脸检测到后会产生相应的通知
    /// </summary>
    internal abstract class DetectTaskBase : BaseTask
    {
        public event EventHandler<FaceDetectedEventArgs> FaceDetected;

        public event EventHandler<DetectInProgressEventArgs> DetectProcessing;

        protected abstract void OnDetectCanceled(IEnumerable<long> canceledPhotoKeys);

        internal DetectTaskBase(FaceDetector detector, TaskPriority priority, TaskType type)
            : base(type, priority)
        {
            detector.DetectCanceled += Detector_DetectCanceled;
        }

        protected void ReportFaceDetected(FaceDetectedEventArgs args)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            EventHandler<FaceDetectedEventArgs> handler = FaceDetected;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected void ReportDetectInProgress(DetectInProgressEventArgs args)
        {
            EventHandler<DetectInProgressEventArgs> handler = DetectProcessing;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void Detector_DetectCanceled(object sender, DetectCanceledEventArgs e)
        {
            // Null arguments and empty key lists are dropped here, so subclasses always receive at
            // least one key.
            if (e == null || e.CanceledPhotoKeys.Count <= 0)
            {
                return;
            }

            OnDetectCanceled(e.CanceledPhotoKeys);
        }

        internal void ClearEvent(FaceDetector detector)
        {
            detector.DetectCanceled -= Detector_DetectCanceled;
        }
    }
}
