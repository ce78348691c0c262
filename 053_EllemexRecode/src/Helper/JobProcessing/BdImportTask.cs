using System;
using System.IO;
using System.Threading;
using Ellemex.Recode.Encoding.PTT.MediaSource;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.ViewModels;
using NMTTranscoderLib;

namespace Ellemex.Recode.Helper.JobProcessing
{
    /// <summary>
    /// Imports the Blu-ray or AVCHD structure of a rip job: the transcoder reads the disc's titles,
    /// and the job gets them as its media source, with an id made from the disc's index file. The
    /// import runs on a worker thread; its end shows in TaskState.
    /// </summary>
    internal class BdImportTask : RecodeTask
    {
        private const int SampleSize = 4 * 1024 * 1024;
        private readonly string _sourcePath;
        private volatile bool _stopRequested;

        public BdImportTask(double progressRange, RipBDJobVM jobViewModel)
        {
            JobViewModel = jobViewModel;
            _sourcePath = jobViewModel != null ? jobViewModel.Job.MediaSourcePath : string.Empty;
            ProgressRange = progressRange;
            Description = StringLoader.LoadString("idsImportingTask");
        }

        public RipBDJobVM JobViewModel { get; private set; }

        public override void Start()
        {
            TaskState = TaskState.Running;
            new Thread(Import) { IsBackground = true, Name = "BD import" }.Start();
        }

        public override void Stop()
        {
            _stopRequested = true;
        }

        private void Import()
        {
            try
            {
                INMTranscoderManager manager = new NMTranscoderManagerClass();
                INMTranscoder transcoder = manager.CreateTranscoder("NMT.TranscoderId.BdToFile");
                TaskProgress = 0.1;
                transcoder.SetSourcePath(_sourcePath);
                TaskProgress = 0.5;
                if (_stopRequested)
                {
                    TaskState = TaskState.Aborted;
                    return;
                }
                var mediaSource = new PttBdMediaSource(transcoder, _sourcePath);
                string mediaId = MakeMediaId(_sourcePath);
                JobViewModel.Dispatcher.Invoke(new Action(() => JobViewModel.OnImportDone(mediaSource, mediaId)));
                TaskProgress = 1;
                TaskState = TaskState.Done;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                TaskState = _stopRequested ? TaskState.Aborted : TaskState.Failed;
            }
        }

        /// <summary>
        /// The MD5 of the first 4 MiB of the disc's BDMV\index.bdmv; the path itself when there is no
        /// index file.
        /// </summary>
        private static string MakeMediaId(string sourcePath)
        {
            string index = Path.Combine(sourcePath, "BDMV", "index.bdmv");
            if (!File.Exists(index))
            {
                index = Path.Combine(sourcePath, "index.bdmv");
            }
            if (!File.Exists(index))
            {
                return Hash.MD5(System.Text.Encoding.UTF8.GetBytes(sourcePath));
            }
            using (var stream = File.OpenRead(index))
            {
                var data = new byte[Math.Min(stream.Length, SampleSize)];
                stream.Read(data, 0, data.Length);
                return Hash.MD5(data);
            }
        }
    }
}
