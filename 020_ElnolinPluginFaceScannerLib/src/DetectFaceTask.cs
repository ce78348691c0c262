#region Namespaces
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Data.Objects.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;
using EvdaZa.Extensions;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.Common.Constants;
using Ellemex.Framework.SmmBasics;
using MediaKindClient = Ellemex.Framework.SmmContracts.MediaLibrary.MediaKind;
using MediaLibraryClient = Ellemex.Framework.MediaLibrary.MediaLibrary;
#endregion

namespace Elnolin.Plugin.FaceScannerLib
{
    /// <summary>
    /// Implementor for detecting face in photo
    /// </summary>
    internal sealed class DetectFaceTask : DetectTaskBase
    {
        #region Fields

        private readonly object sync = new object();

        private List<FaceInfo> reservedFaces = new List<FaceInfo>();

        private IList<Face> duplicatedFaces = new List<Face>();

        // Active sub task
        private Action activeSubTask;

        // photo library
        private IList<Photo> photoes;

        private IEnumerator<Photo> enumerator;

        private IList<FaceInfo> existFaces;

        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Initializes a new instance of the DetectFaceTask class.
        /// </summary>
        /// <param name="detector">Face detector</param>
        internal DetectFaceTask(FaceDetector detector)
            : base(detector, TaskPriority.Background, TaskType.DetectFace)
        {
            this.activeSubTask = this.QueryImages;
        }

        #endregion

        #region Properties

        #endregion

        #region Methods

        #region Implements base class

        /// <summary>
        /// Do one step task progress
        /// </summary>
        /// <returns>true - task is running, false - task is done</returns>
        internal override bool Process()
        {
            if (this.activeSubTask != null)
            {
                this.activeSubTask();
            }

            return this.activeSubTask != null;
        }

        #endregion

        #region Query images

        /// <summary>
        /// Query photoes which contains faces from media library
        /// </summary>
        private void QueryImages()
        {
            if (this.StopCallback())
            {
                this.activeSubTask = null;
                return;
            }

            var mediaKindString = MediaKindClient.Picture.ToString();

            IList<Photo> photoList = new List<Photo>();
            var unDetectedImageCount = 0L;

            TaskDispatcher.LibraryAdapter.Invoke(
                        (mediaLibrary) => 
                        {
                            var entities = mediaLibrary.Entities;
                            if (entities == null)
                            {
#if DEBUG
                                Trace.TraceError("Media library - entities is null");
#endif
                                throw new BasicException("Media library - entities is null");
                            }

                            var existFiles = entities.MediaCollectionMedia;
                            var files = (from file in entities.File
                                         where file.MediaKindString == mediaKindString && 
                                         file.FKFileNavigation == null &&         // Note: Youtube缩略图被索引，但是电视上并无法打开
                                         file.IsRemoved == false &&
                                         file.FileModificationTime != null && 
                                         file.FileSize >= 0 && 
                                         !existFiles.Any(item => item.FKMedia == file.PKFile) 
                                         select file).Take(FaceScannerConstants.MaxQueryRecordCount);

                            var detectFiles = (from file in files
                                         where file.Face.Count == 0 
                                         select file);
                            if (!detectFiles.Any())
                            {
                                detectFiles = (from file in files
                                               where file.Face.Any(face => face.StateInternal == (int)FaceStateInternal.Original &&
                                                                         (face.IsIgnored == false || face.IsIgnored == null))
                                                select file);

#if DEBUG
                                var result = detectFiles.ToList();
                                System.Diagnostics.Trace.TraceInformation("Need detect list: {0}", result.Select(item => item.Uri).ToList());
#endif
                            }

                            if (detectFiles.Any())
                            {
                                Debug.Assert(photoList.IsEmpty(), "Photo list is not empty");

                                photoList.AddRange(detectFiles.Select((fileEntity) => new Photo(fileEntity)));
                            }
                            
                            var query = (from column in detectFiles 
                                         select column);

                            unDetectedImageCount = query.LongCount();
                        }, DispatcherPriority.Normal);

            // Report detect progress before detect
            // If undetected is zero, leave detector to do additional querying
            ReportDetectInProgress(new DetectInProgressEventArgs { UndetectedFileCount = unDetectedImageCount });

            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.sync, ref lockTaken);
                this.photoes = photoList;
                if (this.enumerator != null)
                {
                    this.enumerator.Dispose();
                    this.enumerator = null;
                }

                this.enumerator = this.photoes.GetEnumerator();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }

