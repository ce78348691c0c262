using System;
using System.Text;
using NMTTranscoderLib;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Ellemex.Recode.Helper.JobProcessing;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Utilities;
using CommonContracts;

namespace Ellemex.Recode.Encoding.PTT.Helpers
{
    /// <summary>
    /// Runs a DVD analysis transcoder over a PttDvdMediaSource and saves or loads the result per
    /// source under the user's AppData.
    /// </summary>
    public class DvdAnalysis
    {
        #region Constructor

        /// <summary>
        /// Construct a DvdAnalysis object.
        /// </summary>
        /// <param name="mediaSource">The DVD media source to analyze.</param>
        public DvdAnalysis(PttDvdMediaSource mediaSource)
        {
            _mediaSource = mediaSource;

            // Each instance owns one analysis transcoder, so Run, Stop, Pause and Save all act on
            // the same job.
            _transcoder = (new NMTranscoderManagerClass()).
                                                    CreateTranscoder("NMT.TranscoderId.DvdAnalysis..{49364807-0457-46DE-93DF-045790C8A070}");
            
            //Setup the transcoder to analyze a DVD
            INMTranscoderConfiguratorSourceVideoDvd cfgDvd = _transcoder.GetTranscoderSource().GetSourceConfigurator("NMT.Configurator.Source.VideoDvd..{CF02FBBE-4D0C-49D1-B0F6-63B54D4CA390}")
                as INMTranscoderConfiguratorSourceVideoDvd;

            cfgDvd.VideoDvd = mediaSource.VideoDvd;
        }

        #endregion

        #region Public Properties

        public string AnalysisPath
        {
            get
            {
                // The file name is the source's UniqueId, so a later Load for the same source
                // reads back what Save wrote.
                string analysisRoot = Path.Combine(Environment.GetEnvironmentVariable("AppData"), "Ellemex\\Ellemex 12\\Ellemex Recode\\AnalysisData");
                analysisRoot = Path.Combine(analysisRoot, _mediaSource.UniqueId + ".dat");
                return analysisRoot;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Analyze the previously defined DVD.
        /// </summary>
        /// <param name="task">The recode task this analysis is a part off.</param>
        /// <returns>Boolean indicating analysis success.</returns>
        public bool Run(RecodeTask task)
        {
            // Reset here so a Stop from an earlier run does not leave the flag set.
            Aborted = false;

            int callbackCookie = -1;
            INMTranscoderOptionCallbackRegistry callbackReg = null;

            // Any exception ends the run with false, and the finally block still unregisters the
            // callback.
            try
            {
                //The DVD must be analyzed before we can extract it's chapter times. Register for analysis progress
                //notifications and start the analysis transcoder...
                callbackReg = _transcoder.GetTranscoderOptions().GetOption("NMT.Option.CallbackRegistry..{14D14527-AE75-4DC2-ABC0-08B0FAC0DED7}") as INMTranscoderOptionCallbackRegistry;

                // The cookie stays -1 when no registry is found, and the finally block only
                // unregisters when the registry exists.
                if(callbackReg != null)
                    callbackCookie = callbackReg.Register(task);

                _transcoder.StartTranscoder();
                INMTranscoderProgress progress = _transcoder.GetTranscoderProgress();

                //Poll the transcoder until it's done...
                bool isRunning = true;
                while (isRunning)
                {
                    // Polls every 250 ms. Paused and other states just keep waiting, so a paused
                    // job keeps this loop alive.
                    System.Threading.Thread.Sleep(250);

                    switch (progress.GetJobState())
                    {
                        case NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running:
                            task.TaskProgress = progress.GetProgress();
                            break;

                        case NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Finished:
                            isRunning = false;
                            return true;

                        case NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Error:
                        // A blocked job is treated as a failure, the same as an error.
                        case NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Blocked:
                            isRunning = false;
                            return false;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (callbackReg != null)
                    callbackReg.Unregister(callbackCookie);
            }
            return false;
        }

        /// <summary>
        /// Abort the analysis.
        /// </summary>
        public void Stop()
        {
            //Only cancel if the transcoder is running
            var progressObj = _transcoder.GetTranscoderProgress();
            // Cancelling a job that is not running is skipped, so Aborted is set only when a
            // running job was actually cancelled.
            if (progressObj != null && progressObj.GetJobState() == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running)
            {
                _transcoder.CancelTranscoder();
                Aborted = true;
            }
        }

        /// <summary>
        /// Pause the analysis.
        /// </summary>
        public void Pause()
        {
            var progressObj = _transcoder.GetTranscoderProgress();
            if (progressObj != null && progressObj.GetJobState() == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running)
            {
                _transcoder.PauseTranscoder();
            }
        }

        /// <summary>
        /// Resume the analysis.
        /// </summary>
        public void Resume()
        {
            var progressObj = _transcoder.GetTranscoderProgress();
            if (progressObj != null && progressObj.GetJobState() == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Paused)
            {
                _transcoder.ResumeTranscoder();
            }
        }

        /// <summary>
        /// Determines if the analysis operation has aborted.
        /// </summary>
        public bool Aborted { get; private set; }

        /// <summary>
        /// Determines if the analysis operation is paused.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                var progressObj = _transcoder.GetTranscoderProgress();
                return progressObj != null && progressObj.GetJobState() == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Paused;
            }
        }

        /// <summary>
        /// Determines if the analysis operation is running.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                var progressObj = _transcoder.GetTranscoderProgress();
                return progressObj != null && progressObj.GetJobState() == NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Running;
            }
        }

