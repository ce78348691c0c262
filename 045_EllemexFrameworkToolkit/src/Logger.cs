/*
 * Static facade over a TraceSource. Each call records the calling class and method followed by the
 * arguments, and can also append a line to a file in the temp folder. Debug, Warn and Error differ
 * only in event type, and the Format variants format with the invariant culture and then forward
 * to them. Test writes under its own event id with no caller information and no file output. A
 * call counter and a stopwatch that is never reset accumulate totals for LogTimer.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// TraceSource guard. Designed to later be exchanged to Log4Net if ever needed.
    /// </summary>
    public static class Logger
    {
        private const int EventId = 1104;
        private const int TestEventId = 1105;
        private static TraceSource Tracer = new TraceSource("Elterix");
        private static Stopwatch Sw = new Stopwatch();

        static Logger()
        {
            string tempPath = System.IO.Path.GetTempPath();
            // Example: an assembly at C:\app\Tool.dll logs to Tool.dll.log in the temp folder.
            // ShallLogToFile still starts false, so nothing is written until it is set.
            tempPath = System.IO.Path.Combine(tempPath, System.IO.Path.GetFileName(Assembly.GetExecutingAssembly().Location) + ".log");
            LogFile = tempPath;
        }

        public static void Debug(params object[] args)
        {
            Log(TraceEventType.Verbose, args);
        }
        public static void Warn(params object[] args)
        {
            Log(TraceEventType.Warning, args);
        }
        public static void Error(params object[] args)
        {
            Log(TraceEventType.Error, args);
        }
        public static void Test(params object[] args)
        {
            Tracer.TraceData(TraceEventType.Information, TestEventId, args);
        }

        public static void DebugFormat(string format, params object[] args)
        {
            Debug(String.Format(CultureInfo.InvariantCulture, format, args));
        }
        public static void WarnFormat(string format, params object[] args)
        {
            Warn(String.Format(CultureInfo.InvariantCulture, format, args));
        }
        public static void ErrorFormat(string format, params object[] args)
        {
            Error(String.Format(CultureInfo.InvariantCulture, format, args));
        }
        public static void TestFormat(string format, params object[] args)
        {
            Test(String.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static bool ShallLogToFile { get; set; }
        public static string LogFile { get; set; }

        private static int n;

        /// <summary>
        /// Logs specific trace type, operating using reflection.
        /// Format: class, method, datum, datum, datum.
        /// </summary>
        /// <param name="tet">Specify the type of event raised.</param>
        /// <param name="obj">Specify a collection of data to be logged.</param>
        private static void Log(TraceEventType tet, params object[] obj)
        {
            // The stopwatch resumes on each call and stops at the end, so ElapsedMilliseconds sums
            // the time spent in Log across all calls.
            Sw.Start();
            StackFrame stackFrame;
            MethodBase mb = null;
            int i;
            // Walks up to three frames to reach the first method outside Logger; if none is found,
            // mb stays the last frame read.
            for (i = 0; i <= 3; i++)
            {
                // Frame 0 is this method and frame 1 is Debug, Warn or Error. Frame 2 is either
                // the caller or a Format method, and frame 3 is the caller of a Format method, so
                // index 3 is the deepest frame needed.
                stackFrame = new StackFrame(i, false);
                mb = stackFrame.GetMethod();
                if (mb != null && mb.ReflectedType.Name != "Logger") break;
            }
            string w = mb != null ? mb.ReflectedType.FullName : "??";
            string m = mb != null ? mb.Name : "??";
            // Counts Log calls for LogTimer.
            n++;
            Log(w, m, tet, obj);
            Sw.Stop();
        }

        private static void Log(string className, string functionName, TraceEventType tet, params object[] args)
        {
            // The output layout is class, method, then each argument. Nulls are replaced by
            // "(null)" so that LogToFile can call ToString on every element.
            object[] o = new object[args.Length + 2];
            o[0] = className;
            o[1] = functionName;
            int i = 2;
            foreach (object arg in args)
            {
                o[i++] = (arg == null ? "(null)" : arg);
            }

            Tracer.TraceData(tet, EventId, o);
            // File output is optional and writes the same array that was traced.
            if (ShallLogToFile) LogToFile(tet, EventId, o);
        }

        private static void LogToFile(TraceEventType tet, int id, object[] data)
        {
            // Opens and closes the file for every entry and writes a line like "Class.Method; arg;
            // arg; ". Any failure, including a null LogFile, is swallowed, so file trouble does
            // not reach the caller.
            try
            {
                // Create a file to write to.
                using (StreamWriter sw = File.AppendText(LogFile))
                {
                    sw.AutoFlush = true;
                    sw.Write(data[0].ToString() + '.' + data[1].ToString() + "; ");
                    for (int i = 2; i < data.Length; i++)
                    {
                        sw.Write(data[i].ToString() + "; ");
                    }
                    sw.WriteLine();
                }
            }
            catch (Exception) { }
        }

        internal static void LogTimer()
        {
            // Reports the call count and the summed milliseconds at Error level under the normal
            // event id.
            Tracer.TraceData(TraceEventType.Error, EventId, n, Sw.ElapsedMilliseconds);
        }
    }
}
