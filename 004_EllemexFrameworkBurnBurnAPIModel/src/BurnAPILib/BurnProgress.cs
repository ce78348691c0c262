// Stands in for the native burn engine (BurnAPILib): the progress of a burn. Its thread copies the
// source files one after another, each padded to a whole sector, into the image file or the file
// that holds the virtual recorder's disc, or only reads them when simulating. The phase goes from
// idle through writing (or simulating) to finished; progress runs from 0 to 100.
namespace BurnAPILib
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    public class BurnProgress : IBurnProgress
    {
        private readonly object sync = new object();
        private readonly Stopwatch watch = new Stopwatch();
        private readonly IList<string> sourceFiles;
        private readonly string imageFileName;
        private readonly BurnAPILib_BurnPhase writingPhase;
        private readonly Func<int, BurnAPILib_BurnError> prepare;
        private readonly Action<int> written;
        private readonly Thread thread;
        private volatile bool abort;
        private BurnAPILib_BurnPhase phase = BurnAPILib_BurnPhase.BurnAPI_BurnPhase_Idle;
        private double progress;
        private long bytesDone;
        private string transferredItem = "";
        private BurnAPILib_BurnError finalError;
        private string finalErrorReport = "";

        /// <param name="sourceFiles">the files to write, in their order</param>
        /// <param name="imageFileName">the image file, or the file of the recorder's disc, to write; null when nothing is written</param>
        /// <param name="writingPhase">Writing, or Simulating when nothing shall be written</param>
        /// <param name="prepare">tells, from the size in sectors, whether the content can be read and the target takes it; may be null</param>
        /// <param name="written">told the size in sectors once everything is written; may be null</param>
        internal BurnProgress(IList<string> sourceFiles, string imageFileName, BurnAPILib_BurnPhase writingPhase, Func<int, BurnAPILib_BurnError> prepare, Action<int> written)
        {
            this.sourceFiles = sourceFiles;
            this.imageFileName = imageFileName;
            this.writingPhase = writingPhase;
            this.prepare = prepare;
            this.written = written;
            thread = new Thread(Run) { IsBackground = true, Name = "BurnProgress" };
            thread.Start();
        }

        private void Run()
        {
            try
            {
                long total = 0;
                foreach (string file in sourceFiles)
                    total += Padded(new FileInfo(file).Length);
                int sectors = (int)(total / Compilation.SectorSize);
                BurnAPILib_BurnError error = prepare == null ? BurnAPILib_BurnError.BurnAPI_NoError : prepare(sectors);
                if (error != BurnAPILib_BurnError.BurnAPI_NoError)
                {
                    End(error, "The compilation can't be burnt: " + error + ".");
                    return;
                }
                SetState(writingPhase, 0, "");
                watch.Start();
                using (Stream target = imageFileName == null ? Stream.Null : File.Create(imageFileName))
                {
                    byte[] buffer = new byte[32 * Compilation.SectorSize];
                    foreach (string file in sourceFiles)
                    {
                        SetState(writingPhase, progress, file);
                        long length = 0;
                        using (Stream source = File.OpenRead(file))
                        {
                            int read;
                            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                if (abort)
                                {
                                    End(BurnAPILib_BurnError.BurnAPI_Aborted, "The burn was aborted.");
                                    return;
                                }
                                target.Write(buffer, 0, read);
                                length += read;
                                bytesDone += read;
                                SetState(writingPhase, 100.0 * bytesDone / total, file);
                            }
                        }
                        int padding = (int)(Padded(length) - length);
                        target.Write(new byte[padding], 0, padding);
                        bytesDone += padding;
                    }
                }
                if (written != null)
                    written(sectors);
                End(BurnAPILib_BurnError.BurnAPI_NoError, "");
            }
            catch (Exception ex)
            {
                End(BurnAPILib_BurnError.BurnAPI_WritingFailed, ex.Message);
            }
        }

        private static long Padded(long length)
        {
            return (length + Compilation.SectorSize - 1) / Compilation.SectorSize * Compilation.SectorSize;
        }

        private void SetState(BurnAPILib_BurnPhase newPhase, double newProgress, string item)
        {
            lock (sync)
            {
                phase = newPhase;
                progress = newProgress;
                transferredItem = item;
            }
        }

        private void End(BurnAPILib_BurnError error, string report)
        {
            watch.Stop();
            finalError = error;
            finalErrorReport = report;
            SetState(BurnAPILib_BurnPhase.BurnAPI_BurnPhase_Finished, 100, "");
        }

        public double GetCurrentBurnPhase(out BurnAPILib_BurnPhase CurrentPhase)
        {
            lock (sync)
            {
                CurrentPhase = phase;
                return progress;
            }
        }

        /// <summary>
        /// Kilobytes per second since the writing began.
        /// </summary>
        public uint GetCurrentTransferSpeed()
        {
            double seconds = watch.Elapsed.TotalSeconds;
            return seconds > 0 ? (uint)(bytesDone / 1024 / seconds) : 0;
        }

        public BurnAPILib_SubBurnPhase GetCurrentSubBurnPhase()
        {
            BurnAPILib_BurnPhase current;
            GetCurrentBurnPhase(out current);
            return current == writingPhase ? BurnAPILib_SubBurnPhase.BurnAPI_SubBurnPhase_WriteUserData : BurnAPILib_SubBurnPhase.BurnAPI_SubBurnPhase_Idle;
        }

        /// <summary>
        /// A virtual recorder has no buffer to tell of.
        /// </summary>
        public bool GetCurrentRecorderBufferState(out uint RecorderBufferSize, out uint RecorderBufferFilled)
        {
            RecorderBufferSize = RecorderBufferFilled = 0;
            return false;
        }

        public string GetCurrentTransferredItem()
        {
            lock (sync)
            {
                return transferredItem;
            }
        }

        public void Abort()
        {
            abort = true;
        }

        public bool WaitForThreadEnd(uint TimeoutVal)
        {
            return thread.Join(TimeoutVal >= int.MaxValue ? Timeout.Infinite : (int)TimeoutVal);
        }

        public BurnAPILib_BurnError GetFinalError()
        {
            return finalError;
        }

        public string GetFinalErrorReport()
        {
            return finalErrorReport;
        }
    }
}