        /// <summary>
        /// Load saved analysis information.
        /// </summary>
        public bool Load()
        {
            // Unlike Save, this loads into the media source's own transcoder, not the analysis
            // transcoder.
            var serialization = _mediaSource.Transcoder.GetTranscoderOptions().GetOption("NMT.Option.Serialization..{689DEBDB-2DDF-45E3-85B6-E3197C122BD7}")
                as INMTranscoderOptionSerialization;

            if (serialization != null)
            {
                //Open the saved analysis file for reading
                IStream stream = null;
                // Mode 0 opens the file for reading only. If the file is missing, the stream stays
                // null and Load returns false.
                NativeMethods.SHCreateStreamOnFile(AnalysisPath, 0u, ref stream);

                if (stream != null)
                {
                    try
                    {
                        serialization.Deserialize(stream, Recode.Helper.Constants.ContainerSerializationType);
                        return true;
                    }
                    finally
                    {
                        // The COM stream is released even when Deserialize throws. The exception
                        // still reaches the caller.
                        Marshal.ReleaseComObject(stream);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Save analysis information.
        /// </summary>
        public bool Save()
        {
            var serialization = _transcoder.GetTranscoderOptions().GetOption("NMT.Option.Serialization..{689DEBDB-2DDF-45E3-85B6-E3197C122BD7}")
                as INMTranscoderOptionSerialization;

            if (serialization != null)
            {
                // The AnalysisData folder may not exist yet, and creating the stream fails if it
                // is missing.
                Directory.CreateDirectory(Path.GetDirectoryName(AnalysisPath));

                //The equivalent of using the .NET FileMode.Create -- Will always return a valid stream if the path is created successfully
                IStream stream = null;
                // 4097 is the same value the comment above calls the FileMode.Create equivalent,
                // so an existing file is overwritten.
                NativeMethods.SHCreateStreamOnFile(AnalysisPath, 4097u, ref stream);

                if (stream != null)
                {
                    try
                    {
                        serialization.Serialize(stream, Recode.Helper.Constants.ContainerSerializationType);
                        return true;
                    }
                    finally
                    {
                        // Released in finally so the file handle is closed even if Serialize
                        // throws.
                        Marshal.ReleaseComObject(stream);
                    }
                }
            }
            return false;
        }

        #endregion

        private PttDvdMediaSource _mediaSource;
        
        //Transcoder instance used for DVD analysis
        private INMTranscoder _transcoder ;
    }
}
