/*
 * Runs an Android Debug Bridge backend and hands out devices and port forwardings through it.
 * Start or SetADBPath call StartImpl, which uses CheckADBPath to pick the backend: a running adb
 * executable, the user's path, an adb.exe beside this assembly, or else a bundled helper server
 * reached through AdbProxy. mAdbPath and mAdbProxy record which backend is active, and mState
 * records whether startup succeeded. ForwardPort and GetADBDevices send work to the active backend
 * and call StartImpl again when it fails. All public methods lock mMutex, and the protected
 * helpers expect the caller to hold that lock already.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Reflection;

namespace DesktopClientLib.ADB
{
    /// <summary>
    /// The wrapper of the Android Debug Bridge
    /// </summary>
    public class ADBTool
    {
        #region Fields

        private const String ADB_ARGUMENT_FORWARD = "forward";
        private const String ADB_ARGUMENT_VERSION = "version";
        /// <summary>
        /// Passed to the adb executable by CheckADBPath and SetADBPath when a backend is started or
        /// replaced.
        /// </summary>
        private const String ADB_ARGUMENT_STARTSERVER = "start-server";
        private const String ADB_ARGUMENT_KILLSERVER = "kill-server";
        /// <summary>
        /// File name looked for in the directory of the executing assembly when the user gave no
        /// path.
        /// </summary>
        private const String ADB_STANDARD_PATH = "adb.exe";
        /// <summary>
        /// Argument whose output GetADBDevices hands to ADBUtils.ParseDevicesFromOutput.
        /// </summary>
        private const String ADB_ARGUMENT_DEVICES = "devices";
        private static char[] DEVICE_SEPARATOR = { '\t' };

        /// <summary>
        /// Helper executable, looked for in the same assembly directory, and used only when no adb
        /// executable can be found.
        /// </summary>
        private const String NAS_STANDARD_PATH = "Ellemex.AndroidServer.exe";

        /// <summary>
        /// Path of the adb executable acting as backend; null while the helper or nothing is in
        /// use. SetADBPath, ForwardPort and GetADBDevices test it before mAdbProxy.
        /// </summary>
        private String mAdbPath;

        private enum State { Running, Stopped }

        /// <summary>
        /// The port last given to StartImpl, or the one the proxy reported back; Start returns it
        /// and the restarts in SetADBPath and GetADBDevices reuse it.
        /// </summary>
        int mAdbServerPort;

        /// <summary>
        /// Non-null when CheckADBPath chose the helper server; it is set to null whenever an adb
        /// executable takes over.
        /// </summary>
        private AdbProxy mAdbProxy;

        /// <summary>
        /// User-chosen adb path; null means choose automatically. CheckADBPath reads it on every
        /// StartImpl.
        /// </summary>
        private String mUserSpecificADBPath;
        /// <summary>
        /// Forwardings made through adb; ADBUtils.ForwardingPort receives this map, and Stop passes
        /// it to KillAllForwardings and then clears it.
        /// </summary>
        private Dictionary<String, int> mForwardedPorts = new Dictionary<string, int>();
        #endregion



        #region Constructor and Destructor
        /// <summary>
        /// Does no work; nothing starts until Start, and ForwardPort returns -1 before that.
        /// </summary>
        public ADBTool()
        {
        }

        #endregion

        private int[] M_SUPPORTED_MIN_ADB_VERSION = new int[] { 1, 0, 25 };

        /// <summary>
        /// Monitor lock; it is reentrant, so ForwardPort and GetADBDevices can call StartImpl while
        /// holding it.
        /// </summary>
        private object mMutex = new object();
        /// <summary>
        /// Starts as Stopped; only StartImpl sets Running and only Stop sets Stopped.
        /// </summary>
        private State mState = State.Stopped;
        #region methods
        /// <summary>
        /// Switches to another adb executable, or back to automatic choice when given null or
        /// blank, and restarts on the port last used. Returns false only when a non-blank path
        /// names no existing file, and then changes nothing.
        /// </summary>
        public bool SetADBPath(String absoluteADBPath)
        {
            Trace.TraceInformation("Set the adb path: {0}", absoluteADBPath == null ? "<null>" : absoluteADBPath);

            // Blank is treated like null, which means choose automatically.
            if (absoluteADBPath != null && absoluteADBPath.Trim().Length == 0)
            {
                absoluteADBPath = null;
            }

            lock (mMutex)
            {
                if (absoluteADBPath != null && !File.Exists(absoluteADBPath))
                {
                    Trace.TraceError("the specified path {0} does not exist => it fails to change the adb", absoluteADBPath == null ? "null" : absoluteADBPath);
                    return false;
                }

                mUserSpecificADBPath = absoluteADBPath;

                // The same path as the running adb causes no restart. This comparison is
                // case-sensitive, while CheckADBPath compares paths ignoring case.
                if (mAdbPath != null)
                {
                    if (absoluteADBPath != null && mAdbPath.Equals(absoluteADBPath))
                    {
                        Trace.TraceInformation("no change of the adb => ignore the SetADBPath {0}", absoluteADBPath);
                        return true;
                    }

                    Trace.TraceInformation("Trying to kill the current adb.exe ({0}) .....", mAdbPath);
                    // kill-server runs with the old executable and is waited for, so the old
                    // server is gone before StartImpl picks a new one.
                    var killProcess = ADBUtils.CreateProcess(mAdbPath, ADB_ARGUMENT_KILLSERVER, false, false);
                    killProcess.Start();
                    killProcess.WaitForExit();
                    killProcess.Close();
                    mAdbPath = null;
                }
                else if (mAdbProxy != null)
                {
                    Trace.TraceInformation("Stopping Ellemex.AndroidServer.exe ...");
                    mAdbProxy.Stop();
                    mAdbProxy = null;
                }
                else
                {
                    Trace.TraceWarning("Neither Ellemex.AndroidServer.exe nor adb.exe is running .....");
                }

                // This runs whatever mState is, so a stopped tool can become Running here.
                StartImpl(mAdbServerPort);
            }

            return true;
        }

        /// <summary>
        /// Chooses the server to use. A running adb that listens on a port is adopted. Otherwise
        /// the user path or a bundled adb.exe is started. Failing both, the bundled
        /// Ellemex.AndroidServer.exe is used through AdbProxy. Afterwards a non-null mAdbPath means
        /// adb; otherwise mAdbProxy, which stays null if the helper is missing.
        /// </summary>
        protected void CheckADBPath(String adbPathWithFileName)
        {
            String pathFromFileSystem = null;

            if (String.IsNullOrEmpty(adbPathWithFileName))
            {
                // CodeBase is a URI; going through Uri.LocalPath gives a file path whose directory
                // is searched.
                String assemblyPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                pathFromFileSystem = Path.GetDirectoryName(assemblyPath) + "\\" + ADB_STANDARD_PATH;
                if (!File.Exists(pathFromFileSystem))
                {
                    pathFromFileSystem = null;
                }
            }
            else
            {
                pathFromFileSystem = adbPathWithFileName;
            }

            // A user path that does not exist is dropped here and does not fall back to the
            // bundled adb.exe. Only a running adb or the helper is left.
            if (pathFromFileSystem != null && !File.Exists(pathFromFileSystem))
            {
                pathFromFileSystem = null;
            }

            Trace.TraceInformation("Get the path of adb.exe: {0}", pathFromFileSystem);


            Process ps = null;

            try
            {
                // Throws when no adb process exists at all. Returns null when some exist but none
                // listens, and then mAdbPath keeps its earlier value.
                ps = GetStartedADBProcess();
                if (ps != null)
                {
                    mAdbPath = ADBUtils.GetProcessImagePath(ps);
                }
                if (!String.IsNullOrEmpty(mAdbPath))
                {
                    Trace.TraceInformation("the running process is detected: {0}", mAdbPath);
                }
            }
            catch (ADBException)
            {
                Trace.TraceInformation("no running adb process ...");
                mAdbPath = null;
            }

            // Replace the backend when no adb was detected, or when a file-system path is known
            // and differs, ignoring case, from the running one. Example: C:\sdk\adb.exe is running
            // and the user chose D:\tools\adb.exe, so the running one is killed and the D: one is
            // started.
            if (mAdbPath == null || (pathFromFileSystem != null && !String.Equals(pathFromFileSystem, mAdbPath, StringComparison.CurrentCultureIgnoreCase)))
            {
                if (ps != null)
                {
                    ps.Kill();
                }

                mAdbPath = pathFromFileSystem;
                if (mAdbPath != null)
                {
                    Trace.TraceInformation("Staring the adb.exe with the path: " + mAdbPath);
                    // The helper is stopped first so that only one backend is active.
                    if (mAdbProxy != null)
                    {
                        Trace.TraceInformation("Our own Ellemex.AndroidServer.exe is running => terminate it");
                        mAdbProxy.Stop();
                        mAdbProxy = null;
                    }
                    // start-server is waited for, so the server has been launched before StartImpl
                    // records the port.
                    var startProcess = ADBUtils.CreateProcess(mAdbPath, ADB_ARGUMENT_STARTSERVER, false, false);
                    startProcess.Start();
                    startProcess.WaitForExit();
                    startProcess.Close();
                }
                else
                {
                    Trace.TraceInformation("Using our Ellemex.AndroidServer.exe");
                    String assemblyPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                    var ellemexAndroidServerPath = Path.GetDirectoryName(assemblyPath) + "\\" + NAS_STANDARD_PATH;
                    if (File.Exists(ellemexAndroidServerPath))
                    {
                        // Only constructed here; StartImpl starts it and takes the port it
                        // returns.
                        mAdbProxy = new AdbProxy(ellemexAndroidServerPath, 9033, 9333);
                    }
                    else
                    {
                        Trace.TraceError("{0} is not found, Installation error?!", ellemexAndroidServerPath);
                        ellemexAndroidServerPath = null;
                    }
                }
            }

            // Releases the Process object's resources, also after Kill.
            if (ps != null)
            {
                ps.Close();
            }
        }

        /// <summary>
        /// Start the ADBTool
        /// </summary>
        /// <param name="adbPathWithFileName">the pathWithFileName of the adb.exe binary specified by the user. When it is null or empty, the internal binary will be executd</param>
        /// <param name="portForAdbServer">The port for the adb server</param>
        public int Start(String adbPathWithFileName, int portForAdbServer)
        {
            Trace.TraceInformation("starting adb server on " + portForAdbServer);
            lock (mMutex)
            {
                // A second Start returns the stored port and ignores the new path and port;
                // SetADBPath is the way to change the path.
                if (mState != State.Stopped)
                {
                    Trace.TraceInformation("State ({0}) is not initial => return {1}", mState, mAdbServerPort);
                    return mAdbServerPort;
                }

                // Stored before StartImpl because CheckADBPath reads the field, not the argument.
                mUserSpecificADBPath = adbPathWithFileName;
                return StartImpl(portForAdbServer);
            }
        }

        protected int StartImpl(int portForAdbServer)
        {
            CheckADBPath(mUserSpecificADBPath);

            // With adb the port is only recorded; the start-server call does not receive it.
            mAdbServerPort = portForAdbServer;

            if (mAdbProxy != null)
            {
                Trace.TraceInformation("starting Ellemex.AndroidServer.exe");
                mAdbServerPort = mAdbProxy.Start(portForAdbServer);
                Trace.TraceInformation("proxy server started on {0}", mAdbServerPort);
            }

            // Running needs a positive port and a backend. Example: Start(path, 0) with an adb
            // backend leaves the state Stopped because the port is 0.
            if (mAdbServerPort > 0 && (mAdbPath != null || mAdbProxy != null))
            {
                mState = State.Running;
            }

            // The port is returned even when the state did not change, so a positive value alone
            // does not show that the tool is Running.
            return mAdbServerPort;
        }


        public void Stop()
        {
            Trace.TraceInformation("stopping adb proxy server");
            AdbProxy adbProxy = null;

            lock (mMutex)
            {
                // A second Stop returns at once.
                if (mState != State.Running)
                {
                    return;
                }
                mState = State.Stopped;

                // The proxy is copied so that it can be stopped after the lock is released;
                // mAdbProxy keeps its reference.
                adbProxy = mAdbProxy;

                if (mForwardedPorts != null && mForwardedPorts.Count > 0)
                {
                    ADBUtils.KillAllForwardings(mForwardedPorts, 5037);
                    mForwardedPorts.Clear();
                }
            }

            if (adbProxy != null)
            {
                adbProxy.Stop();
            }
        }

        private static Process GetStartedADBProcess()
        {
            Trace.TraceInformation("Checking the running adb.exe process ...");
            Process[] processes = null;
            try
            {
                // Process names carry no ".exe", so "adb" matches adb.exe.
                processes = Process.GetProcessesByName("adb");
            }
            catch (InvalidOperationException e)
            {
                throw new ADBException(e.Message);
            }

            Process adbP = null;
            // The first process for which ADBUtils.GetListeningPort gives a positive value is
            // kept; every other one is closed.
            if (processes.Count() > 0)
            {
                foreach (var p in processes)
                {
                    try
                    {
                        if (adbP == null && ADBUtils.GetListeningPort(p.Id, 0, 100000) > 0)
                        {
                            adbP = p;
                        }
                        else
                        {
                            p.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        // A process that throws while being checked is closed and skipped, and the
                        // others are still checked.
                        Trace.TraceWarning("Exception when checking the adb.exe process: {0}", e.Message);
                        p.Close();
                        continue;
                    }
                }
            }
            else
            {
                Trace.TraceWarning("No adb Process was found.");
                // CheckADBPath catches this and treats it as no running adb.
                throw new ADBException("No adb Process was found.");
            }

            // The caller owns the returned Process and must close it.
            return adbP;
        }

        public int ForwardPort(String serialNumber, int remotePort, String protocol)
        {
            Trace.TraceInformation("forwarding tcp port {0} to {1}", serialNumber, remotePort);
            lock (mMutex)
            {
                // -1 before Start succeeds or after Stop.
                if (mState != State.Running)
                {
                    return -1;
                }

                if (mAdbPath != null)
                {
                    // Protocol is checked only for adb; the proxy branch always forwards TCP and
                    // ignores it.
                    if (protocol == null || protocol.Equals(""))
                    {
                        throw new CannotBindSocket("Cannot bind socket empty protocol");
                    }

                    int forwardedPort = ADBUtils.ForwardingPort(mForwardedPorts, mAdbPath, null, protocol, serialNumber, remotePort);
                    return forwardedPort;
                }
                else
                {
                    try
                    {
                        int forwardedPort = mAdbProxy.ForwardTCP(serialNumber, remotePort);
                        return forwardedPort;
                    }
                    catch (ADBException)
                    {
                        // After a proxy failure the backend is restarted on the port
                        // ADBUtils.AllocateFreeport gives, and -1 is returned without a retry, so
                        // the caller must call again.
                        StartImpl(ADBUtils.AllocateFreeport(9033, 9333));
                    }
                }
                Trace.TraceInformation("forward finished");
            }
            return -1;
        }

        /// <summary>
        /// Get the ADB Device with the specified serial number
        /// </summary>
        /// <param name="adbDeviceSerialNumber"></param>
        /// <returns></returns>
        /// <exception cref="ADBException">InvalidSerialNumber</exception>
        public ADBDevice GetDevice(String adbDeviceSerialNumber)
        {
            lock (mMutex)
            {
                try
                {
                    // Only checks the serial number; it does not check the state or ask adb
                    // whether the device exists.
                    return new ADBDevice(adbDeviceSerialNumber, this);
                }
                catch (InvalidSerialNumber e)
                {
                    // The subtype is turned into a plain ADBException, so a catch for
                    // InvalidSerialNumber around GetDevice never runs.
                    throw new ADBException(e.Message);
                }
                catch (ADBException e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Get a list of all connected Android Device that you can control.
        /// </summary>
        /// <returns>an array of ADB Devices.</returns>
        public IEnumerable<ADBDevice> GetADBDevices(bool bTipIsDeviceAdded)
        {
            Trace.TraceInformation("ADBTool.GetADBDevcies");
            lock (mMutex)
            {
                var devices = new List<ADBDevice>();
                // Up to three passes, stopping early once the result is usable.
                for (int k = 0; k < 3; k++)
                {
                    if (k > 0)
                    {
                        Trace.TraceWarning("Something goes wrong when detecting the devices via USB, repeat the process in 2 seconds");
                    }

                    String[] deviceSNs = null;


                    // Sleeps before every pass, including the first, while holding the lock: three
                    // passes block other callers for at least 6 s.
                    Thread.Sleep(2000);


                    if (mAdbPath != null)
                    {
                        Trace.TraceInformation("Looking for the usb-devices via {0}", mAdbPath);
                        try
                        {
                            // A failed query leaves null, which is kept apart from an empty list
                            // of devices.
                            deviceSNs = ADBUtils.ParseDevicesFromOutput(ADBUtils.GetOutputStreamFromADBTool(mAdbPath, ADB_ARGUMENT_DEVICES));
                        }
                        catch (ADBException e)
                        {
                            Trace.TraceError(e.Message);
                            deviceSNs = null;
                        }
                    }
                    else if (mAdbProxy != null)
                    {
                        Trace.TraceInformation("Looking for the usb-devices via the internal tool");
                        try
                        {
                            deviceSNs = mAdbProxy.ListDevices();
                        }
                        catch (ADBException e)
                        {
                            Trace.TraceError(e.Message);
                            deviceSNs = null;
                        }
                    }

                    Trace.TraceInformation("Found Devices: {0}", deviceSNs == null ? "null" : deviceSNs.Length.ToString());
                    if (deviceSNs != null)
                    {
                        for (int i = 0; i < deviceSNs.Length; i++)
                        {
                            try
                            {
                                Trace.TraceInformation("Found Device: " + deviceSNs[i]);

                                // Serials that the constructor rejects are skipped.
                                devices.Add(new ADBDevice(deviceSNs[i], this));
                            }
                            catch (InvalidSerialNumber)
                            {
                            }
                            catch (ADBException)
                            {
                            }
                        }
                    }

                    // Stop when devices were found, or when the caller is not waiting for a new
                    // device and the query worked. Example: bTipIsDeviceAdded false with an empty
                    // list stops after one pass; true with an empty list runs all three passes.
                    if (devices.Count() > 0 || (false == bTipIsDeviceAdded && null != deviceSNs))
                    {
                        break;
                    }

                    // Restart only when the query failed; an empty but valid list just waits for
                    // the next pass.
                    if (deviceSNs == null)
                    {
                        Trace.TraceWarning("Checking the adb.exe/ellemex.androidserver.exe again ....");
                        StartImpl(mAdbServerPort);
                    }
                }
                // Can be empty after all passes.
                return devices;
            }
        }
        #endregion
    }
}
