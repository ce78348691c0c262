using System;

namespace DesktopClientLib.ADB
{
	using Trace = System.Diagnostics.Trace;
	using PROCESS = System.Diagnostics.Process;
	using List = System.Collections.Generic.List<System.Diagnostics.Process>;
	using Dictionary = System.Collections.Generic.Dictionary<string, int>;
	using Mutex = System.Threading.Mutex;

	/// <summary>
	/// The Nbid proxy class
	/// The Nbid proxy is to make it unique to be running in this machine
	/// </summary>
	class AdbProxy
	{
	    /// <summary>
	    /// Throws ArgumentException when min is not below max. Equal bounds are rejected as well.
	    /// </summary>
	    public AdbProxy(String sNASPath, int iMinServerPort, int iMaxServerPort)
	    {
	        if (iMinServerPort >= iMaxServerPort)
	        {
	            throw new ArgumentException("min server port must be smaller than max server port");
	        }
	        else
	        {
	            msMyNASPath = sNASPath;
	            miMinAdbServerPort = iMinServerPort;
	            miMaxAdbServerPort = iMaxServerPort;

	            System.AppDomain app = System.AppDomain.CurrentDomain;
	            app.ProcessExit += new EventHandler(callingProcess_Exited);
	        }
	    }

	    private void callingProcess_Exited(object sender, EventArgs e)
	    {
	    }

	    // Expose a mutex named "nas_06F56E8A-B9BC-48C5-863C-38EB834897E2"
	    // to protect the same NAS process
	    static Mutex sGlobalNasMutex =
	        new Mutex(false, "nas_06F56E8A-B9BC-48C5-863C-38EB834897E2");

	    /// <summary>
	    /// Waits for the named mutex; an abandoned mutex is still owned on return.
	    /// </summary>
	    private static void AcquireNasMutex()
	    {
	        try
	        {
	            sGlobalNasMutex.WaitOne();
	        }
	        catch (System.Threading.AbandonedMutexException)
	        {
	        }
	    }

	    /// <summary>
	    /// The image name of Nas process
	    /// </summary>
	    const String NAS_STANDARD_PATH = "Ellemex.AndroidServer.exe";
	    const string NAS_ARGUMENT_ADDREF = "start";
	    const string NAS_ARGUMENT_RELREF = "kill-server";

	    /// <summary>
		/// The min port for Nas process
		/// </summary>
	    int miMinAdbServerPort;
		/// <summary>
		/// The max port for Nas process
		/// </summary>
	    int miMaxAdbServerPort;
		/// <summary>
		/// The path of NAS process
		/// </summary>
	    String msMyNASPath;
	    
        /// <summary>
        /// Identifies the server process this instance started or adopted. Path, PID and start
        /// ticks must all match, which keeps a reused PID from being taken for it.
        /// </summary>
        String mCurrentNASPath;
	    int mCurrentNASPID;
	    int miCurrentServerPort;
	    long mCurrentNASStartTime;

        /// <summary>
        /// Forwarded ports known for the current server. Cleared whenever the server changes or
        /// cannot be found, because its forwardings are gone.
        /// </summary>
        Dictionary mForwardedPorts = new Dictionary();

	    /// <summary>
	    /// Try to run the nas process
	    /// </summary>
        /// <param name="path">the nas process path</param>
        /// <param name="argument">The argument</param>
		static void RunProcess (String path, String argument)
		{
			Trace.TraceInformation ("Run process {0} {1}", path, argument);
			
			PROCESS process = ADBUtils.CreateProcess (path, argument, true, false);
			process.Start ();
			
			// Waits up to 30 seconds for the command to exit. On timeout the process is killed and
			// ADBException is thrown.
			if (!process.WaitForExit (30000))
			{
				String error = string.Format ("{0} {1} does not exist!", path, argument);
				Trace.TraceError (error);

				process.Kill ();
				process.Close ();
				
				throw new ADBException (error);
			}
			
			process.Close ();
	    }

