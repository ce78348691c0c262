// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// TranscoderProgress: the progress and state of a job of the plain engine. Before its first start a job is
// not running (Finished, progress 0); a start makes it Running, and it ends Finished, Error (with its error
// code in the progress options) or Aborted. A paused job waits until it is resumed or cancelled.
using System.Threading;

namespace NMTTranscoderLib
{
    internal class TranscoderProgress : INMTranscoderProgress
    {
        private readonly object _lock = new object();
        private readonly TranscoderOptions _options;
        private double _progress;
        private NMT_PROGRESS_JOBSTATE _state = NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Finished;

        public TranscoderProgress(Transcoder transcoder)
        {
            _options = new TranscoderOptions(transcoder, null, TranscoderOptions.ProgressOptionIds);
        }

        internal NMT_ErrorCode Error { get; private set; }

        internal bool IsActive
        {
            get
            {
                lock (_lock)
                {
                    return _state == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running || _state == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Paused;
                }
            }
        }

        public double GetProgress()
        {
            lock (_lock)
            {
                return _progress;
            }
        }

        public NMT_PROGRESS_JOBSTATE GetJobState()
        {
            lock (_lock)
            {
                return _state;
            }
        }

        /// <summary>
        /// A job of the plain engine has no sub-jobs.
        /// </summary>
        public int GetChildProgressCount()
        {
            return 0;
        }

        public INMTranscoderProgress GetChildProgress(int index)
        {
            throw EngineError.InvalidArgument("The job has no sub-job " + index + ".");
        }

        public INMTranscoderOptions GetProgressOptions()
        {
            return _options;
        }

        internal void Begin()
        {
            lock (_lock)
            {
                _progress = 0;
                Error = NMT_ErrorCode.NMT_ERR_NONE;
                _state = NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running;
            }
        }

        internal void Report(double progress)
        {
            lock (_lock)
            {
                _progress = progress;
            }
        }

        internal void End(NMT_PROGRESS_JOBSTATE state, NMT_ErrorCode error)
        {
            lock (_lock)
            {
                if (_state == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Aborted)
                {
                    return;
                }
                if (state == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Finished)
                {
                    _progress = 1;
                }
                Error = error;
                _state = state;
            }
        }

        /// <summary>
        /// Waits while the job is paused; false when the job was cancelled.
        /// </summary>
        internal bool Proceed()
        {
            lock (_lock)
            {
                while (_state == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Paused)
                {
                    Monitor.Wait(_lock);
                }
                return _state != NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Aborted;
            }
        }

        internal void Pause()
        {
            SetState(NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running, NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Paused);
        }

        internal void Resume()
        {
            SetState(NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Paused, NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running);
        }

        internal void Cancel()
        {
            lock (_lock)
            {
                if (IsActive)
                {
                    Error = NMT_ErrorCode.NMT_ERR_USABORT;
                    _state = NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Aborted;
                    Monitor.PulseAll(_lock);
                }
            }
        }

        private void SetState(NMT_PROGRESS_JOBSTATE from, NMT_PROGRESS_JOBSTATE to)
        {
            lock (_lock)
            {
                if (_state == from)
                {
                    _state = to;
                    Monitor.PulseAll(_lock);
                }
            }
        }
    }
}
