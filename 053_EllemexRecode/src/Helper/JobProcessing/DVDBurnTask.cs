/*
 * Burns the folder's subfolders to a disc recorder or image recorder through the burn engine, once
 * per copy. Start picks the recorder whose mount id matches the job's and hands it to Burn, which
 * runs on the calling thread until every copy is done or one fails. Burn stores the burn context
 * in _context so that Stop, called from another thread, can abort the running action. Between
 * copies, Burn polls the drive until a new blank disc is in.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Resources;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.JobProcessing
{
    /// <summary>
    /// Burns the shrunk DVD folder (VIDEO_TS, AUDIO_TS) to the job's recorder through the burn
    /// engine, as many copies as asked.
    /// </summary>
    internal class DVDBurnTask : RecodeTask
    {
        private readonly string _dvdFolder;
        private readonly int _copies;
        private readonly RecodeJob _job;
        /// <summary>
        /// Set by Burn and read by Stop; it is null until Burn has started.
        /// </summary>
        private BurnContext _context;
        private volatile bool _stopRequested;

        public DVDBurnTask(JobVMBase jobViewModel, double progressRange, string dvdFolder, int copies, RecodeJob job)
        {
            ProgressRange = progressRange;
            _dvdFolder = dvdFolder;
            _copies = copies;
            _job = job;
            Description = StringLoader.LoadString("idsBurningTask");
        }

        public override void Start()
        {
            TaskState = TaskState.Running;
            var helper = BurnHelper.getNewInstance();
            OpticalDevice recorder = null;
            foreach (OpticalDevice device in helper.BurnEngine.Devices)
            {
                // The loop has no break, so when more than one device matches, the last one is
                // used; image recorders are skipped.
                if (device.UniqueMountID == _job.RecoderID && !device.IsImageRecorder)
                {
                    recorder = device;
                }
            }
            if (recorder == null)
            {
                ErrorMessage = StringLoader.LoadString("idsNoRecorderFound");
                TaskState = TaskState.Failed;
                return;
            }
            // The larger of the two copy counts is used, and it is at least 1. For example,
            // _copies 0 and _job.Copies 0 give 1 copy; 2 and 3 give 3 copies.
            Burn(helper, recorder, _dvdFolder, Math.Max(1, Math.Max(_copies, _job.Copies)));
        }

        public override void Stop()
        {
            // The flag only ends the wait for a blank disc between copies; a burn that is running
            // stops only through Abort.
            _stopRequested = true;
            var context = _context;
            // The context is read once into a local, because Burn may change it meanwhile; actions
            // that cannot abort are left to run.
            if (context != null && context.CurrentAction != null && context.CurrentAction.CanAbort)
            {
                context.CurrentAction.Abort();
            }
        }

        /// <summary>
        /// Writes the DVD folder to the target (a recorder or an image recorder) once per copy and
        /// waits for the end; the task ends Done, Failed (with the engine's report) or Aborted.
        /// </summary>
        internal void Burn(BurnHelper helper, OpticalDevice target, string dvdFolder, int copies)
        {
            _context = helper.BurnContext;
            var finished = new ManualResetEvent(false);
            // The ActionFinished event sets this event, which releases the WaitOne after each
            // burn.
            BurnContext.ActionFinishedHandler onFinished = (sender, args) => finished.Set();
            try
            {
                var compilation = helper.BurnModel.CompilationFactory.CreateDataCompilation();
                // Each subfolder of the DVD folder (such as VIDEO_TS) is added with its content at
                // the root of the disc.
                compilation.RootNode.AddRecursive(Directory.GetDirectories(dvdFolder).ToList(), DirectoryFillMode.FillAbortOnError);
                _context.TargetDevice = target;
                _context.Compilation = compilation;
                _context.ActionFinished += onFinished;
                var burn = _context.Actions.Burn;
                OpticalMedia burnt = null;
                for (int copy = 1; copy <= copies; copy++)
                {
                    if (copy > 1)
                    {
                        // StartMultiBurning makes several copies of a disc copy only, so each copy is
                        // burnt alone; between copies the tray opens, as between a disc copy's, and the
                        // burn waits for a new blank disc.
                        _context.Actions.Eject.Start();
                        // Polls every 500 ms until a disc is in the drive that is not the one just
                        // burnt and that is blank.
                        while (!_stopRequested && (target.CurrentDiscInDrive == null || target.CurrentDiscInDrive == burnt || target.CurrentDiscInDrive.SessionStatus != SessionStatus.EmptyDisc))
                        {
                            Thread.Sleep(500);
                        }
                        if (_stopRequested)
                        {
                            TaskState = TaskState.Aborted;
                            return;
                        }
                    }
                    // Kept so that the next copy can tell the just-burnt disc from a new one.
                    burnt = target.CurrentDiscInDrive;
                    // Reset before Start, so that WaitOne waits for this burn's finish and not for
                    // an earlier one.
                    finished.Reset();
                    _context.CopyNumber = copy;
                    burn.Start();
                    finished.WaitOne();
                    // Stops at the first copy that fails, so its error is the one reported below.
                    if (_context.LastError != null && _context.LastError.FinalResult != BurnError.NoError)
                    {
                        break;
                    }
                }
                var result = _context.LastError;
                // No error object counts as success.
                if (result == null || result.FinalResult == BurnError.NoError)
                {
                    TaskProgress = 1;
                    TaskState = TaskState.Done;
                }
                else if (result.FinalResult == BurnError.Aborted)
                {
                    TaskState = TaskState.Aborted;
                }
                else
                {
                    ErrorMessage = result.FinalErrorReport;
                    TaskState = TaskState.Failed;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                TaskState = TaskState.Failed;
            }
            finally
            {
                // Unsubscribed so that this call's handler does not stay on the context after it
                // returns.
                _context.ActionFinished -= onFinished;
            }
        }
    }
}
