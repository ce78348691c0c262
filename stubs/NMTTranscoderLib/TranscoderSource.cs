// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// TranscoderSource: the source side of a job of the plain engine and its configurators (files list, folder
// path, video DVD, timelines), found by their ids; it keeps what it is given, and each change makes the job
// read its item tree again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace NMTTranscoderLib
{
    internal class TranscoderSource : INMTranscoderSource, INMTranscoderConfiguratorSourceFilesList,
        INMTranscoderConfiguratorFolderPath, INMTranscoderConfiguratorSourceVideoDvd, INMTranscoderConfiguratorTimeline
    {
        internal const string FilesListId = "NMT.Configurator.Source.FilesList..{AC731C3E-B4CB-4369-9966-84BC8EA84F77}";
        internal const string FolderPathId = "NMT.Configurator.FolderPath..{89A43AF7-51A1-48a3-B6FE-A144745657D5}";
        internal const string VideoDvdId = "NMT.Configurator.Source.VideoDvd..{CF02FBBE-4D0C-49D1-B0F6-63B54D4CA390}";
        internal const string TimelineId = "NMT.Configurator.Source.Timeline..{EEFF1FFA-B69B-4420-ADC9-BAA3DA0213BF}";

        private NMTVideoDvd _videoDvd;

        public TranscoderSource()
        {
            Files = new List<string>();
            Timelines = new List<string>();
        }

        internal List<string> Files { get; private set; }
        internal List<string> Timelines { get; private set; }
        internal string FolderPath { get; private set; }
        internal int Version { get; private set; }

        internal string VideoDvdPath
        {
            get { return _videoDvd == null ? null : _videoDvd.VideoDvdPath; }
        }

        /// <summary>
        /// The source as a file error callback names it: the files, the DVD or the folder.
        /// </summary>
        internal string Description
        {
            get { return VideoDvdPath ?? (Files.Count > 0 ? string.Join("|", Files) : FolderPath); }
        }

        /// <summary>
        /// The configurator with the id; null for an id the engine does not know.
        /// </summary>
        public object GetSourceConfigurator(string configuratorId)
        {
            switch (configuratorId)
            {
                case FilesListId:
                case FolderPathId:
                case VideoDvdId:
                case TimelineId:
                    return this;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Adds the file at the position; a negative position adds it at the end.
        /// </summary>
        public void AddFile(int index, string path)
        {
            if (index < 0 || index > Files.Count)
            {
                Files.Add(path);
            }
            else
            {
                Files.Insert(index, path);
            }
            Version++;
        }

        public void SetPath(string path)
        {
            FolderPath = path;
            Version++;
        }

        public NMTVideoDvd VideoDvd
        {
            get { return _videoDvd; }
            set
            {
                _videoDvd = value;
                Version++;
            }
        }

        public int GetTimelineCount()
        {
            return Timelines.Count;
        }

        /// <summary>
        /// Keeps the timeline (the XML text of the stream) at the position; a negative position adds it
        /// at the end.
        /// </summary>
        public void AddTimeline(int index, IStream timeline)
        {
            string text = ReadAll(timeline);
            if (index < 0 || index > Timelines.Count)
            {
                Timelines.Add(text);
            }
            else
            {
                Timelines.Insert(index, text);
            }
            Version++;
        }

        private static string ReadAll(IStream stream)
        {
            var data = new MemoryStream();
            var buffer = new byte[4096];
            IntPtr count = Marshal.AllocHGlobal(sizeof(int));
            try
            {
                while (true)
                {
                    stream.Read(buffer, buffer.Length, count);
                    int read = Marshal.ReadInt32(count);
                    if (read <= 0)
                    {
                        break;
                    }
                    data.Write(buffer, 0, read);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(count);
            }
            return Encoding.UTF8.GetString(data.ToArray());
        }
    }
}