        /// <summary>
        /// Check the nas process and start a new one if it is required
        /// </summary>
        /// <param name="iServerPort">iServerPort configure this nas server to listen on this port</param>
        /// <param name="bUsingTheNewProcess">prefer to use the new running process and kill the old running process
        ///                                   or not</param>
        private int CheckNASProcess(int iServerPort, bool bUsingTheNewProcess)
		{
			int listeningPort = -1;
			bool bStartProcess = iServerPort > 0;

            // Sometimes PROCESS.GetProcessesByName will report invalid operation exception
            // we try to capture the exceptions and list the processes in a more safety way
            PROCESS[] processes = null;
            try
            {
                processes = PROCESS.GetProcessesByName ("Ellemex.AndroidServer");
                if (processes != null)
                {
                    // keep only the processes which listen on a port in our range
                    List listening = new List();
                    foreach (PROCESS p in processes)
                    {
                        try
                        {
                            if (ADBUtils.GetListeningPort(p.Id, miMinAdbServerPort, miMaxAdbServerPort) > 0)
                                listening.Add(p);
                            else
                                p.Close();
                        }
                        catch (Exception)
                        {
                            try
                            {
                                p.Close();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    processes = listening.ToArray();
                }
            }
            catch (InvalidOperationException e)
            {
                Trace.TraceError(e.ToString());
                processes = null;
            }

		    if (processes == null || processes.Length == 0)
		    {
		        mForwardedPorts.Clear ();
				// no any nas process is running
				// prepare to start a new one

                if (!bStartProcess)
                {
                    Trace.TraceError("Ellemex.AndroidServer is unavailable => re-check the process again");

					throw new ADBException ("Ellemex.AndroidServer is unavailable");
                }
                
                // Nothing of ours is running, so a free port in range is picked. start-server runs
                // first and then the reference-increment command, both on that port.
                int enumerated_port = ADBUtils.AllocateFreeport(miMinAdbServerPort, miMaxAdbServerPort);
				String startServerArgument = String.Format("-sp {0} start-server", enumerated_port);

				// Always start server to prevent external adb process from killing our adb
				mCurrentNASPath = null;
				RunProcess(msMyNASPath, startServerArgument);
				
                // start the new process and add device reference count by 1
                String argument = String.Format("-sp {0} {1}", enumerated_port, NAS_ARGUMENT_ADDREF);
                RunProcess(msMyNASPath, argument);

				// Finds which process actually came up by asking for its listening port. The first
				// live one in range is adopted.
				processes = PROCESS.GetProcessesByName("Ellemex.AndroidServer");
				if (processes != null)
				{
					foreach (PROCESS p in processes)
					{
						try
						{
							if (p.HasExited)
								continue;
							listeningPort = ADBUtils.GetListeningPort(p.Id, miMinAdbServerPort, miMaxAdbServerPort);
                            if (listeningPort < 0)
                                continue;
                                
                            // success => update mCurrentNASPath
                            mCurrentNASStartTime = p.StartTime.Ticks;
							mCurrentNASPath = msMyNASPath;
							mCurrentNASPID = p.Id;
							miCurrentServerPort = listeningPort;
                            break;
						}
						catch (Exception)
						{
						}
					}

					foreach (PROCESS p in processes)
						p.Close ();
                }
			}
			else
			{
				// NAS process has already existed
				// check whether our default NAS process is existed
				PROCESS pThis = null;
				
				try
				{
					PROCESS pReturn = null;

                    foreach (PROCESS p in processes)
					{
					    // Matches on image path first. A same-path process with a different PID or
					    // start time is remembered as the restarted server.
					    if (mCurrentNASPath != null && mCurrentNASPath.Equals(ADBUtils.GetProcessImagePath(p)))
						{
							if (p.Id == mCurrentNASPID)
							{
								if (p.StartTime.Ticks == mCurrentNASStartTime)
								{
									pThis = p;
									break;
								}
							}
							pReturn = p;	
						}
					}

					if (pThis == null)
					{
					    mForwardedPorts.Clear ();

					    // A restarted same-path process is preferred, otherwise the first server
					    // in range is adopted. Its reference count is then incremented so that a
					    // later Stop stays balanced.
					    if (bUsingTheNewProcess)
						{
							if (pReturn != null)
							{
								Trace.TraceInformation("The old process {0} was restarted", mCurrentNASPath);
								pThis = pReturn;
							}
							else
							{
								if (mCurrentNASPath != null)
									Trace.TraceInformation("The old process {0} was terminated", mCurrentNASPath);
								pThis = processes[0];
							}
							
							String this_imagepath = ADBUtils.GetProcessImagePath(pThis);
							Trace.TraceInformation("{0} (started at {1} pid {2}) is found, updating this instance",
						                this_imagepath, pThis.StartTime.ToLongTimeString(), pThis.Id);
							
			                mCurrentNASStartTime = pThis.StartTime.Ticks;
			                mCurrentNASPath = this_imagepath;
			                mCurrentNASPID = pThis.Id;
							
							// our new process is not running
							// update our process since we want to increase the reference count
							listeningPort = ADBUtils.GetListeningPort(pThis.Id, miMinAdbServerPort, miMaxAdbServerPort);
							miCurrentServerPort = listeningPort;
							
							// The reference is only incremented when the adopted port lies within
							// range. Otherwise listeningPort fails the final check and this method
							// throws.
							if (listeningPort >= miMinAdbServerPort && listeningPort <= miMaxAdbServerPort)
							{
								String argument = String.Format("-sp {0} {1}", listeningPort, NAS_ARGUMENT_ADDREF);
				                RunProcess(mCurrentNASPath, argument);
							}
						
							pThis.Close ();
						}
						else
						{
							// When adoption is not wanted, the stale identity is dropped.
							// listeningPort stays -1, so this call throws.
							Trace.TraceInformation ("Invalidate mCurrentNASPath: {0}", mCurrentNASPath==null?"":mCurrentNASPath);
							
					        // our new process is not running
					        // but we found other processes
					        // this indicates the outdated process is still running
			                // we only need to invalidate this mCurrentNASPath, then try to reidentify the process
						    mCurrentNASPath = null;
						}
					}
					else
					{
                        listeningPort = miCurrentServerPort;
                    }   
                }
				catch (Exception e)
				{
					Trace.TraceError (e.ToString());
					throw new ADBException (e.ToString());
				}
				finally
				{
					foreach (PROCESS p in processes)
						p.Close ();
				}
			}
			
			if (listeningPort <= 0)
				throw new ADBException ("Cannot locate the listening port");
			
			return listeningPort;
		}

	    /// <summary>
	    /// Addref our nas process
        /// </summary>
        /// <param name="iPort">The port will be set to listening to new connection</param>
        /// <returns> returns listening port if started
        ///           return -1 if error
        /// </returns>
	    public int Start (int iPort)
	    {
            lock (sGlobalNasMutex)
            {
                AcquireNasMutex();
                try
                {
                    // if current NAS process is valid
                    int listeningPort = CheckNASProcess(iPort, true);
                    return listeningPort;
                }
                catch (Exception)
                {
                    //swallow it 
                }
                finally
                {
                    sGlobalNasMutex.ReleaseMutex();
                }
            }

			return -1;
		}
		
		/// <summary>
		/// Closes the adb server.
		/// </summary>
	    public void Stop ()
		{
            lock (sGlobalNasMutex)
            {
                // if current NAS process is valid then release the reference count.
                // we need to prevent the outdated process kill our process

                AcquireNasMutex();
                try
                {
                	// Passing false means a foreign server is never adopted here, so Stop only
                	// releases a reference when our own identified server still exists.
                	int serverPort = CheckNASProcess(0, false);

                    if (serverPort <= miMaxAdbServerPort && serverPort >= miMinAdbServerPort
                        && mCurrentNASPath != null)
                    {
                        ADBUtils.KillAllForwardings(mForwardedPorts, serverPort);
                        mForwardedPorts.Clear();

					    String argument = String.Format("-sp {0} {1}", serverPort, NAS_ARGUMENT_RELREF);
                    	RunProcess (mCurrentNASPath, argument);
                    }
                }
                catch (ADBException)
                {
                    Trace.TraceWarning("ADB exception in AdbProxy.Stop => ignore it");
                    // swallow it
                }
                finally
                {
                    sGlobalNasMutex.ReleaseMutex();
                }

			    // The identity is dropped even when the release failed, so a later call has to
			    // re-identify the server.
			    mCurrentNASPath = null;
            }
		}

		/// <summary>
		/// Lists the devices.
		/// </summary>
		/// <returns>
		/// The devices.
		/// </returns>
		public String[] ListDevices () 
		{
			String[] result = null;

            lock (sGlobalNasMutex)
            {
                // Returns null when no server was identified. A missing server makes this throw
                // instead.
                int serverPort = CheckNASProcess(0, true);

			    if (mCurrentNASPath != null && serverPort > 0)
			    {
				    String argument = String.Format ("-sp {0} devices", serverPort);
				    result = ADBUtils.ParseDevicesFromOutput (
					    ADBUtils.GetOutputStreamFromADBTool (mCurrentNASPath, argument));
			    }
            }

			return result;
		}

		/// <summary>
		/// Returns the forwarding result, or -1 when no server was identified.
		/// </summary>
		public int ForwardTCP (String szSN, int devicePort)
		{
            lock (sGlobalNasMutex)
            {
                int serverPort = CheckNASProcess(0, true);

                if (mCurrentNASPath != null && serverPort > 0)
                {
                    String argument = String.Format ("-sp {0}", serverPort);
                    int retval = ADBUtils.ForwardingPort (mForwardedPorts, mCurrentNASPath,
                        argument, "tcp", szSN, devicePort);

                    return retval;
                }
            }

			return -1;
		}
	}
}
