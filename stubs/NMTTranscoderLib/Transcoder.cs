// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// Transcoder: one transcoding job of the plain engine. Its root item lists what the source holds (see
// SourceTree); its options, source and target keep what they are given. Started, it reports its progress up
// to the end, goes Running and then Finished, and writes each output it was asked for: the bytes of the items
// it stands for (a video DVD copied again with its used menus and titles, for a DVD-to-DVD job). It decodes
// and encodes nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace NMTTranscoderLib
{
    internal class Transcoder : INMTranscoder
    {
        private readonly object _rootLock = new object();
        private readonly TranscoderOptions _options;
        private TranscoderItem _root;
        private int _rootVersion = -1;

        public Transcoder(string id)
        {
            Id = id ?? string.Empty;
            Source = new TranscoderSource();
            Target = new TranscoderTarget();
            Callbacks = new Dictionary<int, object>();
            Progress = new TranscoderProgress(this);
            _options = new TranscoderOptions(this, null, TranscoderOptions.TranscoderOptionIds);
        }

        internal string Id { get; private set; }
        internal TranscoderSource Source { get; private set; }
        internal TranscoderTarget Target { get; private set; }
        internal TranscoderProgress Progress { get; private set; }

        /// <summary>
        /// The callback objects registered on any of the job's options, by cookie.
        /// </summary>
        internal Dictionary<int, object> Callbacks { get; private set; }

        /// <summary>
        /// The items of the source as it is configured now; the tree is read again when the source
        /// changed.
        /// </summary>
        public INMTranscoderItemConfigurator GetRootItemConfigurator()
        {
            lock (_rootLock)
            {
                if (_root == null || _rootVersion != Source.Version)
                {
                    _root = SourceTree.Build(this);
                    _rootVersion = Source.Version;
                }
                return _root;
            }
        }

        public INMTranscoderOptions GetTranscoderOptions()
        {
            return _options;
        }

        public INMTranscoderProgress GetTranscoderProgress()
        {
            return Progress;
        }

        public INMTranscoderSource GetTranscoderSource()
        {
            return Source;
        }

        public INMTranscoderTarget GetTranscoderTarget()
        {
            return Target;
        }

        /// <summary>
        /// The job is Running when this returns; the outputs are written on a thread of their own.
        /// </summary>
        public void StartTranscoder()
        {
            var root = (TranscoderItem)GetRootItemConfigurator();
            var outputs = Outputs(root);
            Progress.Begin();
            new Thread(() => Run(outputs)) { IsBackground = true, Name = "Transcoder " + Id }.Start();
        }

        public void CancelTranscoder()
        {
            Progress.Cancel();
        }

        public void PauseTranscoder()
        {
            Progress.Pause();
        }

        public void ResumeTranscoder()
        {
            Progress.Resume();
        }

        public bool CanPauseTranscoder()
        {
            return Progress.IsActive;
        }

        /// <summary>
        /// What the job writes: each target path with the files whose bytes go into it. A DVD-to-DVD job
        /// writes the DVD's VIDEO_TS folder into its target folder, without the files of the menus and
        /// titles that are not used (the IFO and BUP files are copied as they are); any other job writes
        /// the items given an output file name (analysis jobs write nothing).
        /// </summary>
        private List<KeyValuePair<string, string[]>> Outputs(TranscoderItem root)
        {
            var outputs = new List<KeyValuePair<string, string[]>>();
            if (Id.StartsWith("NMT.TranscoderId.DvdToDvd", StringComparison.Ordinal))
            {
                string videoTs = SourceTree.VideoTsFolder(Source.VideoDvdPath);
                var unused = root.SelfAndDescendants().Where(i => !i.IsUsed).SelectMany(i => i.ContentFiles()).Except(root.ContentFiles());
                foreach (string file in Directory.GetFiles(videoTs).Except(unused).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    outputs.Add(new KeyValuePair<string, string[]>(
                        Path.Combine(Path.Combine(Target.Folder ?? string.Empty, "VIDEO_TS"), Path.GetFileName(file)), new[] { file }));
                }
                return outputs;
            }
            foreach (var item in root.SelfAndDescendants().Where(i => i.IsUsed && !string.IsNullOrEmpty(i.Options.OutputFileName)))
            {
                string target = item.Options.OutputFileName;
                if (!Path.IsPathRooted(target) && !string.IsNullOrEmpty(Target.Folder))
                {
                    target = Path.Combine(Target.Folder, target);
                }
                outputs.Add(new KeyValuePair<string, string[]>(target, item.ContentFiles().ToArray()));
            }
            return outputs;
        }

        private void Run(List<KeyValuePair<string, string[]>> outputs)
        {
            long total = outputs.SelectMany(o => o.Value).Sum(f => new FileInfo(f).Length);
            long written = 0;
            var buffer = new byte[1 << 16];
            string partial = null;
            try
            {
                foreach (var output in outputs)
                {
                    string target = ExistingTargetResolved(output.Key);
                    if (target == null)
                    {
                        Progress.End(NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Error, NMT_ErrorCode.NMT_ERR_FILEEXISTS);
                        return;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
                    using (var writer = new FileStream(target, FileMode.CreateNew, FileAccess.Write))
                    {
                        partial = target;
                        foreach (string file in output.Value)
                        {
                            using (var reader = File.OpenRead(file))
                            {
                                int read;
                                while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    if (!Progress.Proceed())
                                    {
                                        writer.Dispose();
                                        File.Delete(partial);
                                        return;
                                    }
                                    writer.Write(buffer, 0, read);
                                    written += read;
                                    Progress.Report((double)written / total);
                                }
                            }
                        }
                    }
                    partial = null;
                }
                Progress.End(NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Finished, NMT_ErrorCode.NMT_ERR_NONE);
            }
            catch (Exception ex)
            {
                if (partial != null)
                {
                    try
                    {
                        File.Delete(partial);
                    }
                    catch (IOException)
                    {
                    }
                }
                bool noSpace = ex is IOException && (ex.HResult & 0xFFFF) == 112; // ERROR_DISK_FULL
                Progress.End(NMT_PROGRESS_JOBSTATE.NMPS_JOBSTATE_Error, noSpace ? NMT_ErrorCode.NMT_ERR_NOTENOUGHSPACE : NMT_ErrorCode.NMT_ERR_GENERAL);
            }
        }

        /// <summary>
        /// A target that exists already is not overwritten: the registered target file error callback
        /// chooses another name (restart) or cancels (null).
        /// </summary>
        private string ExistingTargetResolved(string target)
        {
            while (File.Exists(target))
            {
                INMTCallbackTargetFileError callback;
                lock (Callbacks)
                {
                    callback = Callbacks.Values.OfType<INMTCallbackTargetFileError>().FirstOrDefault();
                }
                if (callback == null)
                {
                    return null;
                }
                NMT_TranscoderAction action;
                string newTarget;
                callback.OnTargetFileError(NMT_ErrorCode.NMT_ERR_FILEEXISTS, Source.Description, target, out action, out newTarget);
                if (action != NMT_TranscoderAction.NMT_ACTION_RESTART || string.IsNullOrEmpty(newTarget) || newTarget == target)
                {
                    return null;
                }
                target = newTarget;
            }
            return target;
        }
    }
}
