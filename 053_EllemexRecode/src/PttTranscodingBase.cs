/*
 * Runs a transcoding job on a worker thread and reports its state and progress through the
 * RecodeTask properties. Start launches the worker and blocks on a shared lock object until the
 * worker pulses it, once the subclass has supplied the transcoder and items or the run has ended
 * early. The worker checks the license, builds the target path, gives each item a unique output
 * file, then starts the transcoder and polls it every 500 ms. A failure on the first run leads to
 * a second run if the user chooses to enter a license. Stop, Pause and Resume act directly on the
 * shared transcoder.
 */
using System;
using System.Windows.Interop;
using System.Linq;
using System.Collections.Generic;
using System.Security.Principal;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Ellemex.Framework;
using Ellemex.Framework.Toolkit;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.ViewModels;
using NMTTranscoderLib;
using Ellemex.Recode.Properties;

namespace
  Ellemex.Recode.Helper.JobProcessing
{
  /// <summary>
  /// Also receives target-file errors from the transcoder through INMTCallbackTargetFileError,
  /// registered in StartAndWaitTranscoder.
  /// </summary>
  public abstract class PttTranscodingBase : RecodeTask, INMTCallbackTargetFileError
  {
    /// <summary>
    /// Holds the outcome of a first transcoder run: StartAndWaitTranscoder stores the error text
    /// and sets Processed on a failure not caused by Stop, instead of failing the task.
    /// </summary>
    class PatentChecker
    {
      private CAdvertisingSessionAdapter _advSessionAdapter;

      public bool PatentActivationRequired { get; private set; }
      public string ErrorMessage { get; set; }
      public bool Processed { get; set; }

      public PatentChecker(CAdvertisingSessionAdapter advSessionAdapter)
      {
        _advSessionAdapter = advSessionAdapter;
        Processed = false;
      }

      /// <summary>
      /// Reports true if any event of the session has the PTT_Patent type, stopping at the first
      /// match; an empty event list gives false.
      /// </summary>
      public bool CheckForMissingLimitations()
      {
        PatentActivationRequired = false;

        var eventList = _advSessionAdapter.GetEventList();

        foreach (var limitEvent in eventList)
        {
          if (limitEvent.adverType == AdvertisingType.PTT_Patent)
          {
            PatentActivationRequired = true;
            break;
          }
        }

        return PatentActivationRequired;
      }
    }

    /// <summary>
    /// Created once in the constructor, so each task instance can be started only once; a second
    /// Start makes Thread.Start throw.
    /// </summary>
    private Thread _workerThread = null;
    /// <summary>
    /// Set by the subclass inside GetItemsForTranscoding and null until then, which is why Stop,
    /// Pause and Resume check it.
    /// </summary>
    protected INMTranscoder _transcoder = null;
    /// <summary>
    /// Set by Stop from another thread so that a failure after cancelling is reported as Aborted
    /// rather than Failed.
    /// </summary>
    protected bool _isStopped = false;
    protected MediaContentJobVM _jobViewModel;
    /// <summary>
    /// Last value polled from the transcoder; CanPause returns it, and each change raises a
    /// CanPause notification.
    /// </summary>
    private bool _canPause = false;

    public PttTranscodingBase(double progressRange, MediaContentJobVM jobViewModel)
    {
      ProgressRange = progressRange;
      _workerThread = new Thread(StartTranscoding);
      Description = Recode.Resources.StringLoader.LoadString("idsEncodingTask");
      _jobViewModel = jobViewModel;
    }


    /// <summary>
    /// Example: TargetPath C:\Out\ with title Movie and container extension mp4 becomes
    /// C:\Out\Movie.mp4, while C:\Out\Movie.MP4 is kept as is because the extension check ignores
    /// case.
    /// </summary>
    protected virtual string GetTargetPath()
    {
      var targetPath = _jobViewModel.Job.TargetPath;
      // Fallback if targetPath contains no filename
      if (string.IsNullOrEmpty(Path.GetFileName(targetPath)))
      {
        targetPath = Path.Combine(targetPath, _jobViewModel.Title);
      }

      if (String.Compare(Path.GetExtension(targetPath).TrimStart('.'), DeviceHelper.Ext(_jobViewModel.CurrentBaseProfileInfo.ContainerID.ID),
        StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        return targetPath;
      }

      // Trailing dots are trimmed so the result has a single dot; a different existing extension
      // is kept and the container one appended, e.g. a.avi becomes a.avi.mp4.
      return targetPath.TrimEnd('.') + "." + DeviceHelper.Ext(_jobViewModel.CurrentBaseProfileInfo.ContainerID.ID);
    }

    /// <summary>
    /// Implementations must set _transcoder before returning and return the items to transcode,
    /// with the root configurator used to start and watch the run.
    /// </summary>
    protected abstract IEnumerable<IPttConfigurableItem> GetItemsForTranscoding(
      out INMTranscoderItemConfigurator pttRootConfigurator);

    /// <summary>
    /// Output files chosen for this run, in item order; the first entry becomes the job's target
    /// path on success or its clean-up path on abort or failure, and OnTargetFileError replaces
    /// entries in place.
    /// </summary>
    protected List<string> _addedFiles = new List<string>();

    // Sets the output options of the items and resolves file conflicts
    protected virtual void PrepareItemsForTranscoding(IEnumerable<IPttConfigurableItem> items, string path)
    {
      // Sure we gonna need indices after this one  
      bool needsIndices = items.Count() > 1;
      bool isRange;
      bool isWatermark;

      // A short-lived session is opened only to read the license limits and show pending messages;
      // it is disposed before any item is configured.
      CAdvertisingSessionAdapter advSessionAdapter = new CAdvertisingSessionAdapter(App.Current.MainWindowHandle, App.Current.Name, EllemexAdverSessionMode.ASM_Cineexpress);
      try
      {
        advSessionAdapter.ResetSession();  
        IApplicationLicense license = App.Current.License;
        // A limitation value above zero lifts the restriction: isRange removes the range limit and
        // isWatermark removes the watermark; a null license keeps both restrictions.
        isRange = (license != null) && (license.GetLimitation(LicenseLimitationId.Ptt_LimitRange, GetLimitation_Flag.GL_Full) > 0);
        isWatermark = (license != null) && (license.GetLimitation(LicenseLimitationId.AddWatermark, GetLimitation_Flag.GL_Full) > 0);
        advSessionAdapter.DisplayMessages();
      }
      finally
      {
        advSessionAdapter.Dispose();
      }

      // Example: with two items and path C:\Out\Movie.mp4 the targets are C:\Out\Movie_1.mp4 and
      // C:\Out\Movie_2.mp4; a single item keeps the path unchanged.
      int i = 1;
      foreach (var item in items)
      {
        var itemTargetPath = path;
        if (needsIndices)
        {
          itemTargetPath = DefaultPaths.AddTrailingSlash(Path.GetDirectoryName(path)) +
            Path.GetFileNameWithoutExtension(path) + "_" + (i++).ToString() + Path.GetExtension(path);
        }

        // Handle existing targets
        string uniqueFile = String.Empty;
        // If GetUniqueFilePath returns false the item gets no output options and no entry in
        // _addedFiles.
        if (DefaultPaths.GetUniqueFilePath(itemTargetPath, out uniqueFile))
        {
          _addedFiles.Add(uniqueFile);

          var targetOptions = item.PttConfigurator.GetItemOptions();
          if (targetOptions != null)
          {
            OptionsHelper.SetOutputFileName(targetOptions, uniqueFile, false); // for passes != 0 the output name is already set before, and here override the output name for the last pass

            if (!isRange)
            {
              OptionsHelper.LimitRange(targetOptions, 10 * 1000 * 1000 * 60); // 10 minutes - demo version limitation
            }

            // The watermark is sized to the profile's resolution and added only to video streams.
            if (!isWatermark && (item is IVideoStream) && _jobViewModel != null && _jobViewModel.CurrentBaseProfileInfo != null)
            {
              OptionsHelper.SetWatermark(targetOptions, _jobViewModel.CurrentBaseProfileInfo.ResolutionX, _jobViewModel.CurrentBaseProfileInfo.ResolutionY);
            }
          }
        }
      }
    }

    /// <summary>
    /// Lock object that Start waits on and the worker pulses, handing control back to the caller of
    /// Start.
    /// </summary>
    private object _transcoderCreatedSyncObject = new object();

    /// <summary>
    /// Called by the transcoder when it cannot write a target. Only a file-exists error for which a
    /// new unique path is found leads to a restart with that path, after the old path is replaced
    /// in _addedFiles; every other case cancels with an empty new path.
    /// </summary>
    public void OnTargetFileError(
      NMT_ErrorCode eErrorCode, string bstrSourceFile, string bstrCurrTargetFile,
      out NMT_TranscoderAction peAction, out string pbstrNewTargetFile)
    {
      pbstrNewTargetFile = String.Empty;
      peAction = NMT_TranscoderAction.NMT_ACTION_CANCEL;

      if ((NMT_ErrorCode.NMT_ERR_FILEEXISTS == eErrorCode)
        && (DefaultPaths.GetUniqueFilePath(bstrCurrTargetFile, out pbstrNewTargetFile)))
      {
        _addedFiles[_addedFiles.IndexOf(bstrCurrTargetFile)] = pbstrNewTargetFile;
        peAction = NMT_TranscoderAction.NMT_ACTION_RESTART;
      }
    }

    /// <summary>
    /// Worker-thread body. Items are fetched and prepared before Start is released, and only then
    /// is the target folder set and created.
    /// </summary>
    protected virtual void StartTranscoding()
    {
      //__Check if sleep mode should be considered
      if(Ellemex.Recode.Properties.Settings.Default.Options.GeneralOptions.PreventSleepMode)
      {
        // With ES_CONTINUOUS the system-required flag stays in effect for this thread after the
        // call returns.
        NativeMethods.SetThreadExecutionState(NativeMethods.EXECUTION_STATE.ES_CONTINUOUS | 
                                              NativeMethods.EXECUTION_STATE.ES_SYSTEM_REQUIRED);
      }

      this.TaskState = TaskState.Running;

      try
      {
        // Cleared first so a clean-up path left from an earlier run is not reused; it is set again
        // only on abort or failure.
        _jobViewModel.Job.CleanUpTargetPath = String.Empty;
        // Local check for PTT allowance (to ensure the call is not mis-used)
        if(!_jobViewModel.CodecsAcceptedByLicense(false))
        {
          Ellemex.Framework.Toolkit.Logger.Error(new object[] { "File Transcoding not allowed by license!" });
          ErrorMessage = "Selected video or audio codec is not supported by the license";      

          this.TaskState = TaskState.Failed;
          return;
        }

        string targetPath = GetTargetPath();

        INMTranscoderItemConfigurator pttRootConfigurator;

        IEnumerable<IPttConfigurableItem> items = GetItemsForTranscoding(out pttRootConfigurator); 
        
        PrepareItemsForTranscoding(items, targetPath);

        // Wakes Start, which blocks until _transcoder has been set by GetItemsForTranscoding.
        lock (_transcoderCreatedSyncObject)
        {              
          Monitor.Pulse(_transcoderCreatedSyncObject);
        }

        string targetFolder = System.IO.Path.GetDirectoryName(targetPath);
        // CreateDirectory does nothing when the folder already exists, so the call is harmless on
        // reruns.
        TranscodeHelper.SetTargetFolder(_transcoder, targetFolder);

        Directory.CreateDirectory(targetFolder);

        CAdvertisingSessionAdapter advSessionAdapter = new CAdvertisingSessionAdapter(App.Current.MainWindowHandle, App.Current.Name, EllemexAdverSessionMode.ASM_Cineexpress);
        try
        {
          advSessionAdapter.ResetSession();

          PatentChecker patentChecker = new PatentChecker(advSessionAdapter);
          // First run with a PatentChecker: a failure not caused by Stop is recorded on the
          // checker instead of failing the task.
          StartAndWaitTranscoder(pttRootConfigurator, patentChecker);

          DisplayMessagesResult result = 0;
          // Shows the messages collected during the run and returns the user's choice in result.
          advSessionAdapter.DisplayMessagesEx(ref result);

          if (patentChecker.Processed)
          {
            if(result == DisplayMessagesResult.DMR_EnterLicense)
            {
              // The same items run again without a checker, so a second failure sets the task
              // state directly.
              StartAndWaitTranscoder(pttRootConfigurator);
            }
            else
            {
              ErrorMessage = patentChecker.ErrorMessage;
              this.TaskState = TaskState.Failed;
            }
          }
        }
        finally
        {
          if (advSessionAdapter != null)
          {
            advSessionAdapter.Dispose();
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception, from the subclass or from the transcoder, ends the task as Failed with
        // that exception's message.
        ErrorMessage = ex.Message;
        this.TaskState = TaskState.Failed;
      }
      finally
      {
        // Start is woken also when the licence check or an exception ended the work early.
        lock (_transcoderCreatedSyncObject)
        {
          Monitor.Pulse(_transcoderCreatedSyncObject);
        }
      }
    }

    /// <summary>
    /// Maps the transcoder's error code to a localized message, reading the first child progress
    /// when there are children. Returns an empty string when there is no error or when reading the
    /// code throws; unmapped codes show the enum name.
    /// </summary>
    public static string GetTranscoderError(INMTranscoderProgress progress)
    {
      NMT_ErrorCode err;
      string message;

      try
      {
        if (progress.GetChildProgressCount() > 0)
            progress = progress.GetChildProgress(0);

        err = OptionsHelper.GetErrorCode(progress.GetProgressOptions());

        switch (err)
        { 
          case NMT_ErrorCode.NMT_ERR_NONE:
            return String.Empty;

          case NMT_ErrorCode.NMT_ERR_USABORT:
            message = StringLoader.LoadString("idsNMT_Error_UserAbort") + "\n" + StringLoader.LoadString("idsNMT_Error_UserAbort_Supplement");
            break;

          case NMT_ErrorCode.NMT_ERR_BUILDENCODERGRAPH:
            message = StringLoader.LoadString("idsNMT_Error_BuildEncoderGraph") + "\n" + StringLoader.LoadString("idsNMT_Error_BuildEncoderGraph_Supplement");
            break;

          case NMT_ErrorCode.NMT_ERR_BUILDSOURCEGRAPH:
          case NMT_ErrorCode.NMT_ERR_BUILDDECODERGRAPH:
            message = StringLoader.LoadString("idsNMT_Error_BuildEncoderGraph");
            break;

          case NMT_ErrorCode.NMT_ERR_GENERAL:
          case NMT_ErrorCode.NMT_ERR_OUTOFMEMORY:
          case NMT_ErrorCode.NMT_ERR_UNEXPECTED:
          case NMT_ErrorCode.NMT_ERR_FILEEXISTS:
            message = StringLoader.LoadString("idsNMT_Error_General");
            break;

          case NMT_ErrorCode.NMT_ERR_LICENSELIMITATION:
            message = StringLoader.LoadString("idsNMT_Error_LicenseLimitation");
            break;

          case NMT_ErrorCode.NMT_ERR_MP3HDFORMATLIMIT:
            message = StringLoader.LoadString("idsNMT_Error_Mp3HDFormatLimit") + "\n" + StringLoader.LoadString("idsNMT_Error_Mp3HDFormatLimit_Supplement");
            break;

          case NMT_ErrorCode.NMT_ERR_NOTENOUGHSPACE:
            message = StringLoader.LoadString("idsNMT_Error_NotEnoughSpace") + "\n" + StringLoader.LoadString("idsNMT_Error_NotEnoughSpace_Supplement");
            break;

          case NMT_ErrorCode.NMT_ERR_NOTVALIDDRIVER:
            message = StringLoader.LoadString("idsNMT_Error_NotValidDriver") + "\n" + StringLoader.LoadString("idsNMT_Error_NotValidDriver_Supplement");
            break;

          case NMT_ErrorCode.NMT_ERR_NOTVALIDCD:
            message = StringLoader.LoadString("idsNMT_Error_NotValidCD") + "\n" + StringLoader.LoadString("idsNMT_Error_NotValidCD_Supplement");
            break;

          case NMT_ErrorCode.NMT_ERR_NOTVALIDSOURCE:
          case NMT_ErrorCode.NMT_ERR_NOTVALIDSOURCEFORMAT:
            message = StringLoader.LoadString("idsNMT_Error_NotValidSource");
            break;

          case NMT_ErrorCode.NMT_ERR_NOTVALIDTARGET:
            message = StringLoader.LoadString("idsNMT_Error_NotValidTarget") + "\n" + StringLoader.LoadString("idsNMT_Error_NotValidTarget_Supplement");
            break;

          case NMT_ErrorCode.NMT_ERR_NOTVALIDPROFILE:
            message = StringLoader.LoadString("idsNMT_Error_NotValidProfile") + "\n" + StringLoader.LoadString("idsNMT_Error_NotValidProfile_Supplement");
            break;

          default:
              message = err.ToString();
            break;
        }
      }
      // On error return no description
      catch (Exception)
      {
        message = String.Empty;
      }

      return message;
    }

    /// <summary>
    /// Runs the transcoder once and polls it every 500 ms until success, abort or failure, then
    /// sets TaskState; without a transcoder or root configurator it fails at once.
    /// </summary>
    private void StartAndWaitTranscoder(INMTranscoderItemConfigurator pttRootConfigurator, PatentChecker patentChecker = null)
    {
      _isStopped = false;

      if ((_transcoder == null) || (pttRootConfigurator == null))
      {
        this.TaskState = TaskState.Failed;
        return;
      }

      try
      {
        // DVDRipTask registers the error callback on the transcoder's options, other tasks on the
        // root item's options; if registering throws, the run goes on without the callback.
        if (this is DVDRipTask)
          OptionsHelper.SetTargetFileErrorCallbackRegistry(_transcoder.GetTranscoderOptions(), this);
        else OptionsHelper.SetTargetFileErrorCallbackRegistry(pttRootConfigurator.GetItemOptions(), this);
      }
      catch (Exception) { }

      _transcoder.StartTranscoder();

      INMTranscoderProgress transcoderProgress = _transcoder.GetTranscoderProgress();

      // Starts from the last known value so that only real changes raise CanPause notifications.
      bool canPauseEventSent = _canPause;
      bool isFinished = false;
      
      while (!isFinished)
      {
        Thread.Sleep(500);

        _canPause = _transcoder.CanPauseTranscoder();

        if (_canPause != canPauseEventSent)
        {
          canPauseEventSent = _canPause;
          this.OnPropertyChanged("CanPause");
        }

        // Progress is read on every poll but stored only while the job is active.
        double progress = transcoderProgress.GetProgress();

        NMT_PROGRESS_JOBSTATE state = transcoderProgress.GetJobState();
        switch (state)
        {
          case NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_ACTIVE:
            this.TaskProgress = progress;
            break;

          case NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_SUCCESS:
            isFinished = true;
            break;

          case NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_ABORTED:
            // The first output file is handed to the job for clean-up.
            _jobViewModel.Job.CleanUpTargetPath = _addedFiles[0];
            this.TaskState = TaskState.Aborted;
            return;

          case NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_FAILURE:
            string errStr = GetTranscoderError(transcoderProgress);
            // A failure after Stop counts as Aborted; only a real failure during a checked run is
            // deferred to the PatentChecker, leaving TaskState for StartTranscoding to decide.
            var taskState = (_isStopped ? TaskState.Aborted : TaskState.Failed);
            if (patentChecker != null && (taskState == TaskState.Failed))
            {
              patentChecker.ErrorMessage = errStr;
              patentChecker.Processed = true;
            }
            else
            {
              _jobViewModel.Job.CleanUpTargetPath = _addedFiles[0];
              ErrorMessage = errStr;
              this.TaskState = taskState;
            }
            return;
        }
      }

      // On success the job's target path becomes the first file actually written, which may differ
      // from the requested path after renaming.
      _jobViewModel.Job.TargetPath = _addedFiles[0];
      if (_jobViewModel.IsAudioOnlyProfile && _jobViewModel.MediaSource is PttFileMediaSource)
      {
        MetadataHelper.StoreFileMetaData(_addedFiles[0], (_jobViewModel.MediaSource as PttFileMediaSource).RetrievedMetaData);
      }
      // Idle marks a finished run; a Stop that arrived before success was seen still yields
      // Aborted.
      this.TaskState = (_isStopped ? TaskState.Aborted : TaskState.Idle);
    }

    /// <summary>
    /// Blocks the caller until the worker has set up the transcoder or ended early, so Stop and
    /// Pause issued after Start normally find _transcoder set.
    /// </summary>
    public override void Start()
    {
      _workerThread.Start();

      lock (_transcoderCreatedSyncObject)
      {        
        Monitor.Wait(_transcoderCreatedSyncObject);     
      }
    }

    public override void Stop()
    {
      // The flag is set before cancelling so the failure that the cancel produces is reported as
      // Aborted.
      _isStopped = true;
      if (_transcoder != null)
      {
        _transcoder.CancelTranscoder();
      }
    }

    public override void Pause()
    {
      if (_transcoder != null)
      {
        if (_transcoder.CanPauseTranscoder())
        {
          _transcoder.PauseTranscoder();
          // TaskState changes only when the transcoder says it can pause; otherwise the call does
          // nothing.
          this.TaskState = TaskState.Paused;
        }
      }
    }

    public override bool CanPause
    {
      get { return _canPause; }
    }

    public override void Resume()
    {
      if (_transcoder != null)
      {
        // Resumes without checking the current state and reports Running whenever a transcoder
        // exists.
        _transcoder.ResumeTranscoder();
        this.TaskState = TaskState.Running;
      }
    }
  }
}
