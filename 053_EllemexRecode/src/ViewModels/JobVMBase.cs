using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper.JobProcessing;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Base of the view model of one job of the job stack: the job itself, its state, and the tasks
    /// that carry it out.
    /// </summary>
    public abstract class JobVMBase : ViewModelBase, IDisposable
    {
        private RecodeJobState _state;
        private volatile bool _stopRequested;
        private XElement _cache;

        protected JobVMBase(RecodeJob job)
        {
            Job = job;
            _state = job != null ? job.JobState : RecodeJobState.New;
        }

        public RecodeJob Job { get; private set; }

        /// <summary>
        /// The kind of the job; it is kept in the job, so that it is saved with it.
        /// </summary>
        public RecodeJobType JobType
        {
            get { return (RecodeJobType)Job.JobType; }
            protected set { Job.JobType = (int)value; }
        }

        /// <summary>
        /// The state of the job; it is kept in the job too, so that it is saved with it.
        /// </summary>
        public virtual RecodeJobState State
        {
            get { return _state; }
            set
            {
                _state = value;
                if (Job != null)
                {
                    Job.JobState = value;
                }
                ReportPropertyChanged("State");
            }
        }

        /// <summary>
        /// The jobs that belong to this one (a rip and the copy made of it), saved and run together.
        /// </summary>
        public List<JobVMBase> EmbeddedJobs { get; set; }

        /// <summary>
        /// The job this one is embedded in; null for a job of the stack itself.
        /// </summary>
        public JobVMBase ParentJob { get; set; }

        /// <summary>
        /// The embedded jobs, with this job first when includeSelf is set.
        /// </summary>
        public IEnumerable<JobVMBase> GetLinkedJobs(bool includeSelf)
        {
            if (includeSelf)
            {
                yield return this;
            }
            if (EmbeddedJobs != null)
            {
                foreach (var job in EmbeddedJobs)
                {
                    yield return job;
                }
            }
        }

        /// <summary>
        /// The tasks that carry the job out, in the order they run.
        /// </summary>
        public abstract IEnumerable<RecodeTask> GenerateTasksList();

        public virtual RecodeCanStart CanStart()
        {
            return RecodeCanStart.Yes;
        }

        /// <summary>
        /// Removes what a stopped or failed run left behind; the output too when asked.
        /// </summary>
        public virtual void CleanUp(bool removeTargetOutput)
        {
        }

        /// <summary>
        /// Brings the job's state back after the application restarted with it in the stack.
        /// </summary>
        public virtual void RestoreFromCache()
        {
            if (_cache != null)
            {
                var device = Job.Device;
                Job = RecodeJob.LoadFromNode(_cache, name => device != null && device.Name == name ? device : null);
                _state = Job.JobState;
            }
            ReportPropertyChanged("State");
        }

        /// <summary>
        /// The progress of the whole job, from 0 to 1.
        /// </summary>
        public double Progress
        {
            get { return _progress; }
            private set
            {
                _progress = value;
                ReportPropertyChanged("Progress");
            }
        }
        private double _progress;

        /// <summary>
        /// The error of the task that failed the job.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// The task of the job that is running or paused; null when none is.
        /// </summary>
        public RecodeTask CurrentTask { get; private set; }

        /// <summary>
        /// Runs the job's tasks one after the other on a worker thread. The job is Done when all
        /// tasks finished, Failed when one failed, and Stopped when it was stopped.
        /// </summary>
        public void Start()
        {
            _stopRequested = false;
            ErrorMessage = null;
            State = RecodeJobState.InProgress;
            new Thread(RunTasks) { IsBackground = true, Name = "Recode job " + Job.GUID }.Start();
        }

        /// <summary>
        /// Stops the job; the task running is stopped.
        /// </summary>
        public void Stop()
        {
            _stopRequested = true;
            var task = CurrentTask;
            if (task != null)
            {
                task.Stop();
            }
            if (State == RecodeJobState.InProgress || State == RecodeJobState.Paused || State == RecodeJobState.InQueue)
            {
                State = RecodeJobState.Stopped;
            }
        }

        /// <summary>
        /// Pauses the running task; a task that cannot pause is stopped when stopIfNotPausable is
        /// set, and else keeps running.
        /// </summary>
        public void Pause(bool stopIfNotPausable)
        {
            var task = CurrentTask;
            if (task != null && task.CanPause)
            {
                task.Pause();
                State = RecodeJobState.Paused;
            }
            else if (stopIfNotPausable)
            {
                Stop();
            }
        }

        public void Resume()
        {
            var task = CurrentTask;
            if (task != null)
            {
                task.Resume();
                State = RecodeJobState.InProgress;
            }
        }

        /// <summary>
        /// Deletes the source of a job that was made from a temporary copy (Job.DeleteSource).
        /// </summary>
        public void DeleteTemporarySource()
        {
            if (Job == null || !Job.DeleteSource || string.IsNullOrEmpty(Job.MediaSourcePath))
            {
                return;
            }
            try
            {
                if (File.Exists(Job.MediaSourcePath))
                {
                    File.Delete(Job.MediaSourcePath);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Keeps the job as it is before it is edited, so that cancelling the editing can bring it
        /// back (RestoreFromCache).
        /// </summary>
        public void SaveToCache()
        {
            _cache = Job.SaveToNode("Job");
        }

        public void ClearCache()
        {
            _cache = null;
        }

        private void RunTasks()
        {
            double finishedRange = 0;
            foreach (var task in GenerateTasksList())
            {
                if (task == null)
                {
                    continue;
                }
                if (_stopRequested)
                {
                    State = RecodeJobState.Stopped;
                    return;
                }
                var finished = new ManualResetEvent(false);
                bool started = false;
                double range = finishedRange;
                PropertyChangedEventHandler handler = (sender, e) =>
                {
                    if (e.PropertyName == "TaskProgress")
                    {
                        Progress = Math.Min(1.0, range + task.TaskProgress * task.ProgressRange);
                    }
                    else if (e.PropertyName == "TaskState")
                    {
                        switch (task.TaskState)
                        {
                            case TaskState.Running:
                                started = true;
                                break;
                            case TaskState.Done:
                            case TaskState.Failed:
                            case TaskState.Aborted:
                                finished.Set();
                                break;
                            case TaskState.Idle:
                                // a transcoding task goes back to Idle when it succeeded
                                if (started)
                                {
                                    finished.Set();
                                }
                                break;
                        }
                    }
                };
                CurrentTask = task;
                task.PropertyChanged += handler;
                try
                {
                    task.Start();
                    if (task.TaskState == TaskState.Running)
                    {
                        started = true;
                    }
                    var state = task.TaskState;
                    if (!(state == TaskState.Done || state == TaskState.Failed || state == TaskState.Aborted
                          || (state == TaskState.Idle && started)))
                    {
                        finished.WaitOne();
                    }
                }
                catch (Exception ex)
                {
                    task.ErrorMessage = ex.Message;
                    task.TaskState = TaskState.Failed;
                }
                finally
                {
                    task.PropertyChanged -= handler;
                }

                if (task.TaskState == TaskState.Failed)
                {
                    CurrentTask = null;
                    ErrorMessage = task.ErrorMessage;
                    State = RecodeJobState.Failed;
                    return;
                }
                if (task.TaskState == TaskState.Aborted || _stopRequested)
                {
                    CurrentTask = null;
                    if (State != RecodeJobState.Stopped)
                    {
                        State = RecodeJobState.Stopped;
                    }
                    return;
                }
                finishedRange += task.ProgressRange;
                Progress = Math.Min(1.0, finishedRange);
            }
            CurrentTask = null;
            Progress = 1.0;
            State = RecodeJobState.Done;
        }

        protected virtual void OnCurrentProfileHasChanged()
        {
        }

        /// <summary>
        /// The device of the collection with the given name (names compare ordinally); null if none.
        /// </summary>
        public static RecodeDevice FindDeviceWithName(IEnumerable<RecodeDevice> devices, string name)
        {
            if (devices != null)
            {
                foreach (var device in devices)
                {
                    if (device.Name == name)
                    {
                        return device;
                    }
                }
            }
            return null;
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool releaseManagedResources)
        {
            IsDisposed = true;
        }
    }
}