            this.activeSubTask = this.DetectFace;
        }
        #endregion

        #region Handle face detected event handler

        /// <summary>
        /// Detect face in photo library
        /// </summary>
        private void DetectFace()
        {
            if (this.StopCallback())
            {
                this.activeSubTask = null;
                return;
            }

            if (this.enumerator != null && this.enumerator.MoveNext())
            {
                var implementor = FaceScanner.Instance.Implementor;
                if (implementor == null)
                {
                    Trace.TraceError("DetectFaceTask - implementor is null");
                    this.activeSubTask = null;
                    return;
                }

                implementor.FaceDetected += new EventHandler<FaceDetectedEventArgs>(this.FaceRecognitionImpl_FaceDetected);

                var photo = new Photo(this.enumerator.Current);
                if (photo != null && !photo.IsCanceled)
                {
                    var photoPath = photo.PhotoPath;
                    var modificationTime = photo.ModificationTime;
                    if (string.IsNullOrEmpty(photoPath) ||
                        !System.IO.File.Exists(photoPath) ||
                        modificationTime == DateTime.MinValue)
                    {
                        photo.IsCanceled = true;

                        // Update to-identify faces via canceled detection event
                        var eventArgs = new FaceDetectedEventArgs();
                        eventArgs.DetectedFaces = null;
                        eventArgs.BasePhoto = photo;
                        this.FaceRecognitionImpl_FaceDetected(null, eventArgs);
                    }
                    else
                    {
                        implementor.FindFacesFromPhotoes(photo, this.StopCallback);
                    }
                }

                implementor.FaceDetected -= new EventHandler<FaceDetectedEventArgs>(this.FaceRecognitionImpl_FaceDetected);
            }
            else
            {
                if (this.photoes != null && this.photoes.Count() > 0)
                {
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(this.sync, ref lockTaken);
                        if (this.photoes != null)
                        {
                            this.photoes.Clear();
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(this.sync);
                        }
                    }

                    this.activeSubTask = this.QueryImages;
                }
                else
                {
                    this.activeSubTask = null;
                }
            }
        }

        /// <summary>
        /// After detected, handling the event handler
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void FaceRecognitionImpl_FaceDetected(object sender, FaceDetectedEventArgs e)
        {
            Photo availablePhoto;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.sync, ref lockTaken);
                if (this.photoes == null)
                {
                    return;    // Is clear already
                }

                availablePhoto = this.photoes.Where(item => item.PhotoKey == e.BasePhoto.PhotoKey).FirstOrDefault();
                if (availablePhoto == null)
                {
                    return;
                }

                e.BasePhoto.IsCanceled = e.BasePhoto.IsCanceled || this.StopCallback() || availablePhoto.IsCanceled;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }

            if (!e.BasePhoto.IsCanceled)
            {
                this.CheckWithExistFaces(e);
            }

            this.ReportFaceDetected(e);

            // Clear in last step
            this.existFaces = null;
            this.reservedFaces.Clear();
            this.duplicatedFaces.Clear();  // Free memory
        }

        protected override void OnDetectCanceled(IEnumerable<long> canceledPhotoKeys)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.sync, ref lockTaken);
                if (this.photoes == null)
                {
                    return;    // Is clear already
                }

                foreach(var photo in this.photoes)
                {
                    if (canceledPhotoKeys.Contains(photo.PhotoKey))
                    {
                        photo.IsCanceled = true;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }
        }

        /// <summary>
        /// Compare with faces from database
        /// </summary>
        /// <param name="e">Event arguments</param>
        private void CheckWithExistFaces(FaceDetectedEventArgs e)
        {
            var photoWidth = 0;
            var photoHeight = 0;

            var oldManualFaces = new List<FaceInfo>();  // Not to populate by FaceIdentifier

            TaskDispatcher.LibraryAdapter.Invoke(
                (mediaLibrary) =>
                {
                    var file = e.BasePhoto.PhotoEntity;
                    photoWidth = file.Width ?? 0;
                    photoHeight = file.Height ?? 0;

                    this.existFaces = (from face in mediaLibrary.Entities.Face
                                      where (face.FKFile == e.BasePhoto.PhotoEntity.PKFile) &&
                                            (face.IsManual ?? false) == false &&
                                          (face.StateInternal == (int)FaceStateInternal.Approved ||
                                           face.StateInternal == (int)FaceStateInternal.IdentifyWaitForConfirm ||
                                            face.StateInternal == (int)FaceStateInternal.IdentifyWaitForName ||
                                            face.StateInternal == (int)FaceStateInternal.Original)
                                      select new FaceInfo 
                                      { 
                                          Face = new Face { FaceKey = face.PKFace, Guid = face.Guid}, 
                                          Location = face.Location 
                                      }).ToList();

                    oldManualFaces = (from face in mediaLibrary.Entities.Face
                                     where (face.FKFile == e.BasePhoto.PhotoEntity.PKFile) &&
                                           (face.IsManual ?? false) == true &&
                                         (face.StateInternal == (int)FaceStateInternal.Approved ||
                                          face.StateInternal == (int)FaceStateInternal.IdentifyWaitForConfirm ||
                                           face.StateInternal == (int)FaceStateInternal.IdentifyWaitForName ||
                                           face.StateInternal == (int)FaceStateInternal.Original)
                                      select new FaceInfo
                                      {
                                          Face = new Face { FaceKey = face.PKFace, Guid = face.Guid },
                                          Location = face.Location
                                      }).ToList();
                }, DispatcherPriority.Normal);

            if (this.existFaces.IsNullOrEmpty() && oldManualFaces.IsNullOrEmpty())
            {
                return;
            }

            if (!(e.DetectedFaces.IsNullOrEmpty()) && !this.existFaces.IsNullOrEmpty())
            {
                FaceRecognitionImpl implementor = FaceScanner.Instance.Implementor;

                implementor.FaceIdentified += new EventHandler<FaceIdentifiedEventArgs>(this.FaceRecognitionImpl_FaceIdentified);

                // do compare
                implementor.IdentifyFaces(e.DetectedFaces, this.GetComparedFaces, this.StopCallback);

                implementor.FaceIdentified -= new EventHandler<FaceIdentifiedEventArgs>(this.FaceRecognitionImpl_FaceIdentified);

                // Remove duplicated face
                if (this.duplicatedFaces.Any())
                {
                    e.DetectedFaces = e.DetectedFaces.Where(face => this.duplicatedFaces.Contains(face) == false);
                }
            }

            // Remove old manual faces when location overlapped
            var validManualLocations = new List<FaceLocation>();
            foreach (var item in oldManualFaces)
            {
                var itemLocation = FaceLocation.Parse(item.Location);
                if (FaceLocation.CheckLocationRange(itemLocation, photoWidth, photoHeight))
                {
                    this.reservedFaces.Add(item);
                    validManualLocations.Add(itemLocation);
                }
            }

            if (validManualLocations.Any() && !e.DetectedFaces.IsNullOrEmpty())
            {
                var detectFaces = e.DetectedFaces.ToList();
                var hasOverlap = false;
                foreach (var detectFace in e.DetectedFaces)
                {
                    foreach (var manualLocation in validManualLocations)
                    {
                        if (detectFace.Location.IsOverlapWith(manualLocation))
                        {
                            hasOverlap = true;
                            detectFaces.Remove(detectFace);
                            break;
                        }
                    }
                }

                if (hasOverlap)
                {
                    e.DetectedFaces = detectFaces;
                }
            }

            #region Update detected faces result

            e.ModifiedFaces = this.reservedFaces.Select(item => item.Face).Distinct().ToList();

            var reservedOldFaces = this.reservedFaces.Select(item => item.Face.FaceKey).Distinct();
            e.DeletedFaces = this.existFaces.Select(item => item.Face.FaceKey).Where(faceKey => !reservedOldFaces.Contains(faceKey)).Concat(
                                  oldManualFaces.Select(item => item.Face.FaceKey).Where(faceKey => !reservedOldFaces.Contains(faceKey)));

            #endregion
        }
        
        /// <summary>
        /// Get faces in database
        /// </summary>
        /// <returns>Critical in database</returns>
        private IEnumerable<Face> GetComparedFaces()
        {
            return this.existFaces.Select(item => item.Face);
        }

        /// <summary>
        /// Recognize faces
        /// </summary>
        /// <param name="sender">the sender of this event</param>
        /// <param name="e">the arguments of this event</param>
        private void FaceRecognitionImpl_FaceIdentified(object sender, FaceIdentifiedEventArgs e)
        {
            if (this.StopCallback())
            {
                return;
            }

            //  Score over 95 percent, then as duplicated faces
            if (null != e.MatchedFace && e.MatchedScore > 0.95 && this.existFaces.Any(item => item.Face.FaceKey == e.MatchedFace.FaceKey))
            {
                this.duplicatedFaces.Add(e.RecognizedFace);

                var oldFace = (from faceInfo in this.existFaces where faceInfo.Face.FaceKey == e.MatchedFace.FaceKey select faceInfo).First();
                oldFace.Face.Guid = e.RecognizedFace.Guid;
                oldFace.Face.Location = e.RecognizedFace.Location;

                // Need report to update with location
                // It means that also need compare even through the same file
                oldFace.IsLocationChanged = true;

                this.reservedFaces.Add(oldFace);
            }
        }

        /// <summary>
        /// Clear all
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (this.enumerator != null)
            {
                this.enumerator.Dispose();
                this.enumerator = null;
            }
        }
        #endregion

        #endregion

        #region Nested classes

        /// <summary>
        /// Serialize source
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "It is instantiated in linq")]
        private class FaceInfo
        {
            #region Properties

            public Face Face
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the Location of face
            /// </summary>
            /// <value>Face location</value>
            public string Location
            {
                get;
                set;
            }

            public bool IsLocationChanged
            {
                get;
                set;
            }
            #endregion
        }
        #endregion
    }
}
