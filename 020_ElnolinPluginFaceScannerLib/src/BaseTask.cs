/*
 * Base for scheduler tasks. Each chunk the scheduler runs raises Processed first and then returns
 * the result of the overridable Process. Stop sets a flag that StopCallback reads, so subclasses
 * can pass StopCallback into long work and poll it to learn they should stop.
 */
using System;

namespace Elnolin.Plugin.FaceScannerLib
{
    class BaseTask : Ellemex.Framework.SmmBasics.Task
    {
        #region Constructors

        protected BaseTask(TaskType type, Ellemex.Framework.SmmBasics.TaskPriority priority)
            : base(priority)
        {
            Type = type;
            // The lambda reads isStopped at each call, so Stop also reaches work that already
            // holds the callback.
            StopCallback = () => isStopped;
        }

        #endregion

        #region Events/Delegates
        internal event EventHandler Processed;
        #endregion

        #region Properties

        internal TaskType Type { get; private set; }
        
        protected const int chunkSize = 64;

        #endregion
        #region Methods/Event Handlers

        /// <summary>
        /// Processed fires before every chunk, and TaskDispatcher uses it to detect that work has
        /// started; the base Process returns false.
        /// </summary>
        protected override bool ProcessChunk()
        {
            var h = Processed;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }

            return Process();
        }

        internal virtual bool Process()
        {
            return false;
        }

        internal void Stop()
        {
            isStopped = true;
        }

        #endregion

        #region Fields

        bool isStopped;

        protected Func<bool> StopCallback { get; private set; }
        /// <summary>
        /// TaskDispatcher sets this once the task is handed to the library's scheduler.
        /// </summary>
        public bool IsPostToTaskScheduler { get; set; }

        #endregion

        internal virtual bool ShouldStartImmediately {get { return false; }}
    }
}
