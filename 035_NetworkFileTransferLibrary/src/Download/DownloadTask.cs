/*
 * Downloads one remote file as fixed-length byte ranges fetched in parallel into a preallocated
 * temporary file, then renames that file to its target name. Progress is written to a ConfigFile
 * so a task rebuilt from that file can resume. DoStart asks DownloadContentLength for the size
 * when it is unknown, and contentLength_ContentLengthChanged then picks the target and temp paths
 * and calls StartDownload. StartDownload opens the temp file, splits it into segments if none
 * exist, and starts up to the per-task thread limit. Each segment's DataReceived handler writes
 * bytes at their offset, and its DownloadFinished handler retries, starts waiting segments or
 * finishes the task. SyncObject guards the segment dictionary and the writes, while
 * localFileStream is swapped to null with Interlocked.Exchange and closed by an empty using block,
 * which skips Dispose when the old value is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkFileTransferLibrary.Exceptions;
using NetworkFileTransferLibrary.Helper;
using NetworkFileTransferLibrary.Properties;

namespace NetworkFileTransferLibrary.Download
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Close is more appropriate.")]
    internal sealed class DownloadTask : TransferTask
    {
        /// <summary>
        /// Each segment maps to its state: NotStarted, InProgress or Finished. A key's position in
        /// Keys is the index of its entry in the config file, in both SaveSegments and
        /// UpdateSegment.
        /// </summary>
        private Dictionary<DownloadData, TaskState> downloadDataSegments = new Dictionary<DownloadData, TaskState>();

        /// <summary>
        /// Null while the task is not writing; segment_DataReceived drops chunks that arrive while
        /// this is null.
        /// </summary>
        private FileStream localFileStream;
        /// <summary>
        /// Queries the remote size, protocol and final server path before any segment exists.
        /// </summary>
        private DownloadContentLength contentLength = new DownloadContentLength();
        /// <summary>
        /// Set while a size query is pending, so DoStart does not send a second one.
        /// </summary>
        private bool isGettingContentSize;

        /// <summary>
        /// DownloadedSize at the last StartDownload; the speed counts bytes from this point.
        /// </summary>
        private long lastDownloadSize;
        /// <summary>
        /// startTime stays DateTime.MinValue until the first chunk after StartDownload.
        /// </summary>
        private DateTime startTime, lastStatisticTime;
        /// <summary>
        /// Bytes per second, recomputed in segment_DataReceived.
        /// </summary>
        private int downloadSpeed;

        private object syncObject;
        private string targetFileName;
        private string targetFileDirectory;
        /// <summary>
        /// Path where bytes are written until the final File.Move to the target path.
        /// </summary>
        private string tempFilePath;

        private ConfigFile configFile;

        /// <summary>
        /// Builds a new task and its config file. When creating or writing that file throws an
        /// IO-related exception, the task is marked Failed instead of throwing.
        /// </summary>
        public DownloadTask(TaskParameter parameter)
            : base(parameter)
        {
            string fileName;
            // A LocalPath with an extension names the file itself, for example "C:\dl\a.zip" gives
            // "a.zip". Without an extension, the sanitized Title is used, or an empty name if
            // there is no Title.
            if (Path.HasExtension(Parameter.LocalPath))
            {
                fileName = Path.GetFileName(Parameter.LocalPath);
            }
            else if (!string.IsNullOrEmpty(Parameter.Title))
            {
                fileName = Parameter.Title;
                foreach (char ch in Path.GetInvalidPathChars())
                {
                    fileName = fileName.Replace(ch.ToString(CultureInfo.InvariantCulture), "");
                }
            }
            else
            {
                fileName = string.Empty;
            }

            // The config file sits in the configured local directory, and a numbered name is
            // chosen if one already exists.
            string configFilePath = GetNoDuplicatedFilePath(Settings.Default.LocalDirectory, fileName, Settings.Default.ConfigFileAppendix);
            try
            {
                this.configFile = new ConfigFile(configFilePath)
                {
                    Tag = Parameter.Tag,
                    LocalPath = Parameter.LocalPath,
                    ServerPath = Parameter.ServerPath,
                    Cookie = Parameter.Cookies,
                    UserName = Parameter.UserName,
                    Password = Parameter.Password,
                    Description = Parameter.Description,
                    Title = Parameter.Title,
                    Id = this.TaskId,
                };
                // Writes a complete starting record: current state and size, nothing downloaded,
                // zero time, the protocol and no segments.
                this.configFile.GetState(this.State);
                this.configFile.SetContentSize(this.ContentSize);
                this.configFile.SetDownloadedSize(0);
                this.configFile.SetConsumedTime(TimeSpan.Zero);
                this.configFile.SetProtocol(this.Protocol);
                this.configFile.SetSegments(0);
            }
            catch (Exception ex)
            {
                if (ex.IsIORelatedException())
                {
                    Trace.TraceError(ex.Message);
                    State = TaskState.Failed;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Rebuilds a task from a saved config file. Segments are restored only when a content size
        /// was saved; with size 0, DoStart queries the size again and segments are rebuilt later.
        /// </summary>
        public DownloadTask(ConfigFile config)
            : base(config)
        {
            this.configFile = config;
         
            try
            {
                this.targetFileName = config.TargetFileName;
                this.targetFileDirectory = config.TargetFileDirectory;
                this.tempFilePath = config.TempFilePath;

                if (ContentSize > 0)
                {
                    for (int i = 0; i < config.GetSegments(); i++)
                    {
                        // Entries the factory cannot parse return null and are skipped, so fewer
                        // segments than the saved count can be restored.
                        DownloadData data = TaskFactory.CreateDownloadData(config.GetSegment(i));
                        if (data != null)
                        {
                            // A segment whose current position is past its end is complete. For
                            // example, a range 0–1023 at position 1024 is restored as Finished.
                            if (data.CurrentPosition > data.EndPosition)
                            {
                                downloadDataSegments.Add(data, TaskState.Finished);
                            }
                            else
                            {
                                downloadDataSegments.Add(data, TaskState.NotStarted);
                            }
                        }
                    }
                }
            }
            catch (NetworkFileTransferFormatException)
            {
                // A malformed entry discards all restored progress, so the next start queries the
                // size and splits the file again.
                ContentSize = 0;
                DownloadedSize = 0;
                State = TaskState.NotStarted;
                downloadDataSegments.Clear();
            }
        }

        /// <summary>
        /// Lock object shared by the data, finish and stop paths and by StartDownload.
        /// </summary>
        private object SyncObject
        {
            get
            {
                if (syncObject == null)
                {
                    syncObject = new object();
                }

                return syncObject;
            }
        }

        private ConfigFile ConfigFile
        {
            get
            {
                return configFile;
            }
        }

        /// <summary>
        /// Only an active or not-yet-started task becomes Suspended. Its running segments go back
        /// to NotStarted with their positions saved, so StartDownload can continue them. The stream
        /// is closed in every case, and the method always returns true.
        /// </summary>
        public override bool Pause()
        {
            if (State == TaskState.InProgress || State == TaskState.NotStarted)
            {
                State = TaskState.Suspended;
                StopAllInProessSegments();
            }

            // Once the field is null, late chunks from stopping segments are dropped and not
            // written.
            using (Interlocked.Exchange(ref localFileStream, null))
            {
            }

            return true;
        }

        /// <summary>
        /// Cancels a pending size query and unsubscribes from it. Only an active, pending or
        /// suspended task is marked Aborted and reports completion.
        /// </summary>
        public override void Stop()
        {
            contentLength.Stop();
            isGettingContentSize = false;
            contentLength.ContentLengthChanged -= this.contentLength_ContentLengthChanged;

            if (State == TaskState.InProgress || State == TaskState.NotStarted || State == TaskState.Suspended)
            {
                // The settings file is written before the in-memory State changes, so a reload
                // after a crash sees Aborted.
                this.UpdateElementValue("State", TaskState.Aborted);
                State = TaskState.Aborted;
                StopAllInProessSegments();
                ReportCompleted(TaskCompletedCode.Aborted);
            }

            using (Interlocked.Exchange(ref localFileStream, null))
            {
            }
        }

        /// <summary>
        /// Stops all work and deletes the temp file and the config file. It neither changes State
        /// nor reports completion.
        /// </summary>
        public override void Terminate()
        {
            contentLength.Stop();
            isGettingContentSize = false;
            StopAllInProessSegments();
            DeleteTempFiles();
        }

        /// <summary>
        /// Under the lock, writes the chunk at its absolute file offset, flushes it, and saves the
        /// segment position and total before computing the speed. Because the offset comes from the
        /// event, segments can write in any order.
        /// </summary>
        private void segment_DataReceived(object sender, DataReceivedEventArgs e)
        {
            lock (SyncObject)
            {
                FileStream stream = this.localFileStream;
                if (stream != null)
                {
                    DownloadedSize += e.UsageLength;

                    long downloadedSize = 0L;
                    DateTime now = DateTime.Now;

                    stream.Seek(e.ChangedPosition, SeekOrigin.Begin);
                    stream.Write(e.Data, 0, e.UsageLength);
                    stream.Flush();

                    UpdateSegment(sender as DownloadData);
                    this.UpdateElementValue("DownloadedSize", DownloadedSize);

                    // The first chunk after StartDownload only sets startTime. Since downloadSpeed
                    // was reset to 0, that chunk reports no progress.
                    if (startTime > DateTime.MinValue)
                    {
                        downloadedSize = DownloadedSize;
                        TimeSpan interval = now - lastStatisticTime;
                        // The speed is refreshed when the statistic interval has passed, when
                        // lastStatisticTime still equals startTime, or when all bytes have
                        // arrived.
                        if (interval >= Settings.Default.DataStatisticInterval || lastStatisticTime == startTime || downloadedSize >= this.ContentSize)
                        {
                            // The average is taken from startTime, not from the last sample. For
                            // example, 500000 bytes since lastDownloadSize over 2000 ms gives
                            // 250000 B/s.
                            downloadSpeed = (int)((downloadedSize - lastDownloadSize) * 1000 / (now - startTime).TotalMilliseconds);
                            lastStatisticTime = now;
                        }
                    }
                    else
                    {
                        startTime = now;
                    }

                    // Progress is reported only once a positive speed exists.
                    if (downloadSpeed > 0)
                    {
                        base.ReportProgressChanged(new ProgressInfo()
                        {
                            TotalSize = this.ContentSize,
                            DownloadedSize = this.DownloadedSize,
                            Speed = downloadSpeed,
                            ErasedTime = now - startTime,
                            DownloadingPosition = e.ChangedPosition,
                            DownloadingLength = e.UsageLength
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Works in two phases. Under the lock it decides whether this event ends the task,
        /// returning early for retries, cancellations and unfinished work. Outside the lock it sets
        /// the final state, renames the temp file on success and reports completion.
        /// </summary>
        private void segment_DownloadFinished(object sender, DownloadFinishedEventArgs e)
        {
            if (Parameter != null && Parameter.Title != null)
            {
                Trace.TraceInformation(string.Format(CultureInfo.CurrentCulture,
                    "Event: DownloadData.DownloadFinished, Task Name:{0}, Result:{1}, FailedConnectionTimes:{2}",
                    Parameter.Title, e.Result, FailedConnectionTimes));
            }

            DownloadData data = sender as DownloadData;
            if (data == null)
            {
                // Only DownloadData segments are valid senders.
                throw new ArgumentException("Not a SegmentDownload item", "sender");
            }

            lock (SyncObject)
            {
                // Once the retry limit is reached, every later finish event is ignored.
                // All-finished also sets the counter to the limit, so completion is reported at
                // most once from this path.
                if (this.FailedConnectionTimes >= Settings.Default.MaxTryConnectCount)
                {
                    return;
                }

                if (e.Result == DownloadResult.FailedToConnect)
                {
                    // The failure count is shared by all segments. For example, with a limit of 3,
                    // the first two failures retry their segments and the third ends the task as
                    // FailedToConnect.
                    FailedConnectionTimes++;
                    if (FailedConnectionTimes < Settings.Default.MaxTryConnectCount)
                    {
                        data.Retry();
                        return;
                    }
                }
                else if (e.Result == DownloadResult.Canceled)
                {
                    // Only Stop, Pause, Terminate and Restart abort a request, and they set the
                    // state themselves; the segments still running keep writing to the file.
                    return;
                }
                else if (e.Result == DownloadResult.Successful)
                {
                    // A success counts only if the segment was still InProgress here. A segment
                    // already reset by StopAllInProessSegments is not marked finished, does not
                    // start others and does not end the task.
                    if (TryRemoveFromInProgress(data))
                    {
                        FileStream stream = this.localFileStream;
                        if (stream != null)
                        {
                            stream.Flush();
                            UpdateSegment(data);
                            this.UpdateElementValue("DownloadedSize", DownloadedSize);
                        }

                        // The segment is marked Finished before activation, so it no longer counts
                        // against the thread limit.
                        downloadDataSegments[data] = TaskState.Finished;
                        ActiviateNotStartedSegments();

                        if (this.downloadDataSegments.All(item => item.Value == TaskState.Finished))
                        {
                            // Raising the counter to the limit makes later finish events return at
                            // the guard above.
                            FailedConnectionTimes = Settings.Default.MaxTryConnectCount;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }

            Trace.TraceInformation("DownloadTask finish");

            TaskState state = this.State;
            TaskCompletedCode? complteCode = null;
            TaskState newState;
            // Results other than Successful and FailedToConnect fall through the checks above and
            // end the task as Failed.
            switch (e.Result)
            {
                case DownloadResult.Successful:
                    newState = TaskState.Finished;
                    complteCode = TaskCompletedCode.Normal;
                    break;
                case DownloadResult.FailedToConnect:
                    newState = TaskState.Failed;
                    complteCode = TaskCompletedCode.FailedToConnect;
                    break;
                default:
                    newState = TaskState.Failed;
                    complteCode = TaskCompletedCode.Failed;
                    break;
            }

            // The file is renamed and State set only when the outcome differs from the current
            // State. Completion is still reported below either way.
            if (newState != state)
            {
                // The stream is closed first so the temp file can be moved.
                using (Interlocked.Exchange(ref localFileStream, null))
                {
                }

                this.TargetFilePath = Path.Combine(this.targetFileDirectory, this.targetFileName);

                if (newState == TaskState.Finished)
                {
                    try
                    {
                        // An existing target file is replaced. If it cannot be deleted, a free
                        // numbered name is chosen, such as "a(1).zip".
                        if (File.Exists(this.TargetFilePath))
                        {
                            File.Delete(this.TargetFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!ex.IsIORelatedException())
                        {
                            throw;
                        }

                        Trace.TraceError(ex.Message);
                        this.TargetFilePath = GetNoDuplicatedFilePath(this.targetFileDirectory, this.targetFileName, string.Empty);
                    }

                    try
                    {
                        // The saved State becomes Finished only after the move succeeds. A failed
                        // move saves and reports Failed with FailToRename and leaves the temp file
                        // in place.
                        File.Move(this.tempFilePath, this.TargetFilePath);
                        this.UpdateElementValue("State", newState);
                    }
                    catch (Exception ex)
                    {
                        if (!ex.IsIORelatedException())
                        {
                            throw;
                        }

                        Trace.TraceError(ex.Message);
                        newState = TaskState.Failed;
                        complteCode = TaskCompletedCode.FailToRename;
                        this.UpdateElementValue("State", newState);
                    }
                }

                State = newState;
            }

            if (complteCode != null)
            {
                // Stops any segments still running, which matters mainly for the failure outcomes.
                StopAllInProessSegments();
                DateTime now = DateTime.Now;
                // Sends a final progress report with zero position and length before the
                // completion report.
                if (startTime > DateTime.MinValue)
                {
                    var timeErased = now - startTime;
                    if (timeErased.TotalMilliseconds > 0)
                    {
                        base.ReportProgressChanged(new ProgressInfo()
                        {
                            TotalSize = this.ContentSize,
                            DownloadedSize = this.DownloadedSize,
                            Speed = downloadSpeed,
                            DownloadingPosition = 0,
                            DownloadingLength = 0,
                            ErasedTime = timeErased,
                        });
                    }
                }

                ReportCompleted(complteCode.Value);
            }
        }

        /// <summary>
        /// Handles the answer to a size query: it picks the target directory, file name and temp
        /// path, saves them with the size and protocol, and starts the download.
        /// </summary>
        private void contentLength_ContentLengthChanged(object sender, EventArgs e)
        {
            isGettingContentSize = false;
            // The handler unsubscribes itself after every answer, so DoStart and DoRestart can each
            // subscribe again without duplicate calls.
            contentLength.ContentLengthChanged -= contentLength_ContentLengthChanged;

            // A non-positive length means the size query failed. The saved state is Aborted, so a
            // reload can try again, while the live task reports Failed.
            if (contentLength.ContentLength <= 0)
            {
                this.UpdateElementValue("State", TaskState.Aborted);
                State = TaskState.Failed;
                StopAllInProessSegments();
                ReportCompleted(TaskCompletedCode.Failed);
            }
            else
            {
                if (Path.HasExtension(Parameter.LocalPath))
                {
                    targetFileDirectory = Path.GetDirectoryName(Parameter.LocalPath);
                    targetFileName = Path.GetFileName(Parameter.LocalPath);
                }
                else
                {
                    targetFileDirectory = Parameter.LocalPath;
                    string serverPath = contentLength.RealServerPath.OriginalString;

                    int indexOfQuesMarker = serverPath.LastIndexOf('?');
                    if (indexOfQuesMarker >= 0)
                    {
                        serverPath = serverPath.Substring(0, indexOfQuesMarker);
                    }

                    // replace all back slash with slash
                    serverPath = serverPath.Replace('\\', '/');

                    int index = serverPath.LastIndexOf('/');
                    if (index >= 0 && index < serverPath.Length - 1)
                    {
                        targetFileName = serverPath.Substring(index + 1);
                    }
                    else if (!string.IsNullOrEmpty(Parameter.Title))
                    {
                        targetFileName = Parameter.Title;
                        foreach (char ch in Path.GetInvalidPathChars())
                        {
                            targetFileName = targetFileName.Replace(ch.ToString(CultureInfo.InvariantCulture), "");
                        }
                    }
                    else
                    {
                        targetFileName = string.Empty;
                    }
                }

                // The temp name adds the temp appendix and is numbered if a file with that name
                // exists. For example, "a.zip" plus the appendix becomes "a(1).zip" plus the
                // appendix.
                tempFilePath = GetNoDuplicatedFilePath(targetFileDirectory, targetFileName, Settings.Default.TempFileAppendix);

                // Saved so the config-file constructor can restore these paths.
                this.ConfigFile.TargetFileName = targetFileName;
                this.ConfigFile.TargetFileDirectory = targetFileDirectory;
                this.ConfigFile.TempFilePath = tempFilePath;

                ContentSize = contentLength.ContentLength;
                Protocol = contentLength.Protocol;
                this.UpdateElementValue("ContentSize", ContentSize, "Protocol", Protocol);

                // A task paused or stopped while the query was pending is not started.
                if (State == TaskState.NotStarted || State == TaskState.InProgress)
                {
                    StartDownload();
                }
            }
        }

        /// <summary>
        /// First, under the lock, every InProgress segment is set back to NotStarted. A success
        /// event that arrives afterwards then fails TryRemoveFromInProgress and is ignored. Next,
        /// outside the lock, each of those segments is stopped and unsubscribed, and its position
        /// is saved.
        /// </summary>
        private void StopAllInProessSegments()
        {
            List<DownloadData> inProgress = new List<DownloadData>();
            lock (SyncObject)
            {
                inProgress = this.downloadDataSegments.Where(item => item.Value == TaskState.InProgress).Select(item => item.Key).ToList();
                foreach (var item in inProgress)
                {
                    this.downloadDataSegments[item] = TaskState.NotStarted;
                }
            }

            {
                FileStream fileStream = localFileStream;
                if (fileStream != null)
                {
                    fileStream.Flush();
                }

                foreach (var item in inProgress)
                {
                    item.Stop();
                    item.DataReceived -= this.segment_DataReceived;
                    item.DownloadFinished -= this.segment_DownloadFinished;
                    UpdateSegment(item);
                }

                this.UpdateElementValue("DownloadedSize", DownloadedSize);
            }
        }

        /// <summary>
        /// Swapping each field to null means a repeated call deletes nothing. After the call,
        /// UpdateElementValue, SaveSegments and UpdateSegment write nothing, because ConfigFile is
        /// null.
        /// </summary>
        private void DeleteTempFiles()
        {
            using (Interlocked.Exchange(ref localFileStream, null))
            {
            }

            try
            {
                string path = Interlocked.Exchange(ref tempFilePath, null);
                if (path != null && File.Exists(path))
                {
                    File.Delete(path);
                }

                ConfigFile config = Interlocked.Exchange(ref configFile, null);
                if (config != null && File.Exists(config.FilePath))
                {
                    File.Delete(config.FilePath);
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsIORelatedException())
                {
                    throw;
                }

                // IO failures while deleting are only traced.
                Trace.TraceWarning("cannot delete files.");
            }
        }

        /// <summary>
        /// Resets the speed statistics, then, under the lock, opens the temp file and starts
        /// segments. The resulting state is saved and reported outside the lock.
        /// </summary>
        private void StartDownload()
        {
            TaskState? taskState = null;
            TaskCompletedCode? completedCode = null;

            lock (SyncObject)
            {
                startTime = DateTime.MinValue;
                lastStatisticTime = DateTime.Now;
                downloadSpeed = 0;
                lastDownloadSize = DownloadedSize;

                if (CreateLocalFileStream())
                {
                    ActiviateNotStartedSegments();
                    // A resumed task whose segments are all Finished completes at once, without
                    // any network activity.
                    if (downloadDataSegments.All(item => item.Value == TaskState.Finished))
                    {
                        taskState = TaskState.Finished;
                        completedCode = TaskCompletedCode.Normal;
                    }
                    else if (downloadDataSegments.All(item => item.Value == TaskState.Finished || item.Value == TaskState.Failed))
                    {
                        taskState = TaskState.Failed;
                        completedCode = TaskCompletedCode.Failed;
                    }
                }
                else
                {
                    DriveInfo[] allDrives = DriveInfo.GetDrives();
                    // If the file cannot be opened, the drive whose name appears in the target
                    // directory, such as "C:\" in "C:\dl", is checked. Free space below
                    // ContentSize is reported as NotEnoughSpace; any other case is reported as
                    // Failed.
                    DriveInfo driveInfo = allDrives.Where(drive => this.targetFileDirectory.IndexOf(drive.Name, StringComparison.CurrentCultureIgnoreCase) >= 0).FirstOrDefault();
                    if (driveInfo != null && driveInfo.AvailableFreeSpace < ContentSize)
                    {
                        taskState = TaskState.NotEnoughSpace;
                        completedCode = TaskCompletedCode.NotEnoughSpace;
                    }
                    else
                    {
                        taskState = TaskState.Failed;
                        completedCode = TaskCompletedCode.Failed;
                    }
                }
            }

            if (taskState != null)
            {
                this.UpdateElementValue("State", taskState.Value);
                State = taskState.Value;
            }

            if (completedCode != null)
            {
                ReportCompleted(completedCode.Value);
            }
        }

        /// <summary>
        /// Starts waiting segments until the thread limit is reached. For example, with a limit of
        /// 4, 2 running and 5 waiting, 2 more start.
        /// </summary>
        private void ActiviateNotStartedSegments()
        {
            while (this.downloadDataSegments.Where(item => item.Value == TaskState.NotStarted).Count() != 0
                && this.downloadDataSegments.Where(item => item.Value == TaskState.InProgress).Count() < Settings.Default.MaxThreadCountForEachTask)
            {
                DownloadData segment = this.downloadDataSegments.Where(item => item.Value == TaskState.NotStarted).FirstOrDefault().Key;
                // AddToInProgress must run before the state changes to InProgress, because it
                // subscribes only when the segment is not yet InProgress.
                AddToInProgress(segment);
                this.downloadDataSegments[segment] = TaskState.InProgress;
                segment.Start(Parameter.ServerPath, Parameter.Cookies, Parameter.UserName, Parameter.Password);
            }
        }

        /// <summary>
        /// Subscribes to the segment's events unless it is already InProgress, so handlers are not
        /// added twice.
        /// </summary>
        private void AddToInProgress(DownloadData segment)
        {
            if (this.downloadDataSegments[segment] != TaskState.InProgress)
            {
                segment.DataReceived += this.segment_DataReceived;
                segment.DownloadFinished += this.segment_DownloadFinished;
            }
        }

        /// <summary>
        /// Unsubscribes and returns true only for an InProgress segment. The caller then sets the
        /// new state.
        /// </summary>
        private bool TryRemoveFromInProgress(DownloadData segment)
        {
            if (this.downloadDataSegments[segment] == TaskState.InProgress)
            {
                segment.DataReceived -= this.segment_DataReceived;
                segment.DownloadFinished -= this.segment_DownloadFinished;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits the file into ranges of MaxDownloadSegmentLength, each starting at its own first
        /// byte. For example, size 2500 with length 1000 gives 0–999, 1000–1999 and 2000–2499.
        /// </summary>
        private void SplitFileSegment()
        {
            int count = (int)Math.Ceiling(ContentSize * 1.0D / Settings.Default.MaxDownloadSegmentLength);
            long totalLength = 0;
            for (int i = 0; i < count; i++)
            {
                totalLength += Settings.Default.MaxDownloadSegmentLength;
                DownloadData segment = TaskFactory.Create(
                    Settings.Default.MaxDownloadSegmentLength * i,
                    Math.Min(Settings.Default.MaxDownloadSegmentLength * i + Settings.Default.MaxDownloadSegmentLength - 1, ContentSize - 1),
                    Settings.Default.MaxDownloadSegmentLength * i);

                if (segment == null)
                {
                    throw new NetworkFileTransferException("fail to create a download segment!!!!");
                }

                downloadDataSegments[segment] = TaskState.NotStarted;
            }

            // Writes every segment and the count to the config file so the split survives a
            // reload.
            SaveSegments();
        }

        /// <summary>
        /// Appends the suffix to the name and, while that file exists, tries numbered names. For
        /// example, "a.zip" with ".tmp" tries "a.zip.tmp", then "a(1).zip.tmp", then
        /// "a(2).zip.tmp". Only files are checked, not directories.
        /// </summary>
        private static string GetNoDuplicatedFilePath(string directory, string name, string suffix)
        {
            string pureName = Path.GetFileNameWithoutExtension(name);
            string ext = Path.GetExtension(name);
            string fullPath = Path.Combine(directory, name + suffix);

            int index = 1;
            while (System.IO.File.Exists(fullPath))
            {
                string newName = pureName + "(" + index.ToString(CultureInfo.InvariantCulture) + ")" + ext + suffix;
                fullPath = Path.Combine(directory, newName);
                ++index;
            }

            return fullPath;
        }

        /// <summary>
        /// Writes each value as its ToString() text under its tag. The extra arguments are read as
        /// tag/value pairs, and they are applied only when their count is even; otherwise only the
        /// first pair is written.
        /// </summary>
        private void UpdateElementValue(string tag, object newValue, params object[] more)
        {
            ConfigFile config = this.ConfigFile;
            if (config != null)
            {
                Action<string, object> eachChange = (t, v) => { config[t] = v.ToString(); };
                eachChange(tag, newValue);
                if (more.Length % 2 == 0)
                {
                    for (int i = 0; i < more.Length; i += 2)
                    {
                        eachChange(more[i].ToString(), more[i + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Entry i in the config file is the i-th key of the segment dictionary.
        /// </summary>
        private void SaveSegments()
        {
            ConfigFile config = this.ConfigFile;
            if (config != null)
            {
                List<DownloadData> downloadSegments = this.downloadDataSegments.Keys.ToList();
                for (int i = 0; i < downloadSegments.Count; i++)
                {
                    config.SetSegment(i, downloadSegments[i].ToString());
                }

                config.SetSegments(downloadSegments.Count);
            }
        }

        /// <summary>
        /// Saves one segment at its position among the dictionary keys. A segment not in the
        /// dictionary is skipped, and IO failures are only traced.
        /// </summary>
        private void UpdateSegment(DownloadData segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }
            
            ConfigFile config = this.ConfigFile;
            if (config != null)
            {
                try
                {
                    int index = this.downloadDataSegments.Keys.ToList().IndexOf(segment);
                    if (index >= 0)
                    {
                        config.SetSegment(index, segment.ToString());
                    }
                }
                catch (Exception ex)
                {
                    if (!ex.IsIORelatedException())
                    {
                        throw;
                    }
                    else
                    {
                        Trace.TraceError("IOException:" + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Reopens an existing temp file so saved segment positions can continue. When the temp
        /// file is missing, saved segments have no bytes behind them, so they are disposed and a
        /// new preallocated file is created. Returns false on IO failures.
        /// </summary>
        private bool CreateLocalFileStream()
        {
            FileStream stream = null;
            try
            {
                using (Interlocked.Exchange(ref this.localFileStream, null))
                {
                }

                string path = this.tempFilePath;
                if (File.Exists(path))
                {
                    stream = File.OpenWrite(path);
                    if (stream.Length == 0)
                    {
                        // An empty existing file is extended to the full size, so writes at any
                        // segment offset fall inside it.
                        stream.SetLength(ContentSize);
                    }
                }
                else
                {
                    foreach (KeyValuePair<DownloadData, TaskState> item in this.downloadDataSegments)
                    {
                        item.Key.Dispose();
                    }

                    this.downloadDataSegments.Clear();

                    stream = new FileStream(path, FileMode.Create);
                    stream.SetLength(ContentSize);
                }

                this.localFileStream = stream;

                // Segments are split only when none exist, whether they were cleared above or
                // never restored.
                if (downloadDataSegments.Count == 0)
                {
                    this.SplitFileSegment();
                }
            }
            catch (Exception ex)
            {
                if (ex.IsIORelatedException())
                {
                    Trace.TraceWarning("cannot create file- {0}.\r\n because get an exception:{1}", this.tempFilePath, ex.ToString());
                    using (Interlocked.Exchange(ref this.localFileStream, null))
                    {
                    }

                    if (stream != null)
                    {
                        stream.Close();
                    }
                    
                    return false;
                }
                else
                {
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Disposes every segment and empties the dictionary; callers hold the lock.
        /// </summary>
        private void ClearAllSegements()
        {
            foreach (KeyValuePair<DownloadData, TaskState> item in this.downloadDataSegments)
            {
                item.Key.Dispose();
            }

            this.downloadDataSegments.Clear();
        }

        /// <summary>
        /// A call while a size query is pending is ignored. An unknown size starts a query, and a
        /// known size, such as after a resume, goes straight to StartDownload.
        /// </summary>
        protected override void DoStart()
        {
            if (this.isGettingContentSize)
            {
                return;
            }

            if (ContentSize == 0)
            {
                this.isGettingContentSize = true;
                this.contentLength.ContentLengthChanged += this.contentLength_ContentLengthChanged;
                this.contentLength.Start(Parameter.ServerPath, Parameter.Cookies, Parameter.UserName, Parameter.Password);
            }
            else
            {
                StartDownload();
            }
        }

        /// <summary>
        /// Discards all segments and progress, saves the reset, and queries the size again. The
        /// handler then picks the paths and starts from scratch.
        /// </summary>
        protected override void DoRestart()
        {
            contentLength.Stop();
            contentLength.ContentLengthChanged -= this.contentLength_ContentLengthChanged;
            StopAllInProessSegments();
            lock (SyncObject)
            {
                ClearAllSegements();
            }

            // The config file is updated before the in-memory counters are cleared.
            this.UpdateElementValue("State", State);
            this.UpdateElementValue("DownloadedSize", 0);
            ContentSize = 0;
            DownloadedSize = 0;

            isGettingContentSize = true;
            contentLength.ContentLengthChanged += this.contentLength_ContentLengthChanged;
            contentLength.Start(Parameter.ServerPath, Parameter.Cookies, Parameter.UserName, Parameter.Password);
        }

        /// <summary>
        /// Stop runs first, so an active task saves and reports Aborted before its segments and the
        /// size query object are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
                foreach (KeyValuePair<DownloadData, TaskState> item in downloadDataSegments)
                {
                    item.Key.Dispose();
                }

                this.downloadDataSegments.Clear();
                this.contentLength.Dispose();
                this.contentLength = null;
            }

            base.Dispose(disposing);
        }
    }
}
