using System;
using System.Text;
using System.Threading;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using CommonContracts;
using NMTTranscoderLib;

namespace Ellemex.Recode.Encoding.PTT.Helpers
{
    /// <summary>
    /// This class performs analysis on a file (media filters like inverse telecine or deinterlace or the like can not
    /// work without analyzing the file first).
    /// </summary>
    public class FileAnalysis : NotifyPropertyBase, IProgressedOperation
    {
        #region Public Properties

        /// <summary>
        /// Returns true if the analyzed file is detected to be interlaced,
        /// false otherwise.
        /// </summary>
        public bool IsInterlaced
        {
            // These stay false until a Finished analysis fills them in.
            get;
            private set;
        }

        /// <summary>
        /// Returns true if the analyzed file is detected to be telecined,
        /// false otherwise.
        /// </summary>
        public bool IsTelecined
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true if the analyzed file is detected to have the top field
        /// first,
        /// false otherwise.
        /// </summary>
        public bool IsTopFieldFirst
        {
             get;
             private set;
        }

        /// <summary>
        /// Returns the crop rectangle that can be used to remove black borders
        /// if the analyzed file is detected to have black borders.
        /// </summary>
        public CropRect CropRectangle 
        {
            // CropRectangle stays null unless the analysis finishes and returns a result.
            get;
            private set;
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// This contructor initializes a file-analysis object.
        /// </summary>
        /// <param name="filePath">Path to the file for the analysis.</param>
        public FileAnalysis(string filePath)
        {
            _path = filePath;
            _progress = 0.0;
            // A new analysis reports NotStarted with progress 0.
            State = ProgressedOperationResult.Undefined;
        }

        #endregion Constructor

        #region IProgressedOperation Members

        public ProgressedOperationResult State { get; private set; }

        public double Progress 
        {
            get
            {
                return _progress;
            }
            
            private set
            {
                // The event is raised only on a real change, which avoids a notification every 250
                // ms poll when the value has not moved.
                if (_progress != value)
                {
                    _progress = value;
                    OnPropertyChanged("Progress");
                }
            }
        }

        public void Start()
        {
            // Blocks the calling thread until the analysis ends. Abort must be called from another
            // thread.
            DoAnalysis(_path);
        }

        /// <summary>Aborts the analysis.</summary>
        public void Abort()
        {
            // This only sets the flag. The polling loop in DoAnalysis sees it and cancels the
            // transcoder on its next pass.
            State = ProgressedOperationResult.Aborted;
        }

        #endregion

        #region Internal Methods

        private void GetAnalysisResults(INMTranscoder transcoder)
        {
            INMTranscoderItemConfigurator rootConfigurator = transcoder.GetRootItemConfigurator();

            if (rootConfigurator != null)
            {
                // Only the first child item is read, matching the single file added in DoAnalysis.
                string childItemId = rootConfigurator.GetChildItemId(0);

                INMTranscoderItemConfigurator configurator =
                    rootConfigurator.GetChildItemConfigurator(childItemId);

                if (configurator != null)
                {
                    INMTranscoderOptions options = configurator.GetItemOptions();
                    if (options != null)
                    {
                        INMTranscoderOptionVideoAnalysisResult VideoAnalysisResult =
                            OptionsHelper.GetVideoAnalysisResult(options);

                        if (VideoAnalysisResult != null)
                        {
                            IsInterlaced = VideoAnalysisResult.IsInterlaced;
                            IsTelecined = VideoAnalysisResult.IsTelecined;
                            IsTopFieldFirst = VideoAnalysisResult.IsTopFieldFirst;
                            CropRectangle = new CropRect(VideoAnalysisResult.CropLeft, VideoAnalysisResult.CropTop, 
                                VideoAnalysisResult.CropRight, VideoAnalysisResult.CropBottom);
                        }
                    }
                }
            }
        }

        private void DoAnalysis(string filePath)
        {
            //Create a Ellemex Media Encoding Service transcoder to do the transcode with
            INMTranscoderManager transcoderMgr = new NMTranscoderManagerClass();
            INMTranscoder transcoder = transcoderMgr.CreateTranscoder("NMT.TranscoderId.FileAnalysis..{B9FACCA1-63F9-4AAD-9808-193F49CBAC85}");

            INMTranscoderConfiguratorSourceFilesList cfgFileList = transcoder.GetTranscoderSource().GetSourceConfigurator("NMT.Configurator.Source.FilesList..{AC731C3E-B4CB-4369-9966-84BC8EA84F77}")
                as INMTranscoderConfiguratorSourceFilesList;

            // Add file to transcoder source
            cfgFileList.AddFile(-1, filePath);
            
            transcoder.StartTranscoder();
            INMTranscoderProgress progress = transcoder.GetTranscoderProgress();

            // Wait for transcode to finish
            while (true) 
            {
                // Checked before reading progress, so an abort takes effect within one 250 ms
                // poll. State stays Aborted after the cancel.
                if (State == ProgressedOperationResult.Aborted)
                {
                    transcoder.CancelTranscoder();
                    break;
                }

                Progress = progress.GetProgress();

                NMT_PROGRESS_JOBSTATE state = progress.GetJobState();
                switch (state) 
                {
                    // Results are read before State becomes Success, so anyone watching State sees
                    // finished values.
                    case NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Finished:
                        GetAnalysisResults(transcoder);
                        State = ProgressedOperationResult.Finished;
                        return;
                    case NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Error:
                        State = ProgressedOperationResult.Failed;
                        return;
                }

                Thread.Sleep(250);
            }
        }

        #endregion Internal Methods

        #region Internal Members

        private string _path;
        private double _progress;

        #endregion Internal Members
    }
}
