/*
 * Runs the adb command-line tool as hidden child processes and reads the Windows IPv4 TCP listener
 * table to find and assign local ports. The private GetOutputStreamFromADBTool starts the tool and
 * registers the process's output builder in the shared static outputIndexer. NetOutputDataHandler
 * fills that builder and removes the entry at end of stream, and the waiting thread polls for that
 * removal before returning stdout plus stderr. ForwardingPort builds on this to set up adb
 * forwards, recording each local port in the caller's dictionary under "serial:remotePort".
 * KillAllForwardings later reads those keys back and sends killforward requests straight to the
 * ADB server socket. GetTcpListeningPorts parses the raw table per process, which GetListeningPort
 * filters by range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.IO;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading;

namespace DesktopClientLib.ADB
{
    class ADBUtils
    {
        #region Constants

        [DllImport("iphlpapi.dll", SetLastError = true)]
        static extern int GetExtendedTcpTable(byte[] pTcpTable, out int dwOutBufLen, bool sort, int ipVersion, TCP_TABLE_CLASS tblClass, int reserved);

        [DllImport("Kernel32.dll", SetLastError = true)]
        static extern IntPtr OpenProcess ( int flag, bool inheritHandle, int processid);

        [DllImport("Kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr handle);

        [DllImport("Kernel32.dll", SetLastError = true)]
        static extern bool QueryFullProcessImageName(IntPtr handle, int flag, StringBuilder buff, out int size);

        /// <summary>
        /// Inclusive bounds when passed as min and max to GetListeningPort or AllocateFreeport,
        /// which both test with &lt;= max.
        /// </summary>
        public const int MIN_ADBSERVERPORT = 9033;
        public const int MAX_ADBSERVERPORT = 9333;
        /// <summary>
        /// Inclusive local port range that ForwardingPort searches with AllocateFreeport when it
        /// sets up a forward.
        /// </summary>
        public const int MIN_FORWARDLOCALPORT = 9343;
        public const int MAX_FORWARDLOCALPORT = 9843;

        /// <summary>
        /// Splitting on either character with RemoveEmptyEntries turns "\r\n" line ends into single
        /// breaks with no blank tokens.
        /// </summary>
        private static char[] CRLF = {'\r', '\n'};
        /// <summary>
        /// Maps each running tool Process to its stdout builder. An entry lives from just before
        /// Start until end of stream or cancellation, and its removal is the signal the waiting
        /// thread polls for. Every access locks the dictionary itself, because output events arrive
        /// on other threads.
        /// </summary>
        private static Dictionary<Object, StringBuilder> outputIndexer = new Dictionary<Object, StringBuilder>();
        private static char[] tab_sep = {'\t'};


        private const int NO_ERROR = 0;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int AF_INET = 2;

        /// <summary>
        /// Members take the implicit values 0 to 8, which go straight to GetExtendedTcpTable, so
        /// reordering them changes the table that is requested; TCP_TABLE_OWNER_PID_LISTENER is 3.
        /// </summary>
        public enum TCP_TABLE_CLASS : int
        {
            TCP_TABLE_BASIC_LISTENER,
            TCP_TABLE_BASIC_CONNECTIONS,
            TCP_TABLE_BASIC_ALL,
            TCP_TABLE_OWNER_PID_LISTENER,
            TCP_TABLE_OWNER_PID_CONNECTIONS,
            TCP_TABLE_OWNER_PID_ALL,
            TCP_TABLE_OWNER_MODULE_LISTENER,
            TCP_TABLE_OWNER_MODULE_CONNECTIONS,
            TCP_TABLE_OWNER_MODULE_ALL
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIB_TCPTABLE_OWNER_PID
        {
            public int dwNumEntries;
            public MIB_TCPROW_OWNER_PID[] table;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPROW_OWNER_PID
        {
            public int dwState;
            public IPEndPoint Local;
            public IPEndPoint Remote;
            public int dwOwningPid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string State;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ProcessName;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPROW_OWNER_MODULE
        {
            public const int TCPIP_OWNING_MODULE_SIZE = 16;
            public uint dwState;            // DWORD -> uint32
            public IPEndPoint Local;        // DWORD -> IPv4 address
            public IPEndPoint Remote;       // DWORD -> IPv4 address
            public uint dwOwningPid;        // DWORD -> uint32
            public uint liCreateTimestamp;  // From ntdef.h 
            public UInt64[] OwningModuleInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPTABLE_OWNER_MODULE
        {
            public uint dwNumEntries;
            public MIB_TCPROW_OWNER_MODULE[] table;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPSTATS
        {
            public int dwRtoAlgorithm;
            public int dwRtoMin;
            public int dwRtoMax;
            public int dwMaxConn;
            public int dwActiveOpens;
            public int dwPassiveOpens;
            public int dwAttemptFails;
            public int dwEstabResets;
            public int dwCurrEstab;
            public int dwInSegs;
            public int dwOutSegs;
            public int dwRetransSegs;
            public int dwInErrs;
            public int dwOutRsts;
            public int dwNumConns;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIB_TCPTABLE
        {
            public int dwNumEntries;
            public MIB_TCPROW[] table;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_TCPROW
        {
            public string StrgState;
            public int iState;
            public IPEndPoint Local;
            public IPEndPoint Remote;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIB_EXTCPTABLE
        {
            public int dwNumEntries;
            public MIB_EXTCPROW[] table;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_EXTCPROW
        {
            public string StrgState;
            public int iState;
            public IPEndPoint Local;
            public IPEndPoint Remote;
            public int dwProcessId;
            public string ProcessName;
        }
        
        #endregion

        /// <summary>
        /// Only prepares the process; the caller must start it. UseShellExecute must be false for
        /// stream redirection to be allowed.
        /// </summary>
        public static System.Diagnostics.Process CreateProcess(string adbPath, string argument, bool redirectOutput, bool redirectStandardError)
        {
            Process process = new Process();

            process.StartInfo.FileName = adbPath;
            process.StartInfo.Arguments = argument;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = redirectOutput;
            process.StartInfo.RedirectStandardError = redirectStandardError;
            return process;
        }

        /// <summary>
        /// Decodes one 8-byte address/port pair of a table row and always advances nOffset by 8,
        /// including when the port bytes are skipped.
        /// </summary>
        private static IPEndPoint BufferToIPEndPoint(byte[] buffer, ref int nOffset, bool IsRemote)
        {
	        // The four address bytes are combined little-endian, so in-memory bytes 127,0,0,1 give
	        // 0x0100007F, the value IPEndPoint expects for 127.0.0.1.
	        long address = (
		        ((buffer[nOffset + 3] << 24) | (buffer[nOffset + 2] << 16) | (buffer[nOffset + 1] << 8) | buffer[nOffset])
	            ) & 0xFFFFFFFF;
	        nOffset += 4;
		
	        int Port = 0;
	        // Remote
	        if(IsRemote && address == 0) 
	        {
		        // Reset Zero
		        Port = 0;
            }
	        else
	        {
			        // The first two port bytes are big-endian: bytes 0x23,0x49,0,0 give 0x2349 =
			        // 9033. Any nonzero upper bytes would land above bit 16.
			        Port = (((buffer[nOffset]<<8) + buffer[nOffset+1]) +
                           (buffer[nOffset+2]<<24) + (buffer[nOffset+3]<<16));
	        }
            // Skips the 4-byte port field whichever branch ran, keeping the cursor aligned on the
            // next field.
            nOffset += 4;
            IPEndPoint ipEndPoint = new IPEndPoint(address, Port);
	        return ipEndPoint;
        }

        /// <summary>
        /// Reads a little-endian 32-bit value and moves the cursor past it. Bytes 0x10,0x27,0,0
        /// give 10000.
        /// </summary>
        private static int BufferToInt(byte[] buffer, ref int nOffset)
        {
	        int value = ((buffer[nOffset + 0]) +
		        ((buffer[nOffset + 1]) << 8) +
		        ((buffer[nOffset + 2]) << 16) +
		        ((buffer[nOffset + 3]) << 24));
	        nOffset += 4;
	        return value;
        }

        /// <summary>
        /// Obtain the port number list opened by the specified PID the process.
        /// </summary>
        /// <param name="processId">The PID of target process</param>
        /// <returns>Array which contains opened port number by target process</returns>
        public static int[] GetTcpListeningPorts(int processId)
        {
            int[] ports_ret = null;
            int bufferSize = 0;

            // 48 bytes is only a first guess. When it is too small, the API reports
            // ERROR_INSUFFICIENT_BUFFER and writes the required size into bufferSize.
            bufferSize = 48;
            byte[] ptr = new byte[bufferSize];

            // AF_INET restricts the table to IPv4. sort=true asks for rows ordered by local
            // address and port.
            int dwresult = GetExtendedTcpTable(ptr, out bufferSize, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_LISTENER, 0); 
            while(dwresult == ERROR_INSUFFICIENT_BUFFER)
            {
                // Grows to the size the API just reported plus 1024 spare bytes, so a table that
                // gained rows between calls still fits. The loop repeats until a different code
                // comes back.
                bufferSize += 1024;
                ptr = new byte[bufferSize];

                dwresult = GetExtendedTcpTable(ptr, out bufferSize, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_LISTENER, 0);
            }
            // Any other failure code leaves ports_ret null, as does an empty table. A table whose
            // rows all belong to other processes gives an empty array instead.
            if (dwresult == NO_ERROR)
            {
                int nOffset = 0;
                // The table starts with a 4-byte row count, followed by 24-byte rows: one leading
                // field, local address/port, remote address/port and owning PID.
                int dwNumEntries = BitConverter.ToInt32(ptr, nOffset);
                if (dwNumEntries == 0)
                    return null;
                List<int> ports = new List<int>();

                nOffset += 4;
            
                // TCP has two section structure
                // First,  MIB_TCPROW_OWNER_PID structure has local ENDPOINT and process ID (4bytes x 3 = 12bytes)
                // Second, Now DWORD array had opened local port number.
                for (int i = 0; i < dwNumEntries; i++)
                {
                    // Advances past the row's leading 4-byte field; only its first byte is read.
                    int dwLocalAddress = Convert.ToInt32(ptr[nOffset]);
                    nOffset += 4;
				
                    IPEndPoint localEndPoint = BufferToIPEndPoint(ptr, ref nOffset, false);
				
                    // The remote pair is decoded only to move the cursor. For listeners, its zero
                    // address makes the port 0.
                    BufferToIPEndPoint(ptr, ref nOffset, true);

                    int dwProcessId = BufferToInt(ptr, ref nOffset);

                    // Keeps only rows owned by the requested PID. A process listening on several
                    // ports yields them all, in table order.
                    if (localEndPoint != null && dwProcessId == processId)
                    {
                        ports.Add(localEndPoint.Port);
                    }
                }            
                ports_ret = ports.ToArray();
            }
            return ports_ret;
        }

        /// <summary>
        /// Exceute the adb.exe with the specified argument, after setting values in it.
        /// </summary>
        /// <param name="path">adb tool absoute path</param>
        /// <param name="argument">adb tool arguments</param>
        /// <exception cref="ADBException">If execution has failed</exception>
        /// <returns>Standard output stream got from the adb tool process</returns>
        public static string GetOutputStreamFromADBTool(string path, string argument)
        {
            // A null or nonexistent tool path is logged and reported as a null result, not an
            // exception.
            if(path == null || !File.Exists(path))
            {
                Trace.TraceError ("The path {0} does not exist.", path == null ? "null" : path);
                return null;
            }

            Process process;
            string out_stream;

            try
            {
                // Redirects both stdout and stderr so that the private overload can collect them
                // together.
                process = CreateProcess (path, argument, true, true);

                out_stream = GetOutputStreamFromADBTool (process);
                Trace.TraceInformation ("GetOutputStreamFromADBTool: {0}", out_stream == null ? "null" : out_stream);

                // Reached only when no exception occurred.
                process.Close();
            }
            catch(ADBException exception)
            {
                // ADBException is rethrown unchanged; other exception types are not caught here.
                throw exception;
            }

            return out_stream;
        }

        /// <summary>
        /// Returns the lowest port in [minPort, maxPort] with no active TCP listener, or -1 when
        /// every port is taken. With minPort 9343 and listeners on 9343 and 9344, the result is
        /// 9345. The port is only checked, not held, so another process may bind it before the
        /// caller uses it.
        /// </summary>
        public static int AllocateFreeport(int minPort, int maxPort)
        {
            int i = minPort;
            HashSet<int> activePorts = new HashSet<int>();
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            // Only listening sockets count; ports used solely by established or outgoing
            // connections are not excluded.
            IPEndPoint[] ipEndPoints = ipProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                activePorts.Add(endPoint.Port);
            }

            // The empty body is intentional: the loop stops at the first port not in the set or
            // one past maxPort.
            for(; i <= maxPort && activePorts.Contains(i); ++i)
                ;

            if (i > maxPort)
                i = -1;
            return i;
        }

        /// <summary>
        /// A handler function for receiving output from ADB tool process.
        /// </summary>
        /// <param name="sendingProcess">The owner of outLine</param>
        /// <param name="outLine">Output from the process</param>
        private static void NetOutputDataHandler(Object sendingProcess, DataReceivedEventArgs outLine)
        {
            // Runs on a thread-pool thread once per stdout line. A null Data means the stream has
            // ended.
            Trace.TraceInformation("NetOutputDataHandler, got output from the process: {0}", outLine.Data);

            //collect the sortingResults
            StringBuilder output = null;

            // A missing entry means the waiting thread already cancelled reading and removed the
            // process, so late lines are dropped.
            lock (outputIndexer)
            {
                if (!outputIndexer.TryGetValue(sendingProcess, out output))
                {
                    Trace.TraceWarning("NetOutputDataHandler: Cannot locate the process {0}", sendingProcess.ToString());
                    output = null;
                }
            }

            // Each line is stored as a newline plus two spaces of indent. Empty lines are skipped.
            if (output != null && !String.IsNullOrEmpty(outLine.Data))
                output.Append(System.Environment.NewLine + "  " + outLine.Data);
            else if (outLine.Data == null)
            {
                // Removing the entry at end of stream is what releases the polling loop in
                // GetOutputStreamFromADBTool.
                lock (outputIndexer)
                {
                    outputIndexer.Remove(sendingProcess);
                }
            }
        }

        /// <summary>
        /// Obtain the standard output stream from the specified ADB tool process
        /// </summary>
        /// <param name="process">The prepared process instance to be created.</param>
        /// <exception cref="ADBException">If exception was thrown by WinForms.Process class.</exception>
        /// <returns>The standard output stream</returns>
        private static string GetOutputStreamFromADBTool(Process process)
        {
            // Handlers must be attached before BeginOutputReadLine and BeginErrorReadLine start
            // the asynchronous reads.
            process.OutputDataReceived += new DataReceivedEventHandler (NetOutputDataHandler);

            StringBuilder errorResults = new StringBuilder();
            // stderr lines go to a separate local builder that is appended after stdout at the
            // end. The lock guards against the event thread while the final copy is made.
            process.ErrorDataReceived += (sender, e) =>
            {
                if (!String.IsNullOrEmpty(e.Data))
                {
                    lock (errorResults)
                    {
                        errorResults.Append(System.Environment.NewLine + "  " + e.Data);
                    }
                }
            };

            //pair object with sorting result.
            StringBuilder sortingResults = new StringBuilder();
            
            // Registered before Start so that the first output line already finds its builder.
            lock (outputIndexer)
            {
                outputIndexer.Add (process, sortingResults);
            }

            try
            {
                process.Start ();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                bool ok = true;

                // This loop waits in 30-second slices. It stops early, with ok set to false, when
                // WaitForExit reports that the process ended. Otherwise it keeps going only while
                // ProcessExisted returns true, which happens when the PID is no longer listed in
                // the process table.
                do
                {

                    Trace.TraceWarning("Waiting for exit of the process {0}", process.Id);
                    // A true result means the process exited within 30 seconds; the then-branch
                    // clears ok.
                    if (process.WaitForExit(30 * 1000))
                    {
                        // The parameterless WaitForExit also waits for the redirected streams to
                        // reach end of file, so the handlers finish before the polling below.
                        process.WaitForExit();
                        ok = false;
                        break;
                    }
                }
                while (ProcessExisted(process.Id));

                // ok stays true only when the loop ended without a timed wait reporting exit. The
                // state logging is then wrapped in catches, since HasExited and ExitCode can throw
                // for a process that has not exited.
                if(ok == true)
                {
                    try
                    {
                        Trace.TraceWarning("The process {0} was not terminated. we cancel the output.", process.Id);
                        Trace.TraceWarning("Process {0} state:\n{1}: {2}\n{3}: {4}",
                            process.Id, "HasExited", process.HasExited, "ExitCode", process.ExitCode);
                    }
                    catch (System.InvalidOperationException)
                    {
                    }
                    catch (System.PlatformNotSupportedException)
                    {
                    }
                    catch (System.NotSupportedException)
                    {
                    }

                    // Stops the asynchronous reads. The dictionary entry is then removed by hand,
                    // because no end-of-stream null will arrive to do it.
                    process.CancelOutputRead();
                    process.CancelErrorRead();

                    lock (outputIndexer)
                    {
                        outputIndexer.Remove (process);
                    }
                }

                Trace.TraceWarning("Finished waiting for exit of the process {0}", process.Id);

                // Polls every 5 seconds until the entry is gone, either from the handler at end of
                // stream or from the cancel path above. The entry's removal marks when stdout
                // collection is finished.
                while (true)
                {
                    lock (outputIndexer)
                    {
                        if (!outputIndexer.ContainsKey(process))
                            break;
                    }

                    Thread.Sleep(5000);
                }

                lock (errorResults)
                {
                    // stderr text is appended after stdout, so a caller looking for "error:" sees
                    // it after any trimmed leading whitespace when stdout was empty.
                    sortingResults.Append(errorResults.ToString());
                }

                // Returns null only for a cancelled run that produced no text. A normal exit with
                // no output returns an empty string.
                if (ok == true && sortingResults.Length == 0)
                    sortingResults = null;

                return sortingResults == null ? null : sortingResults.ToString();
            }
            catch (ArgumentNullException e)
            {
                // Every catch removes the entry so that neither the shared map nor a later run
                // keeps the dead process, then rethrows the message as an ADBException.
                lock (outputIndexer)
                {
                    outputIndexer.Remove(process);
                }
                throw new ADBException(e.Message);
            }
            catch (ObjectDisposedException e)
            {
                lock (outputIndexer)
                {
                    outputIndexer.Remove(process);
                }
                throw new ADBException(e.Message);
            }
            catch (InvalidOperationException e)
            {
                lock (outputIndexer)
                {
                    outputIndexer.Remove(process);
                }
                throw new ADBException(e.Message);
            }
            catch (Win32Exception e)
            {
                lock (outputIndexer)
                {
                    outputIndexer.Remove(process);
                }
                throw new ADBException(e.Message);
            }
            catch (OutOfMemoryException e)
            {
                lock (outputIndexer)
                {
                    outputIndexer.Remove(process);
                }
                throw new ADBException(e.Message);
            }
            catch (IOException e)
            {
                lock (outputIndexer)
                {
                    outputIndexer.Remove(process);
                }
                throw new ADBException(e.Message);
            }
        }

        /// <summary>
        /// Opens the process with limited query rights, asks for its image path with flag 0 (Win32
        /// path format), and always closes the handle. It returns null when the process cannot be
        /// opened or the query fails.
        /// </summary>
        private static string GetExecutablePathAboveVista(int dwProcessId)
        {
            //QueryFullProcessImageName:
            //OpenProcess
            //QueryFullProcessImageName
            //CloseHandle
            StringBuilder buff = new StringBuilder(2048);
            IntPtr handle = OpenProcess(0x1000/*PROCESS_QUERY_LIMITED_INFORMATION*/, false, dwProcessId);
            if (handle != IntPtr.Zero)
            {
                try
                {
                    // The buffer capacity of 2048 is passed as the available size.
                    int length = buff.Capacity;
                    if (QueryFullProcessImageName(handle, 0, buff, out length))
                    {
                        return buff.ToString();
                    }
                }
                finally
                {
                    ADBUtils.CloseHandle(handle);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false as soon as a running process has the given PID and true when none does.
        /// The wait loop above depends on this sense of the result.
        /// </summary>
        private static bool ProcessExisted(int processId)
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.Id == processId)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the serials of entries in the "device" state, an empty array when there are
        /// none, or null for null input.
        /// </summary>
        public static string[] ParseDevicesFromOutput(String sOutput)
        {
            Trace.TraceInformation("Output from the usb device: {0}", sOutput == null ? "null" : sOutput);
            if(sOutput == null)
                return null;

            List<String> listResults = new List<String>();

            // String formats :
            //    List of devices attached.
            //    024d095ce1320e2b  device usb:336592896X
            //    023e0ee81068ae06  device usb:336592896X

            // For acquire a code clarity, we do not use Regex class ...
            String[] tokens = sOutput.Split(CRLF, StringSplitOptions.RemoveEmptyEntries);

            if(tokens == null)
                return listResults.ToArray();
            
            // Starts at 1 to skip the "List of devices attached" header line.
            for (int i = 1; i < tokens.Length; ++i)
            {
                String line = tokens [i];
                // Fields are tab-separated. A line with no tab gives one token that serves as both
                // first and last.
                String[] kv = line.Trim().Split (tab_sep);

                // Exclude blank line
                String serial = kv.First ();
                String value = kv.Last ();
                // Only the exact state "device" is accepted: "024d095ce1320e2b\tdevice" adds the
                // serial, while an "offline" or "unauthorized" line is dropped.
                if (!String.IsNullOrEmpty (serial) && "device".Equals (value))
                    listResults.Add (serial);
            }

            return listResults.ToArray();
        }

        /// <summary>
        /// Returns null when both lookups fail. Exceptions from MainModule other than
        /// Win32Exception propagate to the caller.
        /// </summary>
        public static String GetProcessImagePath (Process currentProcess)
        {
            String process_Path = null;
            try
            {
                //@ref http://social.msdn.microsoft.com/forums/en-US/netfxcompact/thread/57ea27a2-db24-4c82-a262-097a2771d51b
                process_Path = currentProcess.MainModule.FileName;
            }
            catch (Win32Exception)
            {
                // The fallback is tried only on Windows major version 6 and later, where
                // QueryFullProcessImageName exists; older systems get null.
                Trace.TraceInformation("Checking the OS version: {0}", Environment.OSVersion.Version.Major);

                //@ref http://msdn.microsoft.com/en-us/library/ms683217(VS.85).aspx
                // Win32Exception: The process is a 64 bit process and the module cannot
                //           be accessed from a 32 bit process.  Please use 64 bit managed code when 
                //        dealing with processes that have modules that can only be accessed via a 64 bit process.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    //@ref http://msdn.microsoft.com/en-us/library/ms684919(VS.85).aspx
                    // Vista support QueryFullProcessImageName API.
                    Trace.TraceInformation("check the path by calling QueryFullProcessImageName");

                    try
                    {
                        // Failures in the native fallback are logged and leave the result null.
                        process_Path = GetExecutablePathAboveVista(currentProcess.Id);
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError (e.Message);
                    }
                }
            }

            return process_Path;
        }

        /// <summary>
        /// Returns the local port bound to the device port, or -1 when the range 9343–9843 has no
        /// free port. On success, forwardedPorts maps the key to that port.
        /// </summary>
        public static int ForwardingPort(Dictionary<string, int> forwardedPorts, string appPath, string specialArg,
            string protocol, string serialNum, int remotePort)
        {
            // Key format "serial:remotePort", e.g. "024d095ce1320e2b:8080". KillAllForwardings
            // splits it at the last colon.
            string key = String.Format ("{0}:{1}", serialNum, remotePort);
            int localPort = -1;
            // A port already recorded for this key is tried first, so repeated calls reuse the
            // same local port.
            if(!forwardedPorts.TryGetValue(key, out localPort))
            {
                /* we will find free port */
                localPort = ADBUtils.AllocateFreeport(ADBUtils.MIN_FORWARDLOCALPORT, ADBUtils.MAX_FORWARDLOCALPORT);
            }

            while(localPort != -1)
            {
                // With protocol "tcp", localPort 9343 and remotePort 8080, this gives "-s
                // 024d095ce1320e2b forward tcp:9343 tcp:8080".
                String forwardArguments = String.Format("-s {0} forward {1}:{2} {1}:{3}", serialNum,
                    protocol, localPort, remotePort);
                // Extra global options go before -s, e.g. a server port selector passed by the
                // caller.
                if (specialArg != null)
                    forwardArguments = specialArg + " " + forwardArguments;

                String result = null;
                try
                {
                    result = ADBUtils.GetOutputStreamFromADBTool(appPath, forwardArguments);
                }
                catch(ADBException e)
                {
                    throw new ADBException(e.Message);
                }

                /*
                 * Most probably, this happens if a previous port forwarding was already established for the on-device service.
                 * No problem, the (previous) forwarding should be working fine in this case.
                 * The forward command returned because a forwarding from a (now) different port on the host to the on-device service already exists.
                 * Drop it from the collection and retry with a newly allocated port.
                 */
                if (result != null && result.TrimStart().StartsWith("error:"))
                {
                    // Only output starting with "error:" counts as failure. A null result, as when
                    // the tool path is missing, takes the success branch.
                    Trace.TraceWarning("forward tcp failed, adb {0} => retry", forwardArguments);
                    forwardedPorts.Remove(key);
                    // Picks a new port and tries again. The loop ends on success or when
                    // AllocateFreeport returns -1.
                    localPort = AllocateFreeport(ADBUtils.MIN_FORWARDLOCALPORT, ADBUtils.MAX_FORWARDLOCALPORT);
                }
                else
                {
                    Trace.TraceInformation("Allocated the local forwarding port {0} for {1}", localPort, key);
                    // Removes first because Add throws on an existing key.
                    forwardedPorts.Remove(key);
                    forwardedPorts.Add(key, localPort);
                    break;
                }
            }

            return localPort;
        }

        /// <summary>
        /// Send a kill forwarding request to ADB server
        /// </summary>
        /// <param name="iServerPort">ADB server listening port</param>
        /// <param name="serialNum">serial number of the device </param>
        /// <param name="localPort">local port used in forwarding request</param>
        /// <param name="remotePort">remote port user in forwarding request</param>
        private static void KillForwarding(int iServerPort, string serialNum, int localPort, int remotePort)
        {
            // Follows the ADB host protocol: a request routed to one device by serial, asking the
            // server to drop the forward tcp:local to tcp:remote.
            string cmd = String.Format("host-serial:{0}:killforward:tcp:{1};tcp:{2}", serialNum, localPort, remotePort);
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            byte[] cmdBytes = asciiEncoding.GetBytes(cmd);

            // Character count equals byte count here because the text is ASCII.
            int len = cmd.Length;
            // The length is sent as 4 lowercase hex digits. "{0,4:x}" pads with spaces, so 45
            // becomes "  2d" and then "002d" after the replace. For example,
            // "host-serial:ABC:killforward:tcp:9343;tcp:8080" has length 45.
            string stemp = String.Format("{0,4:x}", len);
            stemp = stemp.Replace(' ', '0');
            asciiEncoding = new ASCIIEncoding();
            byte[] command = asciiEncoding.GetBytes(stemp);

            try
            {

                // Connects to the server on this machine; iServerPort must be its listening port.
                TcpClient client = new TcpClient("localhost", iServerPort);
                NetworkStream nwStream = client.GetStream();
                nwStream.Write(command, 0, 4);
                nwStream.Write(cmdBytes, 0, len);

                byte[] bytesToRead = new byte[256];
                // Reads at most 256 bytes once and logs them. Zero bytes means the server closed
                // without replying.
                int bytesRead = nwStream.Read(bytesToRead, 0, bytesToRead.Length);
                if (bytesRead > 0)
                {
                    asciiEncoding = new ASCIIEncoding();
                    String respond = asciiEncoding.GetString(bytesToRead, 0, bytesRead);
                    Trace.TraceInformation(respond);
                }
                else
                {
                    Trace.TraceWarning("Failed to issue the killforward command to {0} for {1}:{2}", iServerPort, localPort, remotePort);
                }
                nwStream.Close();
                client.Close();
            }
            catch(ArgumentNullException e)
            {
                Trace.TraceError(e.Message);
            }
            catch(SocketException e)
            {
                Trace.TraceError(e.Message);
            }
        }

        /// <summary>
        /// Returns the last port in [minPort, maxPort] in table order, or -1. With ports 5037, 9033
        /// and 9034 and a range of 9033–9333, the result is 9034.
        /// </summary>
        public static int GetListeningPort(int pid, int minPort, int maxPort)
        {
            int[] ports = GetTcpListeningPorts(pid);
            // In the nominal case, the server listens to a line of consecutive ports starting 5037, and larger.
            // Ports greater and smaller than this line are clearly to exclude. (notably 4800)
            if(ports == null || ports.Length == 0)
                return -1;

            int port = -1;
            // Later matches overwrite earlier ones, so the highest sorted match wins.
            foreach(int listen_port in ports)
            {
                if (listen_port >= minPort && listen_port <= maxPort)
                    port = listen_port;
            }
            return port;
        }

        /// <summary>
        /// Remove the forword tcp connection, which created by DcFileClient.
        /// </summary>
        public static void KillAllForwardings(Dictionary<string, int> forwardedPorts, int iPort)
        {
            // Sends one killforward per entry over iPort and leaves the dictionary itself
            // unchanged.
            foreach (KeyValuePair<string, int> forwardPorts in forwardedPorts)
            {
                int localPort = forwardPorts.Value;
                int remotePort = -1;
                // Splitting at the last colon lets the serial contain colons: "host:5555:8080"
                // gives serial "host:5555" and remote port 8080.
                int index = forwardPorts.Key.LastIndexOf(':');
                // Keys with no colon, a trailing colon, or a non-numeric port end up with
                // remotePort -1 and are skipped below.
                if((index >= 0) && (index < forwardPorts.Key.Length - 1))
                {
                    try
                    {
                        if(!Int32.TryParse(forwardPorts.Key.Substring(index + 1), out remotePort))
                            remotePort = -1;
                    }
                    catch (ArgumentException)
                    {
                        remotePort = -1;
                    }
                }
                if(remotePort < 0)
                {
                    Trace.TraceWarning("wrong key in ForwaredPorts: {0} => ignore", forwardPorts.Key);
                    continue;
                }
                string serialNum = forwardPorts.Key.Substring(0, index);
                KillForwarding(iPort, serialNum,  localPort, remotePort);
            }
        }
    }
}
