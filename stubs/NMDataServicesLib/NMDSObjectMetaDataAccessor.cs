// Stand-in for the native NMDataServices component's COM interop: the object that OpenUriAs returns for
// "NMDS.Accessor.GetObjectMetaData" on a local file. The native tag reader and writer are not
// available here: a file that was never written through this accessor reads as having no tags, and
// metadata written with SetObjectMetaData is kept in memory for this process under the file's full
// path and read back by every later accessor for that file. Nothing is decoded either: the media
// class and the streams follow the kind of media of the file (see NMDSMediaKind) and only say their
// type: a video file has a video and an audio stream, an audio file one audio stream.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSObjectMetaDataAccessor : INMDSGetObjectMetaData, INMDSGetObjectMetaData2, INMDSSetObjectMetaData
    {
        private const string MediaClassKey = "NMDS.MetaData.UPnPMediaClass";
        private const string StreamTypeKey = "NMDS.MetaData.StreamType";

        private static readonly Dictionary<string, Dictionary<string, object>> Store = new Dictionary<string, Dictionary<string, object>>();

        private readonly string _path;

        public NMDSObjectMetaDataAccessor(string path)
        {
            _path = Path.GetFullPath(path);
        }

        public INMCFMediaObjectMetaData GetObjectMetaData(uint flags)
        {
            Dictionary<string, object> values;
            lock (Store)
            {
                Dictionary<string, object> stored;
                values = Store.TryGetValue(_path, out stored) ? new Dictionary<string, object>(stored) : new Dictionary<string, object>();
            }

            var streams = new List<INMCFPropertyContainer>();
            string kind = NMDSMediaKind.Of(_path);
            if (kind == NMDSMediaKind.Video)
            {
                if (!values.ContainsKey(MediaClassKey))
                    values[MediaClassKey] = "object.item.videoItem";
                streams.Add(Stream("VIDEO"));
                streams.Add(Stream("AUDIO"));
            }
            else if (kind == NMDSMediaKind.Music)
            {
                if (!values.ContainsKey(MediaClassKey))
                    values[MediaClassKey] = "object.item.audioItem.musicTrack";
                streams.Add(Stream("AUDIO"));
            }
            return new NMCFMediaObjectMetaDataClass(new NMDSPropertyContainer(values), streams);
        }

        /// <summary>
        /// The metadata of the file; the callers take the keys they asked for from it.
        /// </summary>
        public INMCFMediaObjectMetaData GetObjectMetaData(uint flags, INMCFConstStringList keys)
        {
            return GetObjectMetaData(flags);
        }

        public void SetObjectMetaData(uint flags, INMCFMediaObjectMetaData metaData)
        {
            var container = metaData == null ? null : metaData.GetGeneralMetaData() as NMDSPropertyContainer;
            if (container == null)
            {
                // E_INVALIDARG: only metadata this stand-in handed out can be written back.
                throw new COMException("The metadata was not created by NMDataServices.", unchecked((int)0x80070057));
            }
            lock (Store)
            {
                Store[_path] = new Dictionary<string, object>(container.Values);
            }
        }

        private static NMDSPropertyContainer Stream(string type)
        {
            return new NMDSPropertyContainer(new Dictionary<string, object> { { StreamTypeKey, type } });
        }
    }
}
