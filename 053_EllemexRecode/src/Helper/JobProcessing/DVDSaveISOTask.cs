/*
 * Saves the DVD folder as an ISO file. Start first finds a free file name when the target exists,
 * then gets a temporary image recorder from the burn engine. It lets a DVDBurnTask write one copy
 * to that recorder and takes over that task's progress, error and state. Stop forwards to that
 * inner task.
 */
using System;
using System.IO;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Recode.Resources;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.JobProcessing
{
    /// <summary>
    /// Writes the shrunk DVD folder to an ISO image file through the burn engine's image recorder.
    /// An existing file is not overwritten: the image gets a free name, which is told through
    /// RenameTargetArgs.
    /// </summary>
    internal class DVDSaveISOTask : RecodeTask
    {
        private readonly string _dvdFolder;
        private readonly string _isoPath;
        private readonly RenameTargetArgs _renameArgs;
        /// <summary>
        /// Created in Start and kept so that Stop can reach the burn that is running.
        /// </summary>
        private DVDBurnTask _writer;

        public DVDSaveISOTask(double progressRange, string dvdFolder, string isoPath, string discName, RenameTargetArgs renameArgs)
        {
            ProgressRange = progressRange;
            _dvdFolder = dvdFolder;
            _isoPath = isoPath;
            _renameArgs = renameArgs;
            Description = StringLoader.LoadString("idsSaveISOTask");
        }

        public override void Start()
        {
            TaskState = TaskState.Running;
            string isoPath = _isoPath;
            if (File.Exists(isoPath))
            {
                string freePath;
                // Fails when no free name can be found, instead of overwriting the file.
                if (!DefaultPaths.GetUniqueFilePath(isoPath, out freePath))
                {
                    ErrorMessage = StringLoader.LoadString("idsFileExists");
                    TaskState = TaskState.Failed;
                    return;
                }
                isoPath = freePath;
                if (_renameArgs != null)
                {
                    // Tells the caller the name actually used, when it passed args to receive it.
                    _renameArgs.RenamedTo = isoPath;
                }
            }
            try
            {
                var helper = BurnHelper.getNewInstance();
                // A null result, or a recorder that is not an ImageRecorder, ends the task as
                // Failed.
                var recorder = helper.BurnEngine.GetTemporaryImageRecorder(null) as ImageRecorder;
                if (recorder == null)
                {
                    ErrorMessage = StringLoader.LoadString("idsBurningFailed");
                    TaskState = TaskState.Failed;
                    return;
                }
                recorder.DestinationImageFileName = isoPath;
                // Only Burn is used, with the target passed in, so no view model is needed, and
                // the empty job is never asked for a recorder.
                _writer = new DVDBurnTask(null, ProgressRange, _dvdFolder, 1, new JobManager.RecodeJob());
                // Burn runs to its end on this thread; only after that are its results copied.
                _writer.Burn(helper, recorder, _dvdFolder, 1);
                TaskProgress = _writer.TaskProgress;
                ErrorMessage = _writer.ErrorMessage;
                TaskState = _writer.TaskState;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                TaskState = TaskState.Failed;
            }
        }

        public override void Stop()
        {
            // Before the writer exists, a stop does nothing.
            if (_writer != null)
            {
                _writer.Stop();
            }
        }
    }
}
