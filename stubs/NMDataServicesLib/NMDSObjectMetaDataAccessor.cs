// Stand-in for the native NMDataServices component's COM interop: the object that OpenUriAs returns for
// "NMDS.Accessor.GetObjectMetaData" on a local file. It hands on to TagLibSharp, which reads the file's
// tags (title, album, artist, album artist, genre, track, year and the first front cover) and writes
// them back into the file with SetObjectMetaData, and which reads the duration, the picture size of a
// video and, where the file states it, its frame rate. A file that TagLibSharp cannot read reads as
// having no tags and no duration, and writing to it fails. The media class and the streams follow the
// kind of media of the file (see NMDSMediaKind): a video file has a video and an audio stream, an audio
// file one audio stream; each stream says its type and the duration, the video stream its size and rate.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSObjectMetaDataAccessor : INMDSGetObjectMetaData, INMDSGetObjectMetaData2, INMDSSetObjectMetaData
    {
        private const string MediaClassKey = "NMDS.MetaData.UPnPMediaClass";
        private const string StreamTypeKey = "NMDS.MetaData.StreamType";
        private const string DurationKey = "NMDS.MetaData.DurationPrecise";
        private const string TitleKey = "NMDS.MetaData.Title";
        private const string AlbumKey = "NMDS.MetaData.Album";
        private const string CreatorKey = "NMDS.MetaData.Creator";
        private const string AlbumArtistKey = "NMDS.MetaData.AlbumArtist";
        private const string GenreKey = "NMDS.MetaData.Genre";
        private const string TrackKey = "NMDS.MetaData.TrackNumber";
        private const string YearKey = "NMDS.MetaData.ProductionYear";
        private const string CoverKey = "NMDS.MetaData.CoverArtFrontImage.0";
        private const string CoverMimeKey = "NMDS.MetaData.CoverArtFrontMimeType.0";
        private const string CoverCountKey = "NMDS.MetaData.CoverArtFrontCount";

        private readonly string _path;

        public NMDSObjectMetaDataAccessor(string path)
        {
            _path = Path.GetFullPath(path);
        }

        public INMCFMediaObjectMetaData GetObjectMetaData(uint flags)
        {
            var values = new Dictionary<string, object>();
            var video = new Dictionary<string, object> { { StreamTypeKey, "VIDEO" } };
            var audio = new Dictionary<string, object> { { StreamTypeKey, "AUDIO" } };
            TagLib.File file = null;
            try
            {
                file = TagLib.File.Create(_path);
            }
            catch (TagLib.UnsupportedFormatException)
            {
            }
            catch (TagLib.CorruptFileException)
            {
            }
            if (file != null)
            {
                using (file)
                {
                    ReadTags(file.Tag, values);
                    TagLib.Properties properties = file.Properties;
                    if (properties != null)
                    {
                        if (properties.Duration > TimeSpan.Zero)
                            values[DurationKey] = video[DurationKey] = audio[DurationKey] = properties.Duration.TotalSeconds;
                        if (properties.VideoWidth > 0 && properties.VideoHeight > 0)
                            video["NMDS.MetaData.Resolution"] = new Size(properties.VideoWidth, properties.VideoHeight);
                        foreach (TagLib.Mpeg.VideoHeader header in properties.Codecs.OfType<TagLib.Mpeg.VideoHeader>())
                            video["NMDS.MetaData.FrameRate"] = header.VideoFrameRate;
                    }
                }
            }

            var streams = new List<INMCFPropertyContainer>();
            string kind = NMDSMediaKind.Of(_path);
            if (kind == NMDSMediaKind.Video)
            {
                values[MediaClassKey] = "object.item.videoItem";
                streams.Add(new NMDSPropertyContainer(video));
                streams.Add(new NMDSPropertyContainer(audio));
            }
            else if (kind == NMDSMediaKind.Music)
            {
                values[MediaClassKey] = "object.item.audioItem.musicTrack";
                streams.Add(new NMDSPropertyContainer(audio));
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

        /// <summary>
        /// Writes the tags the metadata holds into the file; tags it does not hold stay as they are.
        /// </summary>
        public void SetObjectMetaData(uint flags, INMCFMediaObjectMetaData metaData)
        {
            var container = metaData == null ? null : metaData.GetGeneralMetaData() as NMDSPropertyContainer;
            if (container == null)
            {
                // E_INVALIDARG: only metadata this stand-in handed out can be written back.
                throw new COMException("The metadata was not created by NMDataServices.", unchecked((int)0x80070057));
            }
            Dictionary<string, object> values = container.Values;
            using (TagLib.File file = TagLib.File.Create(_path))
            {
                TagLib.Tag tag = file.Tag;
                object value;
                if (values.TryGetValue(TitleKey, out value)) tag.Title = (string)value;
                if (values.TryGetValue(AlbumKey, out value)) tag.Album = (string)value;
                if (values.TryGetValue(CreatorKey, out value)) tag.Performers = List((string)value);
                if (values.TryGetValue(AlbumArtistKey, out value)) tag.AlbumArtists = List((string)value);
                if (values.TryGetValue(GenreKey, out value)) tag.Genres = List((string)value);
                if (values.TryGetValue(TrackKey, out value)) tag.Track = (uint)Math.Max(0, (int)value);
                if (values.TryGetValue(YearKey, out value)) tag.Year = (uint)Math.Max(0, (int)value);
                if (values.TryGetValue(CoverKey, out value))
                {
                    object mimeType;
                    var cover = new TagLib.Picture(new TagLib.ByteVector(Bytes((INMCFPropertyValueBytes)value))) { Type = TagLib.PictureType.FrontCover };
                    if (values.TryGetValue(CoverMimeKey, out mimeType))
                        cover.MimeType = (string)mimeType;
                    tag.Pictures = tag.Pictures.Where(p => p.Type != TagLib.PictureType.FrontCover).Concat(new[] { cover }).ToArray();
                }
                file.Save();
            }
        }

        private static void ReadTags(TagLib.Tag tag, Dictionary<string, object> values)
        {
            Put(values, TitleKey, tag.Title);
            Put(values, AlbumKey, tag.Album);
            Put(values, CreatorKey, tag.FirstPerformer);
            Put(values, AlbumArtistKey, tag.FirstAlbumArtist);
            Put(values, GenreKey, tag.FirstGenre);
            if (tag.Track > 0) values[TrackKey] = (int)tag.Track;
            if (tag.Year > 0) values[YearKey] = (int)tag.Year;

            TagLib.IPicture[] covers = tag.Pictures.Where(p => p.Type == TagLib.PictureType.FrontCover && p.Data.Count > 0).ToArray();
            if (covers.Length == 0)
                return;
            byte[] data = covers[0].Data.Data;
            var bytes = new NMCFPropertyValueBytesClass();
            bytes.Set(data.Length, ref data[0]);
            values[CoverKey] = bytes;
            Put(values, CoverMimeKey, covers[0].MimeType);
            values[CoverCountKey] = covers.Length;
        }

        private static void Put(Dictionary<string, object> values, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
                values[key] = value;
        }

        private static string[] List(string value)
        {
            return string.IsNullOrEmpty(value) ? new string[0] : new[] { value };
        }

        private static unsafe byte[] Bytes(INMCFPropertyValueBytes value)
        {
            int length;
            IntPtr block;
            value.Get(out length, new IntPtr(&block));
            var bytes = new byte[length];
            Marshal.Copy(block, bytes, 0, length);
            Marshal.FreeCoTaskMem(block);
            return bytes;
        }
    }
}
