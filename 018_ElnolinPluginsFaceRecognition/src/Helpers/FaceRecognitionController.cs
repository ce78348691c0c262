/*
 * Links a face scanner to the local media library. One shared instance turns library file, device,
 * folder-rename and thumbnail-task events, plus face-data changes, into detect, identify or cancel
 * requests on the scanner. Each request is queued on a custom thread pool, and the queued work
 * checks again that detection is allowed before it touches the scanner. Initialize must run first:
 * it moves the shared state from Undefined to Processing, and the scanner's InitializeFinished
 * callback then sets Success or Failed. Scanner start, end and progress events go to subscribers
 * and are posted to the application dispatcher for the progress view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa.Diagnostics;
using EvdaZa.Helper;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Properties;
using Elnolin.Sdk.Properties;
using Elnolin.Plugin.FaceScannerLib;
using Elnolin.Plugins.FaceRecognition.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    public class FaceRecognitionController
    {
        /// <summary>
        /// The constructor is private and this field is set only by the static constructor, so all
        /// callers share one controller that stays subscribed to library events for the life of the
        /// type.
        /// </summary>
        private static readonly FaceRecognitionController instance;

        /// <summary>
        /// A modified picture counts as changed only when one of its changed property names is in
        /// this array; modifications that touch other properties leave queued detection alone.
        /// </summary>
        private String[] careFileProperties = { "FileModificationTime" };
        private LibraryAdapter libraryAdapter = MediaLibraries.LocalLibrary;

        /// <summary>
        /// Guards only scannerInitializeState; isUserCancelDetect and forceDetectingPhotoKey are
        /// read and written on pool threads without this lock.
        /// </summary>
        private object syncObj = new object();
        /// <summary>
        /// Moves Undefined to Processing in Initialize, then to Success or Failed in
        /// FaceScanner_InitializeFinished; Initialize proceeds only from Undefined, so a Failed
        /// result is not retried by Initialize.
        /// </summary>
        private FaceScannerInitializeState scannerInitializeState = FaceScannerInitializeState.Undefined;

        /// <summary>
        /// Set to true only when a queued StopScan sees Stop return true, and cleared by
        /// RestartScan; while it is true, CheckFaceDetectable refuses all automatic detection and
        /// identification.
        /// </summary>
        private bool isUserCancelDetect = false;

        /// <summary>
        /// Key of the photo under forced detection, or -1 when there is none; ForceDetectFace
        /// resets it to -1 first and stores the key only when the photo still needs detection.
        /// </summary>
        private long forceDetectingPhotoKey = -1;

        /// <summary>
        /// 强制检测状态变化事件
        /// </summary>
        public event EventHandler<ForceDetectingEventArgs> ForceDetectingStateChanged;

        /// <summary>
        /// 扫描状态变化事件
        /// </summary>
        public event EventHandler<FaceScannerStateChangedEventArgs> FaceScannerStateChanged;

        /// <summary>
        /// 是否禁止检测
        /// </summary>
        public bool IsDisableAutoDetection
        {
            get
            {
                return Elnolin.Plugins.FaceRecognition.Properties.Settings.Default.IsDisableAutoDetection;
            }

            set
            {
                // Acts only on a real change, so assigning the current value neither saves the
                // settings nor stops or restarts the scanner.
                if (value != Elnolin.Plugins.FaceRecognition.Properties.Settings.Default.IsDisableAutoDetection)
                {
                    Elnolin.Plugins.FaceRecognition.Properties.Settings.Default.IsDisableAutoDetection = value;
                    Elnolin.Plugins.FaceRecognition.Properties.Settings.Default.Save();
                    // Disabling queues a stop. Enabling initializes the scanner if Initialize
                    // never ran; otherwise it restarts with isForce true, which clears the
                    // user-cancel flag even when the scanner's Restart returns false.
                    if (value)
                    {
                        StopScan();
                    }
                    else
                    {
                        if (!IsFaceScanerInitialized())
                        {
                            Initialize();
                        }
                        else
                        {
                            this.RestartScan(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前实例，单实例模式
        /// </summary>
        public static FaceRecognitionController Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Builds the single instance the first time the type is used, so the constructor's library
        /// subscriptions exist from then on.
        /// </summary>
        static FaceRecognitionController()
        {
            instance = new FaceRecognitionController();

            Trace.SetMark(typeof(FaceRecognitionController).FullName + " (.cctor)");
        }

        private FaceRecognitionController()
        {
            // Only library and face-data events are attached here; scanner events are attached
            // later by Initialize.
            Trace.SetMark(GetType().FullName + " (.ctor)");

            libraryAdapter.FilesChanged += new EventHandler<MediaLibraryFilesChangedEventArgs>(LibraryAdapter_FilesChanged);
            libraryAdapter.DeviceChanged += new EventHandler<MediaLibraryDeviceChangedEventArgs>(LibraryAdapter_DeviceChanged);
            libraryAdapter.FolderRenamed += new EventHandler<FolderRenameEventArgs>(LibraryAdapter_FolderRenamed);
            libraryAdapter.TaskScheduler.TaskCompleted += new EventHandler<Ellemex.Framework.SmmBasics.TaskCompletedEventArgs>(TaskScheduler_TaskCompleted);
            FaceOperations.FaceChanged += new EventHandler<FaceDataChangedEventArgs>(FaceOperations_FaceChanged);
        }

        void TaskScheduler_TaskCompleted(object sender, Ellemex.Framework.SmmBasics.TaskCompletedEventArgs e)
        {
            // Only finished thumbnail extraction or upgrade tasks start detection; any other
            // completed task type is ignored.
            if (e.Task is Ellemex.FileScannerLib.ThumbnailExtractionTask || e.Task is Ellemex.FileScannerLib.ThumbnailUpgradeTask)
            {
                //缩略图抽取完成后，开始检测。
                this.StartDetectFaces();                
            }
        }

        /// <summary>
        /// 图库变化响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LibraryAdapter_FilesChanged(object sender, MediaLibraryFilesChangedEventArgs e)
        {
            IList<long> filesModified = null;
            if (CheckFaceDetectable())
            {
                //删除或修改时停止当前检测，删除文件不会进行检测
                List<long> filesDeleted = new List<long>();
                // Deleted pictures not yet face-detected may still sit in the scanner's queue, so
                // their keys are gathered for cancellation.
                if (e.Deleted.Any())
                {
                    var imagesDeleted = from file in e.Deleted
                                        where file.MediaKind == MediaKind.Picture &&
                                        !file.IsFaceDetected
                                        select file.PKFile;
                    filesDeleted.AddRange(imagesDeleted.ToList());
                }

                if (e.Modified.Any())
                {
                    // Example: a modified picture whose ChangedProperties contains
                    // FileModificationTime is selected and cancelled, and CancelDetectPhotos then
                    // restarts detection; a picture with null ChangedProperties is skipped.
                    var imagesModified = from file in e.Modified
                                        where (file.MediaKind == MediaKind.Picture && 
                                        (file.ChangedProperties != null && file.ChangedProperties.Intersect(this.careFileProperties).Any()))
                                        select file.PKFile;
                    filesModified = imagesModified.ToList();
                    filesDeleted.AddRange(filesModified);
                }
                // Cancelling takes priority because CancelDetectPhotos also restarts detection;
                // only when nothing needs cancelling does an addition start detection directly.
                if (filesDeleted.Any())
                {
                    CancelDetectPhotos(filesDeleted);
                }
                else if (e.Added.Any())
                {
                    StartDetectFaces();
                }
            }
            // This runs outside the CheckFaceDetectable branch, so face records are cleaned after
            // any picture deletion, even while detection is stopped, disabled or uninitialized.
            if (e.Deleted.Any(item => item.MediaKind == MediaKind.Picture))
            {
                FaceOperations.CleanFaces();
            }
        }

        void LibraryAdapter_DeviceChanged(object sender, MediaLibraryDeviceChangedEventArgs e)
        {
            if (e == null || e.Drive == null || !CheckFaceDetectable())
            {
                return;
            }
            // A drive that connects may bring undetected pictures, so detection starts; for a
            // drive that disconnects, its undetected pictures are cancelled instead.
            if (e.Drive.IsConnected)
            {
                StartDetectFaces();
            }
            else
            {
                string mediaKindString = MediaKind.Picture.ToString();
                // Runs asynchronously in the library's context. It selects picture files whose
                // StateInternal is null or lacks the FaceDetected bit and whose folder belongs to
                // the disconnected drive.
                libraryAdapter.BeginInvoke(delegate(MediaLibrary mediaLibrary)
                {
                    IList<long> recordsId = (from record in mediaLibrary.Entities.File
                                                 where record.MediaKindString == mediaKindString &&
                                                       (record.StateInternal == null || (record.StateInternal & (int)SpecialState.FaceDetected) == 0)
                                                 join folder in mediaLibrary.Entities.Folder on 
                                                 record.FKFolder equals folder.PKFolder into combineFolder
                                                 from subCombine in combineFolder
                                                 where subCombine.Device.PKDevice == e.Drive.PKDevice
                                                 select  record.PKFile).ToList() ;

                    if (recordsId != null && recordsId.Any())
                    {
                        CancelDetectPhotos(recordsId);
                    }
                });
            }
        }

        void LibraryAdapter_FolderRenamed(object sender, FolderRenameEventArgs e)
        {
            if (!CheckFaceDetectable())
            {
                return;
            }
            // Uses the same undetected-picture filter as the device handler, limited to files in
            // the renamed folder's key, and cancels them so that detection restarts.
            libraryAdapter.BeginInvoke(delegate(MediaLibrary mediaLibrary)
            {
                String mediaKindString = MediaKind.Picture.ToString();
                var faceDeletedQueryable = from file in mediaLibrary.Entities.File
                            where file.MediaKindString == mediaKindString &&
                            (file.StateInternal== null || (file.StateInternal & (int)SpecialState.FaceDetected) == 0) 
                            join folder in mediaLibrary.Entities.Folder
                            on file.FKFolder  equals folder.PKFolder
                            into fileWithFolder
                            from file2folder in fileWithFolder
                            where file2folder.PKFolder == e.Entity.PKFolder
                            select file.PKFile;

                List<long> faceDeleted = faceDeletedQueryable.ToList();
                if (faceDeleted != null && faceDeleted.Any())
                {
                    CancelDetectPhotos(faceDeleted);
                }
            });
        }

        /// <summary>
        /// 人脸匹配算法进度处理，该算法非常耗时。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FaceOperations_FaceChanged(object sender, FaceDataChangedEventArgs e)
        {
            // Only newly created faces start identification; other face-data change types are
            // ignored here.
            if (e.ChangedType != FaceDataChangedType.FaceCreated || !CheckFaceDetectable())
            {
                return;
            }
            StartIdentifyFaces();
        }

        void FaceScanner_InitializeFinished(object sender, InitializeFinishedEventArgs e)
        {
            if (e.ResultType == InitializeResultType.Success)
            {
                // The state is stored before detection starts, so the queued work sees Success
                // when it checks CheckFaceDetectable.
                lock (syncObj)
                {
                    scannerInitializeState = FaceScannerInitializeState.Success;
                }
                //IsDisableAutoDetection 为true表示禁止检测人脸
                if (IsDisableAutoDetection)
                {
                    // With auto detection disabled, the scanner stays initialized but idle;
                    // turning the setting back on later calls RestartScan. This return also skips
                    // the unsubscription below.
                    return;
                }
                StartDetectFaces();
                StartIdentifyFaces();
            }
            else
            {
                lock (syncObj)
                {
                    scannerInitializeState = FaceScannerInitializeState.Failed;
                }
                System.Diagnostics.Trace.TraceInformation(e.Message);
            }
            // Reached after a failure or a successful start, so this handler no longer runs for
            // later InitializeFinished events in those cases.
            Elnolin.Plugin.FaceScannerLib.FaceScanner.Instance.InitializeFinished 
                -= new EventHandler<InitializeFinishedEventArgs>(FaceScanner_InitializeFinished);
        }

        void FaceScanner_ScanStarted(object sender, EventArgs e)
        {
            if (FaceScannerStateChanged != null)
            {
                // Subscribers are raised on the thread that raised ScanStarted; only the view
                // model update is posted to the dispatcher.
                FaceScannerStateChanged(this, new FaceScannerStateChangedEventArgs() { IsStarted = true });
            }
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                FaceScanProgressViewModel.Instance.StartStop(true);
            }));
        }

        void FaceScanner_ScanEnded(object sender, EventArgs e)
        {
            if (FaceScannerStateChanged != null)
            {
                FaceScannerStateChanged(this, new FaceScannerStateChangedEventArgs() { IsStarted = false });
            }
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                FaceScanProgressViewModel.Instance.StartStop(false);
            }));

            // Once a scan ends, removing faces not linked to a photo is queued at SystemIdle
            // priority in the library context.
            libraryAdapter.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle,
                delegate(MediaLibrary mediaLibrary)
                {
                    //清理没有相关联的照片的人脸
                    FaceOperations.CleanAll();
                });
        }

        private void FaceScanner_DetectProgressChanged(object sender, FaceDetectProgressChangedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                FaceScanProgressViewModel.Instance.UpdateProgress(e);
            }));
        }

        void FaceScanner_FaceDetected(object sender, FaceDetectedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // When ProcessFaceDetected returns false, detection is requested again: forced once
            // more for the photo under forced detection, or resumed normally otherwise. No
            // identification starts and no state event is raised.
            if (!FaceOperations.ProcessFaceDetected(e.BasePhoto, e))
            {
                if(e.BasePhoto != null && e.BasePhoto.PhotoKey == forceDetectingPhotoKey)
                {
                    ForceDetectFace(forceDetectingPhotoKey);
                }
                else
                {
                    StartDetectFaces();
                }
                return;
            }


            // Identification starts whenever DetectedFaces is non-null, including an empty list.
            if (e.DetectedFaces != null )
            {
                StartIdentifyFaces();
            }
            // The forced-detection result is Success when the photo entity is now flagged
            // FaceDetected and Failed otherwise; forceDetectingPhotoKey is left unchanged here.
            if (e.BasePhoto != null && e.BasePhoto.PhotoKey == forceDetectingPhotoKey)
            {
                if (ForceDetectingStateChanged != null)
                {
                    ForceDetectingStateChanged(null, new ForceDetectingEventArgs()
                    {
                        PhotoKey = forceDetectingPhotoKey,
                        State = e.BasePhoto.PhotoEntity != null && e.BasePhoto.PhotoEntity.IsFaceDetected
                            ? ForceDetectingState.Success : ForceDetectingState.Failed //提示重检测成功或失败
                    });
                }
            }
        }

        void FaceScanner_FaceIdentified(object sender, FaceIdentifiedEventArgs e)
        {
            // -1 is passed to SaveFaceMatches when the scanner reported no matching face.
            long matchedFaceId = -1;
            if (e.MatchedFace != null)
            {
                matchedFaceId = e.MatchedFace.FaceKey;
            }

            // If saving the match fails, a forced identification is retried on the pool through
            // ForceStartIdentifyFaces, and only if the scanner initialized successfully; a normal
            // one goes back through StartIdentifyFaces.
            if (!FaceOperations.SaveFaceMatches(e.RecognizedFace.FaceKey, matchedFaceId, e.MatchedScore))
            {
                if (e.IsForce)
                {
                    EvdaZa.Helper.CustomThreadPool.QueueUserWorkItem(new Action(() =>
                    {
                        if (this.IsFaceScanerAvailable())
                        {
                            FaceScanner.Instance.ForceStartIdentifyFaces();
                        }
                    }));
                }
                else
                {
                    StartIdentifyFaces();
                }
            }
        }

        /// <summary>
        /// 注册FaceScanner事件
        /// </summary>
        public void Initialize()
        {
            // Checking and setting the state under the lock lets only one caller continue past
            // Undefined, so the handlers below are attached once.
            lock (syncObj)
            {
                if (scannerInitializeState != FaceScannerInitializeState.Undefined)
                {
                    return;
                }
                scannerInitializeState = FaceScannerInitializeState.Processing;
            }

            //加载之前，图库关联的人脸记录进行清理
            //如果不清理，新导入的图片上会显示有人脸
            FaceOperations.CleanAll();

            // Handlers are attached before Initialize is called, so an InitializeFinished raised
            // during that call still reaches this controller.
            FaceScanner.Instance.InitializeFinished +=
                new EventHandler<InitializeFinishedEventArgs>(FaceScanner_InitializeFinished);
            FaceScanner.Instance.ScanStarted += new EventHandler(FaceScanner_ScanStarted);
            FaceScanner.Instance.ScanEnded += new EventHandler(FaceScanner_ScanEnded);
            FaceScanner.Instance.FaceDetected += new EventHandler<FaceDetectedEventArgs>(FaceScanner_FaceDetected);
            FaceScanner.Instance.FaceIdentified += new EventHandler<FaceIdentifiedEventArgs>(FaceScanner_FaceIdentified);
            FaceScanner.Instance.DetectProgressChanged += new EventHandler<FaceDetectProgressChangedEventArgs>(FaceScanner_DetectProgressChanged);
            // Face images and identification data share the library's face root folder; the
            // eye-distance bounds come from plugin settings and the match score from common
            // settings.
            FaceScanner.Instance.Initialize(new FaceScannerSettings()
            {
                FaceImageFolderPath = libraryAdapter.GetFaceRootFolder(),
                FaceIdentifyFolderPath = libraryAdapter.GetFaceRootFolder(),//同一个文件夹
                MinEyeDistance = Elnolin.Plugins.FaceRecognition.Properties.Settings.Default.MinEyeDistance,
                MaxEyeDistance = Elnolin.Plugins.FaceRecognition.Properties.Settings.Default.MaxEyeDistance,
                FaceMatchScore = CommonSettings.Instance.MinMatchedScore,
            });
        }

        /// <summary>
        /// Automatic work proceeds only when initialization succeeded, the user has not stopped
        /// scanning, and auto detection is enabled; if any one fails, nothing is started.
        /// </summary>
        private bool CheckFaceDetectable()
        {
            if (!this.IsFaceScanerAvailable() || this.isUserCancelDetect || this.IsDisableAutoDetection)
            {
                return false;
            }
            return true;
        }

        public void TryRestartScan()
        {
            // Restarts only after a user stop with auto detection enabled. It is not forced, so
            // the cancel flag clears only if the scanner's Restart returns true.
            if (this.isUserCancelDetect && !this.IsDisableAutoDetection)
            {
                this.RestartScan(false);
            }
        }

        private void RestartScan(bool isForce)
        {
            EvdaZa.Helper.CustomThreadPool.QueueUserWorkItem(new Action(() =>
            {
                bool result = FaceScanner.Instance.Restart();
                // With isForce true, detection resumes even when Restart returns false. Example:
                // the setter passes true, so a Restart that returns false still clears the cancel
                // flag and starts detection and identification if CheckFaceDetectable passes.
                if (isForce || result)
                {
                    this.isUserCancelDetect = false;
                    if (CheckFaceDetectable())
                    {
                        //无论检测队列中有无任务，都可以通过Restart进行重试。
                        FaceScanner.Instance.StartDetectFaces();
                        FaceScanner.Instance.StartIdentifyFaces();
                    }
                }
            }));
        }

        /// <summary>
        /// 取消检测
        /// </summary>
        public void StopScan()
        {
            EvdaZa.Helper.CustomThreadPool.QueueUserWorkItem(new Action(() =>
            {
                // The cancel flag is set only when Stop returns true; otherwise
                // CheckFaceDetectable keeps allowing automatic work.
                if (FaceScanner.Instance.Stop())
                {
                    this.isUserCancelDetect = true;
                }
            }));
        }

        public void Shutdown()
        {
            // Scanner handlers are removed before the scanner shuts down, and library handlers
            // after it; the FaceOperations.FaceChanged subscription is not removed here.
            FaceScanner.Instance.FaceDetected -= FaceScanner_FaceDetected;
            FaceScanner.Instance.FaceIdentified -= FaceScanner_FaceIdentified;
            FaceScanner.Instance.ScanStarted -= FaceScanner_ScanStarted;
            FaceScanner.Instance.ScanEnded -= FaceScanner_ScanEnded;
            FaceScanner.Instance.DetectProgressChanged -= FaceScanner_DetectProgressChanged;
            FaceScanner.Instance.Shutdown();

            libraryAdapter.FilesChanged -= LibraryAdapter_FilesChanged;
            libraryAdapter.DeviceChanged -= LibraryAdapter_DeviceChanged;
            libraryAdapter.FolderRenamed -= LibraryAdapter_FolderRenamed;
            libraryAdapter.TaskScheduler.TaskCompleted -= new EventHandler<Ellemex.Framework.SmmBasics.TaskCompletedEventArgs>(TaskScheduler_TaskCompleted);
        }

        /// <summary>
        /// 停止检测
        /// </summary>
        /// <param name="photos"></param>
        private void CancelDetectPhotos(IEnumerable<long> photos)
        {
            // The sequence is enumerated again on the pool thread; callers in this class pass
            // materialized lists.
            if (photos != null && photos.Any())
            {
                EvdaZa.Helper.CustomThreadPool.QueueUserWorkItem(new Action(() => 
                {
                    // Cancellation happens even when detection is not allowed; only the follow-up
                    // StartDetectFaces depends on CheckFaceDetectable.
                    FaceScanner.Instance.CancelDetect(photos);
                    if (!CheckFaceDetectable())
                    {
                        return;
                    }
                    FaceScanner.Instance.StartDetectFaces();
                }));
            }
        }

        /// <summary>
        /// 重新检测当前选中的照片
        /// WARN 之前照片如果已经检测过但是未检测到人脸则不会重新进行检测
        /// </summary>
        /// <param name="photoKey"></param>
        public void ForceDetectFace(long photoKey)
        {
            EvdaZa.Helper.CustomThreadPool.QueueUserWorkItem(new Action(() =>
            {
                if (!IsFaceScanerAvailable())
                {
                    return;
                }
                // Cleared before the lookup, so a photo that does not qualify leaves no earlier
                // key for FaceDetected to match.
                forceDetectingPhotoKey = -1;
                #region 取出照片的相关信息
                bool shouldForceDetect = false;
                // Invoke runs the lookup synchronously, so shouldForceDetect is set before the
                // check below reads it.
                libraryAdapter.Invoke(delegate(MediaLibrary mediaLibrary)
                {
                    File file = File.GetFile(mediaLibrary.Entities, photoKey);
                    // A missing file, or one already flagged FaceDetected, is not force-detected
                    // and raises no Started event.
                    if (file == null || (file.StateInternal != null &&
                        (file.StateInternal & (int)SpecialState.FaceDetected) != 0))
                    {
                        shouldForceDetect = false;
                    }
                    else
                    {
                        shouldForceDetect = true;
                    }
                }, System.Windows.Threading.DispatcherPriority.Normal);
                #endregion

                if (shouldForceDetect)
                {
                    //启动检测
                    forceDetectingPhotoKey = photoKey;
                    if (ForceDetectingStateChanged != null)
                    {
                        ForceDetectingStateChanged(null, new ForceDetectingEventArgs()
                        {
                            PhotoKey = forceDetectingPhotoKey,
                            State = ForceDetectingState.Started
                        }); //提示重检测已经开启
                    }
                    // The second argument is true only when auto detection is enabled and the user
                    // has not stopped scanning.
                    FaceScanner.Instance.ForceDetectFaceFromPhoto(photoKey, !IsDisableAutoDetection && !isUserCancelDetect);
                }
            }));
        }

        private void StartDetectFaces()
        {
            // The permission check runs inside the queued work, so it reflects the state when the
            // work runs, not when it was requested.
            EvdaZa.Helper.CustomThreadPool.QueueUserWorkItem(new Action(() =>
            {
                if (!CheckFaceDetectable())
                {
                    return;
                }
                FaceScanner.Instance.StartDetectFaces();
            }));
        }

        private bool IsFaceScanerAvailable()
        {
            bool isAvailabel = false;
            lock (syncObj)
            {
                // Only Success counts as available; Processing and Failed both block automatic
                // work.
                isAvailabel = scannerInitializeState == FaceScannerInitializeState.Success;
            }
            return isAvailabel;
        }

        /// <summary>
        /// 是否成功执行了Initialize
        /// </summary>
        /// <returns></returns>
        private bool IsFaceScanerInitialized()
        {
            bool isAvailabel = false;
            lock (syncObj)
            {
                // True for Processing, Success and Failed, so the setter calls RestartScan rather
                // than Initialize after a failed start.
                isAvailabel = scannerInitializeState != FaceScannerInitializeState.Undefined;
            }
            return isAvailabel;
        }

        private void StartIdentifyFaces()
        {
            EvdaZa.Helper.CustomThreadPool.QueueUserWorkItem(new Action(() =>
            {
                // Checked on the pool thread, like StartDetectFaces, so a stop or disable between
                // the request and the run prevents identification.
                if (CheckFaceDetectable())
                {
                    FaceScanner.Instance.StartIdentifyFaces();
                }
            }));
        }
    }
}
