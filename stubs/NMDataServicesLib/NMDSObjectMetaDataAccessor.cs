// Stand-in for the native NMDataServices component's COM interop: the object that OpenUriAs returns for
// "NMDS.Accessor.GetObjectMetaData" on a local file. It hands on to TagLibSharp, which reads the file's
// tags (title, album, artist, album artist, genre, track, year and the first front cover) and writes
// them back into the file with SetObjectMetaData (both versions; the second answers the keys it did not
// write), and which reads the duration, the picture size of a video and, where the file states it, its
// frame rate. A file that TagLibSharp cannot read (a format it does not know, a corrupt or truncated
// file, whatever exception TagLibSharp throws for it) reads as having no tags and no duration, and
// writing to it fails (the second version answers every key as not written). The media class and the
// streams follow the kind of media of the file (see NMDSMediaKind): a video file has a video and an
// audio stream, an audio file one audio stream; each stream says its type and the duration, the video
// stream its size and rate. The first video and the first audio codec that TagLibSharp reads give their
// stream its format under the native names (MPEG1_L3, LCAAC, MPEG4_H264 …; a codec with no such name
// gives none) and the bitrate (bits a second), channels and sampling rate that the file states.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSObjectMetaDataAccessor : INMDSGetObjectMetaData, INMDSGetObjectMetaData2, INMDSSetObjectMetaData, INMDSSetObjectMetaData2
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
        private const string FormatKey = "NMDS.MetaData.StreamFormat";
        private const string BitrateKey = "NMDS.MetaData.BitRate";
        private const string ChannelsKey = "NMDS.MetaData.NumberOfChannels";
        private const string SamplingRateKey = "NMDS.MetaData.SamplingRate";

        // The keys SetObjectMetaData writes into the file.
        private static readonly string[] WrittenKeys = { TitleKey, AlbumKey, CreatorKey, AlbumArtistKey, GenreKey, TrackKey, YearKey, CoverKey, CoverMimeKey };

        // The native names of the codes of MP4 sample entries and of the FourCCs of video in AVI and ASF.
        private static readonly Dictionary<string, string> CodeFormats = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "avc1", "MPEG4_H264" }, { "avc3", "MPEG4_H264" }, { "H264", "MPEG4_H264" }, { "X264", "MPEG4_H264" },
            { "mp4v", "MPEG4_P2" }, { "XVID", "MPEG4_P2" }, { "DIVX", "MPEG4_P2" }, { "DX50", "MPEG4_P2" }, { "FMP4", "MPEG4_P2" },
            { "s263", "MPEG4_H263" }, { "H263", "MPEG4_H263" }, { "MPG1", "MPEG1" }, { "MPG2", "MPEG2" },
            { "WMV1", "WMV" }, { "WMV2", "WMV" }, { "WMV3", "WMV" }, { "WVC1", "VC1" }, { "WMVA", "VC1" },
            { "VP60", "VP6" }, { "VP61", "VP6" }, { "VP62", "VP6" }, { "VP6F", "VP6" },
            { "ac-3", "AC3" }, { "samr", "AMR" }, { "sawb", "AMR-WB" }
        };

        // The native names of the format tags of audio in WAV, AVI and ASF (MPEG layer 3, 0x55, goes by its
        // sampling rate).
        private static readonly Dictionary<int, string> FormatTagFormats = new Dictionary<int, string>
        {
            { 0x0001, "PCM" }, { 0x0050, "MPEG" }, { 0x00FF, "AAC" }, { 0x1610, "HEAAC" }, { 0x2000, "AC3" }, { 0x2001, "DTS" },
            { 0x0160, "WMA" }, { 0x0161, "WMA" }, { 0x0162, "WMA" }, { 0x0163, "WMA_LL" }, { 0x000A, "WMA_VOICE9" }, { 0xF1AC, "FLAC" }
        };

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
            catch (Exception)
            {
                // Read as having no tags.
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
                        TagLib.ICodec[] codecs = properties.Codecs.Where(c => c != null).ToArray();
                        Describe(video, codecs.FirstOrDefault(c => (c.MediaTypes & TagLib.MediaTypes.Video) != 0));
                        Describe(audio, codecs.FirstOrDefault(c => (c.MediaTypes & TagLib.MediaTypes.Audio) != 0));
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

        /// <summary>
        /// Writes the tags as SetObjectMetaData does and answers the keys of the metadata that it did not
        /// write: a file that TagLibSharp cannot write (one it cannot read, a read-only or locked one)
        /// takes none of them.
        /// </summary>
        INMCFConstStringList INMDSSetObjectMetaData2.SetObjectMetaData(uint flags, INMCFMediaObjectMetaData metaData)
        {
            string[] written = WrittenKeys;
            try
            {
                SetObjectMetaData(flags, metaData);
            }
            catch (Exception e) when (!(e is COMException))
            {
                written = new string[0];
            }
            var notWritten = new NMCFStringListClass();
            foreach (string id in ((NMDSPropertyContainer)metaData.GetGeneralMetaData()).Values.Keys.Except(written))
                notWritten.Add(id);
            return notWritten;
        }

        private void Describe(Dictionary<string, object> stream, TagLib.ICodec codec)
        {
            if (codec == null)
                return;
            string format = Format(codec);
            if (format != null)
                stream[FormatKey] = format;
            var audio = codec as TagLib.IAudioCodec;
            if (audio != null)
            {
                if (audio.AudioBitrate > 0) stream[BitrateKey] = audio.AudioBitrate * 1000;
                if (audio.AudioChannels > 0) stream[ChannelsKey] = audio.AudioChannels;
                if (audio.AudioSampleRate > 0) stream[SamplingRateKey] = audio.AudioSampleRate;
            }
            // An MPEG video header states the bitrate in units of 400 bits a second; all bits set means variable.
            if (codec is TagLib.Mpeg.VideoHeader && ((TagLib.Mpeg.VideoHeader)codec).VideoBitrate < 0x3FFFF)
                stream[BitrateKey] = ((TagLib.Mpeg.VideoHeader)codec).VideoBitrate * 400;
        }

        private string Format(TagLib.ICodec codec)
        {
            string name;
            if (codec is TagLib.Mpeg.AudioHeader)
            {
                var header = (TagLib.Mpeg.AudioHeader)codec;
                return (header.Version == TagLib.Mpeg.Version.Version1 ? "MPEG1" : header.Version == TagLib.Mpeg.Version.Version2 ? "MPEG2" : "MPEG25") + "_L" + header.AudioLayer;
            }
            if (codec is TagLib.Mpeg.VideoHeader)
            {
                // The pack header that begins the file: 01 after its start code in an MPEG-2 program
                // stream, 0010 in an MPEG-1 system stream; without it the version is not known.
                var head = new byte[5];
                using (FileStream stream = File.OpenRead(_path))
                    stream.Read(head, 0, head.Length);
                if (head[0] != 0 || head[1] != 0 || head[2] != 1 || head[3] != 0xBA)
                    return null;
                return (head[4] & 0xC0) == 0x40 ? "MPEG2" : "MPEG1";
            }
            if (codec is TagLib.Mpeg4.IsoAudioSampleEntry && ((TagLib.Mpeg4.Box)codec).BoxType == "mp4a")
            {
                // AAC (MPEG-4 audio, or MPEG-2 AAC of profile Main, LC or SSR): the object type of
                // its decoder configuration tells LC, HE and HE with parametric stereo.
                TagLib.Mpeg4.AppleElementaryStreamDescriptor descriptor = ((TagLib.Mpeg4.IsoAudioSampleEntry)codec).Children.OfType<TagLib.Mpeg4.AppleElementaryStreamDescriptor>().FirstOrDefault();
                if (descriptor == null || (descriptor.ObjectTypeId != 0x40 && (descriptor.ObjectTypeId < 0x66 || descriptor.ObjectTypeId > 0x68)))
                    return null;
                int objectType = descriptor.ObjectTypeId == 0x67 ? 2 : descriptor.DecoderConfig.Count > 0 ? descriptor.DecoderConfig[0] >> 3 : 0;
                return objectType == 2 ? "LCAAC" : objectType == 5 ? "HEAAC" : objectType == 29 ? "PSAAC" : "AAC";
            }
            if (codec is TagLib.Mpeg4.Box)
                return CodeFormats.TryGetValue(((TagLib.Mpeg4.Box)codec).BoxType.ToString(TagLib.StringType.Latin1), out name) ? name : null;
            if (codec is TagLib.Riff.BitmapInfoHeader)
                return CodeFormats.TryGetValue(((TagLib.Riff.BitmapInfoHeader)codec).CompressionId.ToString(TagLib.StringType.Latin1), out name) ? name : null;
            if (codec is TagLib.Riff.WaveFormatEx)
            {
                var wave = (TagLib.Riff.WaveFormatEx)codec;
                if (wave.FormatTag == 0x55)
                    return wave.AudioSampleRate >= 32000 ? "MPEG1_L3" : wave.AudioSampleRate >= 16000 ? "MPEG2_L3" : "MPEG25_L3";
                return FormatTagFormats.TryGetValue(wave.FormatTag, out name) ? name : null;
            }
            if (codec is TagLib.Flac.StreamHeader) return "FLAC";
            if (codec is TagLib.Ogg.Codecs.Vorbis) return "VORBIS";
            if (codec is TagLib.Aiff.StreamHeader) return "AIFF";
            if (codec is TagLib.Ape.StreamHeader) return "MONKEYSAUDIO";
            if (codec is TagLib.Aac.AudioHeader) return "AAC";
            return null;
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
