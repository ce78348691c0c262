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
        private BurnContext _context;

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
            Burn(helper, recorder, _dvdFolder, Math.Max(1, Math.Max(_copies, _job.Copies)));
        }

        public override void Stop()
        {
            var context = _context;
            if (context != null && context.CurrentAction != null && context.CurrentAction.CanAbort)
            {
                context.CurrentAction.Abort();
            }
        }

        /// <summary>
        /// Writes the DVD folder to the target (a recorder or an image recorder) and waits for the
        /// end; the task ends Done, Failed (with the engine's report) or Aborted.
        /// </summary>
        internal void Burn(BurnHelper helper, OpticalDevice target, string dvdFolder, int copies)
        {
            _context = helper.BurnContext;
            var finished = new ManualResetEvent(false);
            BurnContext.ActionFinishedHandler onFinished = (sender, args) => finished.Set();
            try
            {
                var compilation = helper.BurnModel.CompilationFactory.CreateDataCompilation();
                compilation.RootNode.AddRecursive(Directory.GetDirectories(dvdFolder).ToList(), DirectoryFillMode.FillAbortOnError);
                _context.TargetDevice = target;
                _context.Compilation = compilation;
                _context.CopyNumber = copies;
                _context.ActionFinished += onFinished;
                var burn = _context.Actions.Burn;
                if (!burn.CanStart)
                {
                    ErrorMessage = StringLoader.LoadString("idsBurningFailed");
                    TaskState = TaskState.Failed;
                    return;
                }
                if (copies > 1)
                {
                    burn.StartMultiBurning((uint)copies);
                }
                else
                {
                    burn.Start();
                }
                finished.WaitOne();
                var result = _context.LastError;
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
                _context.ActionFinished -= onFinished;
            }
        }
    }
}
