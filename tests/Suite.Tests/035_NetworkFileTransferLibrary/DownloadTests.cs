/*
 * Runs downloads against a local HttpListener that serves one 200,000-byte file of seeded random
 * bytes. It answers range requests with 206 and a Content-Range header. The constructor picks a
 * free port, starts the listener and its accept thread, sets the library's segment length to 65536
 * through its Settings object, and initializes the manager on a fresh local directory. Start and
 * Watch hook a Run to a task's progress events and first completion. The fields phase, delayMs and
 * cutShort let each test slow down, cut short or count the server's answers. Dispose closes the
 * listener and removes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetworkFileTransferLibrary;
using Xunit;

namespace Suite.Tests.P035
{
    /// <summary>
    /// Downloads through NetworkFileTransferManager from an HttpListener on 127.0.0.1 that answers
    /// "Range: bytes=a-b" requests. Segments are set to 64 KiB, so the 200,000-byte file comes in
    /// four ranges.
    /// </summary>
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// The manager is one shared instance, so each test object re-initializes it, while the
        /// listener and the directory belong to each test object.
        /// </summary>
        static readonly NetworkFileTransferManager Manager = NetworkFileTransferManager.Instance;
        readonly byte[] data = new byte[200000];
        readonly HttpListener listener = new HttpListener();
        readonly string dir = Path.Combine(Path.GetTempPath(), "p035-" + Guid.NewGuid().ToString("N"));
        readonly string url;
        /// <summary>
        /// Indexed by phase: a test that resumes sets phase to 1, so bytes sent before and after
        /// the break are counted apart.
        /// </summary>
        readonly long[] rangeBytes = new long[2]; // bytes sent to range requests, per phase
        /// <summary>
        /// These fields are volatile because Serve reads them on pool threads while the test thread
        /// changes them. delayMs is the pause after each KiB of a range answer and before a 404.
        /// </summary>
        volatile int phase, delayMs;
        /// <summary>
        /// It is read with Interlocked.Exchange, so only one range answer is cut short per setting.
        /// </summary>
        int cutShort; // 1: the next range answer ends after its first KiB

        public DownloadTests()
        {
            new Random(35).NextBytes(data);
            // Port 0 lets the system choose a free port. The probe is stopped right away so the
            // HttpListener can bind to that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            object settings = typeof(TransferTask).Assembly
                .GetType("NetworkFileTransferLibrary.Properties.Settings").GetProperty("Default").GetValue(null);
            // The setting is set through the indexer by name. A file of 200,000 bytes in
            // 65,536-byte segments rounds up to four ranges.
            settings.GetType().GetProperty("Item", new[] { typeof(string) }).SetValue(settings, 65536, new object[] { "MaxDownloadSegmentLength" });
            Manager.LocalDirectory = dir;
            Initialize();
        }

        [Fact]
        public void DownloadsInRangesWithProgressAndCompletion()
        {
            Run run = Start("file.bin");
            Assert.True(run.Done.Wait(30000));
            Assert.Equal(TaskCompletedCode.Normal, run.Code);
            Assert.Equal(TaskState.Finished, run.Task.State);
            Assert.Equal(data.Length, run.Progress.Last().DownloadedSize);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "file.bin")));
            // Range answers in phase 0 add up to exactly the file size, so no byte was fetched
            // twice.
            Assert.Equal(data.Length, Interlocked.Read(ref rangeBytes[0]));
        }

        [Fact]
        public void DownloadBrokenOffByShutdownResumesFromSavedSegments()
        {
            delayMs = 5;
            Run first = Start("file.bin");
            // A pause of 5 ms per KiB keeps the download running long enough to shut it down past
            // 40,000 bytes.
            Assert.True(SpinWait.SpinUntil(() => first.Task.DownloadedSize >= 40000, 30000));
            var removed = new ManualResetEventSlim();
            EventHandler<TasksChangedEventArgs> onRemoved = (s, e) => removed.Set();
            Manager.TaskRemoved += onRemoved;
            // Uninitialize breaks off the running download. The test then expects TaskRemoved to
            // be raised and no finished file at the local path.
            Manager.Uninitialize();
            Assert.True(removed.Wait(10000));
            Manager.TaskRemoved -= onRemoved;
            Assert.False(File.Exists(Path.Combine(dir, "file.bin")));

            // From here on, range bytes count in rangeBytes[1] and the server answers at full
            // speed.
            phase = 1;
            delayMs = 0;
            Initialize();
            TransferTask restored = Manager.TryGetTransferTasks().Single(t => t.TaskId == first.Task.TaskId);
            long saved = restored.DownloadedSize;
            // The restored task keeps what its saved segments hold: at least the 40,000 bytes seen
            // before, and less than the whole file.
            Assert.InRange(saved, 40000, data.Length - 1);
            Run second = Watch(restored);
            restored.Start();
            Assert.True(second.Done.Wait(30000));
            Assert.Equal(TaskCompletedCode.Normal, second.Code);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "file.bin")));
            // Only the missing bytes are fetched again. For example, with 131,072 bytes saved,
            // phase 1 sends 200,000 - 131,072 = 68,928 bytes.
            Assert.Equal(data.Length - saved, Interlocked.Read(ref rangeBytes[1]));
        }

        [Fact]
        public void RangeCutShortByTheServerIsFetchedAgain()
        {
            // The first range answer is aborted after 1024 bytes. The download must fetch that
            // range again and still end with the full file.
            cutShort = 1;
            Run run = Start("file.bin");
            Assert.True(run.Done.Wait(30000));
            Assert.Equal(TaskCompletedCode.Normal, run.Code);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "file.bin")));
        }

        [Fact]
        public void MissingFileOnServerEndsFailed()
        {
            // Serve answers 404 to any path other than /file.bin.
            Run run = Start("missing.bin");
            Assert.True(run.Done.Wait(30000));
            Assert.Equal(TaskCompletedCode.Failed, run.Code);
            Assert.Equal(TaskState.Failed, run.Task.State);
            Assert.False(File.Exists(Path.Combine(dir, "missing.bin")));

            // Each later start or restart fails once, also one that follows a stop or a restart
            // during a slow size query.
            int failed = 0;
            run.Task.Completed += (s, e) => { if (e.Code == TaskCompletedCode.Failed) Interlocked.Increment(ref failed); };
            run.Task.Start();
            Assert.True(SpinWait.SpinUntil(() => failed >= 1, 10000));
            run.Task.Restart();
            Assert.True(SpinWait.SpinUntil(() => failed >= 2, 10000));
            // delayMs also holds back the 404, so the Stop and the second Start arrive while the
            // first Start still waits for its answer.
            delayMs = 300;
            run.Task.Start();
            run.Task.Stop();
            run.Task.Start();
            Assert.True(SpinWait.SpinUntil(() => failed >= 3, 10000));
            run.Task.Start();
            run.Task.Restart();
            Assert.True(SpinWait.SpinUntil(() => failed >= 4, 10000));
            // Half a second with no fifth failure shows that each of the four starts and restarts
            // above failed exactly once.
            Assert.False(SpinWait.SpinUntil(() => failed > 4, 500));
        }

        public void Dispose()
        {
            listener.Close();
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        class Run
        {
            public TransferTask Task;
            public TaskCompletedCode? Code;
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public readonly List<ProgressInfo> Progress = new List<ProgressInfo>();
        }

        static Run Watch(TransferTask task)
        {
            var run = new Run { Task = task };
            task.ProgressChanged += (s, e) => { lock (run.Progress) run.Progress.Add(e.Progress); };
            // Completed may be raised more than once. Only the first code is kept, and Done is set
            // only for it.
            task.Completed += (s, e) => { if (run.Code == null) { run.Code = e.Code; run.Done.Set(); } };
            return run;
        }

        // Tag, Title and Cookies are given because a saved task is read back only with them.
        Run Start(string name)
        {
            Run run = null;
            // The Assert.Same below relies on TaskAdded being raised inside StartTask, before it
            // returns; otherwise run would still be null.
            EventHandler<TasksChangedEventArgs> onAdded = (s, e) => run = Watch(e.Task);
            Manager.TaskAdded += onAdded;
            TransferTask task = Manager.StartTask(TaskType.Download, new TaskParameter
            {
                Tag = "p035", Title = name, Cookies = "session=35", ServerPath = url + name, LocalPath = Path.Combine(dir, name)
            });
            Manager.TaskAdded -= onAdded;
            Assert.Same(task, run.Task);
            return run;
        }

        static void Initialize()
        {
            var done = new ManualResetEventSlim();
            // The handler is removed after the wait, so a later call does not also set this call's
            // event.
            EventHandler<EventArgs> onInitialized = (s, e) => done.Set();
            Manager.Initialized += onInitialized;
            Manager.Initialize();
            Assert.True(done.Wait(10000));
            Manager.Initialized -= onInitialized;
        }

        void Accept()
        {
            while (true)
            {
                HttpListenerContext c;
                // GetContext throws once Dispose closes the listener, and that ends the accept
                // thread.
                try { c = listener.GetContext(); } catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        void Serve(HttpListenerContext c)
        {
            // The phase is read once per request, so an answer begun before a phase change keeps
            // counting in the old phase.
            int at = phase;
            try
            {
                if (c.Request.Url.AbsolutePath != "/file.bin")
                {
                    Thread.Sleep(delayMs);
                    c.Response.StatusCode = 404;
                    c.Response.Close();
                    return;
                }

                long start = 0, end = data.Length - 1;
                string range = c.Request.Headers["Range"];
                if (range != null)
                {
                    // The header is parsed only in the form bytes=a-b, and both bounds are
                    // inclusive: bytes=0-65535 sends 65,536 bytes.
                    string[] bounds = range.Substring("bytes=".Length).Split('-');
                    start = long.Parse(bounds[0]);
                    end = long.Parse(bounds[1]);
                    c.Response.StatusCode = 206;
                    c.Response.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + data.Length);
                }

                c.Response.ContentLength64 = end - start + 1;
                for (long p = start; p <= end; p += 1024)
                {
                    // Bytes are sent in chunks of at most 1024. For example, bytes=0-1999 goes out
                    // as 1024 bytes and then 976.
                    int n = (int)Math.Min(1024, end - p + 1);
                    c.Response.OutputStream.Write(data, (int)p, n);
                    if (range != null)
                    {
                        Interlocked.Add(ref rangeBytes[at], n);
                        Thread.Sleep(delayMs);
                        // Abort drops the connection mid-answer, so the client receives fewer
                        // bytes than ContentLength64 announced.
                        if (Interlocked.Exchange(ref cutShort, 0) == 1)
                        {
                            c.Response.Abort();
                            return;
                        }
                    }
                }

                c.Response.Close();
            }
            catch (Exception)
            {
                c.Response.Abort(); // the client closed the connection
            }
        }
    }
}
