/*
 * Tracks a transfer's byte counts and elapsed time to derive rate, percentage and remaining time.
 * Start must be called first to set the total and start the clock. ReportTransferedBytes then adds
 * each chunk, and Pause and Resume take paused whole seconds out of the elapsed time.
 */
using System;
using MITETOR.WebCommunity.Core.Interfaces;

namespace MITETOR.WebCommunity.Core.Model
{
    /// <summary>
    /// Provide helper methods to calculate the progress of a data transfer.
    /// </summary>
    public class TransferCalculator : ITransferCalculator
    {
        private long _totalBytes;
        private long _transferedBytes;
        private DateTime _startTime;
        private DateTime _pauseTime;
        private long _pausedSeconds;
        private bool _transferPaused;

        public long TotalBytes
        {
            get
            {
                return _totalBytes;
            }
        }

        public double TransferRate
        {
            get
            {
                // While paused, time is measured only up to the pause moment, so the rate does not
                // decay during the pause.
                var timediff = _transferPaused ? _pauseTime - _startTime : DateTime.Now - _startTime;
                var seconds = (long)timediff.TotalSeconds - _pausedSeconds;
                if (seconds == 0)
                {
                    return 0;
                }

                // Both operands are long, so the rate is truncated to whole bytes per second, e.g.
                // 1000 bytes over 3 seconds gives 333.
                return TransferedBytes/seconds; //Bytes per Second
            }
        }

        public int PercentageTransfered
        {
            get
            {
                if (TotalBytes == 0)
                {
                    return 0;
                }

                // Integer percentage, e.g. 250 of 1000 bytes gives 25; a zero total returns 0
                // instead of dividing by zero.
                return (int)((TransferedBytes * 100) / TotalBytes);
            }
        }

        public long TimeLeft
        {
            get
            {
                var bytesLeft = TotalBytes - TransferedBytes;
                if (TransferRate == 0)
                {
                    // int.MaxValue signals an unknown remaining time whenever no rate is
                    // available, such as during the first second.
                    return int.MaxValue; //for indeterminated progress bar
                }

                return (long)(bytesLeft / TransferRate);
            }
        }

        public long TransferedBytes
        {
            get
            {
                return _transferedBytes;
            }
        }

        public long ReportTransferedBytes(long bytesTransfered)
        {
            _transferedBytes += bytesTransfered;
            return _transferedBytes;
        }

        public void Reset()
        {
            Reset(TotalBytes);
        }

        /// <summary>
        /// Keeps the transferred byte count and the start time, unlike Start, which clears the
        /// count and restarts the clock.
        /// </summary>
        public void Reset(long totalBytes)
        {
            _totalBytes = totalBytes;
            _pauseTime = DateTime.MinValue;
            _pausedSeconds = 0;
            _transferPaused = false;
        }

        public void Pause()
        {
            _transferPaused = true;
            _pauseTime = DateTime.Now;
        }

        public void Resume()
        {
            if (!_transferPaused)
            {
                return;
            }

            var timediff = DateTime.Now - _pauseTime;
            _pausedSeconds += (long)timediff.TotalSeconds;
            _pauseTime = DateTime.MinValue;
            _transferPaused = false;
        }

        public void Start(long totalBytes)
        {
            Reset(totalBytes);
            _transferedBytes = 0;
            _startTime = DateTime.Now;
        }
    }
}
