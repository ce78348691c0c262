/*
 * Runs detection at once for one photo key and tags each result it relays as forced. It then
 * starts face identification and, when asked, restarts normal detection. The photo row is loaded
 * inside the library adapter. Detection runs through the scanner's implementor while this task
 * listens to the implementor's FaceDetected event. Cancellations from the detector mark that photo
 * as canceled.
 */
using System.Linq;

using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// 一次性强制检测的人脸检测Task
    /// </summary>
    internal sealed class ForceDetectFaceTask : DetectTaskBase
    {
        private long photoKey;
        private Photo detectPhoto;
        /// <summary>
        /// Whether Process ends by calling StartDetectFaces.
        /// </summary>
        private bool shouldRestartDetecting;

        internal ForceDetectFaceTask(FaceDetector detector, long detectPhotoKey, bool shouldRestartDetecting)
            : base(detector, TaskPriority.Highest, TaskType.ForceDetectFace)
        {
            photoKey = detectPhotoKey;
            this.shouldRestartDetecting = shouldRestartDetecting;
        }

        protected override void OnDetectCanceled(System.Collections.Generic.IEnumerable<long> canceledPhotoKeys)
        {
            // detectPhoto stays null until Process loads it, so a cancel that arrives earlier has
            // no effect.
            if (detectPhoto != null && canceledPhotoKeys.Contains(photoKey))
            {
                detectPhoto.IsCanceled = true;
            }
        }

        internal override bool Process()
        {
            if (photoKey > 0)
            {
                TaskDispatcher.LibraryAdapter.Invoke(
                    delegate(MediaLibrary mediaLibrary)
                    {
                        File file = File.GetFile(mediaLibrary.Entities, photoKey);
                        // A file is used only when its state value is absent or has bit 0 clear,
                        // and its thumbnail is not in the error state. Otherwise detectPhoto stays
                        // null and detection is skipped.
                        if (file != null
                            && (!file.StateInternal.HasValue || ((file.StateInternal & 1) == 0))
                            && file.ThumbnailState != ThumbnailState.Error)
                        {
                            detectPhoto = new Photo();
                            detectPhoto.PhotoKey = photoKey;
                            detectPhoto.PhotoEntity = file;
                        }
                    });

                if (detectPhoto != null && !StopCallback.Invoke())
                {
                    FaceRecognitionImpl implementor = FaceScanner.Instance.Implementor;
                    if (implementor == null)
                    {
                        System.Diagnostics.Trace.TraceError(
                            "ForceDetectFaceTask - implementor is null");
                        // Returning here skips the identify and restart calls at the end of
                        // Process.
                        return false;
                    }

                    // The handler is attached only around the detection call, so implementor
                    // results reach this task's listeners during that window.
                    implementor.FaceDetected += FaceRecognitionImpl_FaceDetected;

                    string photoPath = detectPhoto.PhotoPath;
                    System.DateTime modifyTime = detectPhoto.ModificationTime;

                    // ModificationTime is DateTime.MinValue when the photo has no entity, so this
                    // check also rejects a photo that has no file row.
                    if (!string.IsNullOrEmpty(photoPath)
                        && System.IO.File.Exists(photoPath)
                        && modifyTime != System.DateTime.MinValue)
                    {
                        implementor.FindFacesFromPhotoes(detectPhoto, StopCallback);
                    }
                    else
                    {
                        // A missing file still produces a canceled result with no faces, so
                        // listeners still hear back about the photo.
                        detectPhoto.IsCanceled = true;
                        FaceDetectedEventArgs e = new FaceDetectedEventArgs();
                        e.DetectedFaces = null;
                        e.BasePhoto = detectPhoto;
                        FaceRecognitionImpl_FaceDetected(null, e);
                    }

                    implementor.FaceDetected -= FaceRecognitionImpl_FaceDetected;
                }
            }
            // This runs even when the key is not positive or no file qualified.
            FaceScanner.Instance.ForceStartIdentifyFaces();
            if (shouldRestartDetecting)
            {
                FaceScanner.Instance.StartDetectFaces();
            }

            return false;
        }

        private void FaceRecognitionImpl_FaceDetected(object sender, FaceDetectedEventArgs e)
        {
            e.IsForce = true;
            ReportFaceDetected(e);
        }
    }
}
