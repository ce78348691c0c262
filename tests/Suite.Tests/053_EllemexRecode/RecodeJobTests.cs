/*
 * Drives the Recode media sources and transcoding engine on temporary files and checks the bytes
 * they write. A DVD folder is made with seeded random VOBs and wrapped in a media source. The
 * source is given an output path and a target folder, then run until the engine's job state is no
 * longer active. Other tests do three things: read a file's metadata and transcode its first
 * title; build an AVI header to check the licence limitation each stream's codec brings; and check
 * that every base profile gets an encoder that accepts a 128,000 audio bitrate.
 */
extern alias P053;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using NMTTranscoderLib;
using P053::Ellemex.Recode.Encoding;
using P053::Ellemex.Recode.Encoding.PTT.MediaSource;
using P053::Ellemex.Recode.Helper;
using P053::Ellemex.Recode.JobManager;
using Xunit;

namespace Suite.Tests.P053
{
    // The jobs' tasks and view models need WPF; these tests join the media sources, the engine and the
    // encoders as the tasks do (DVDImportTask, DVDRipTask, DVDShrinkTask, EditProfileDlg).
    public class RecodeJobTests
    {
        /// <summary>
        /// Builds Holiday/VIDEO_TS under a fresh temp folder, hands the test both the folder and
        /// the VIDEO_TS path, and deletes the folder even when the test throws.
        /// </summary>
        private static void WithDvd(Action<string, string> test)
        {
            string folder = Path.Combine(Path.GetTempPath(), "p053dvd-" + Guid.NewGuid().ToString("N"));
            string videoTs = Path.Combine(folder, "Holiday", "VIDEO_TS");
            Directory.CreateDirectory(videoTs);
            // The fixed seed gives the same file bytes on every run.
            var random = new Random(5);
            foreach (var file in new[] { "VIDEO_TS.IFO", "VIDEO_TS.VOB", "VTS_01_0.IFO", "VTS_01_1.VOB", "VTS_01_2.VOB", "VTS_02_0.IFO", "VTS_02_1.VOB" })
            {
                // Only the title-1 VOBs, VTS_01_1 and VTS_01_2, get 200,000 bytes; every IFO and
                // the other VOBs get 3,000.
                var data = new byte[file.StartsWith("VTS_01_") && !file.Contains("_0.") ? 200000 : 3000];
                random.NextBytes(data);
                File.WriteAllBytes(Path.Combine(videoTs, file), data);
            }
            try { test(folder, videoTs); }
            finally { Directory.Delete(folder, true); }
        }

        private static void Run(INMTranscoder transcoder)
        {
            var progress = transcoder.GetTranscoderProgress();
            transcoder.StartTranscoder();
            // Polls at most 200 times at 50 ms, about ten seconds, and stops early once the state
            // is no longer active. A job still active at the end fails the success check.
            for (int i = 0; i < 200 && progress.GetJobState() == NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_ACTIVE; i++) Thread.Sleep(50);
            Assert.Equal(NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_SUCCESS, progress.GetJobState());
        }

        private static byte[] Bytes(string folder, params string[] files)
        {
            // Joins the files in the order given. For example, VTS_01_1 then VTS_01_2 give 400,000
            // bytes, the layout a rip of title 1 must match.
            return files.SelectMany(f => File.ReadAllBytes(Path.Combine(folder, f))).ToArray();
        }

        [Fact]
        public void DvdIsRippedToAFilePerTitleChosen() => WithDvd((folder, videoTs) =>
        {
            var source = PttDvdMediaSourceFactory.Create(videoTs, PttDvdMediaSourceType.DvdToFile);
            // The name comes from the folder that holds VIDEO_TS, and the two titles match the two
            // VTS sets.
            Assert.Equal("Holiday", source.Name);
            Assert.Equal(2, source.MediaTitles(true).Count());

            // the custom mode leaves out menus and extras: the main movie is ripped alone
            source.RippingMode = RippingMode.CustomMode;
            var title = Assert.Single(source.MediaTitles(true));
            // In custom mode, the one title left is the same object as the main movies' only
            // child.
            Assert.Same(source.MainMovies.ImmediateChildren().Single(), title);

            string target = Path.Combine(folder, "out", "Holiday.mkv");
            // The output name goes into the title's item options. The directory of that name goes
            // into the transcoder as the target folder.
            OptionsHelper.SetOutputFileName(title.PttConfigurator.GetItemOptions(), target, false);
            TranscodeHelper.SetTargetFolder(source.Transcoder, Path.GetDirectoryName(target));
            Run(source.Transcoder);
            // The rip must be exactly title 1's two VOBs joined.
            Assert.Equal(Bytes(videoTs, "VTS_01_1.VOB", "VTS_01_2.VOB"), File.ReadAllBytes(target));
            source.Dispose();
        });

        [Fact]
        public void DvdIsCopiedToTheFolderThatIsBurnt() => WithDvd((folder, videoTs) =>
        {
            var source = PttDvdMediaSourceFactory.Create(videoTs, PttDvdMediaSourceType.DvdToDvd);
            // DvdToDvd gives a shrinking source, which writes a VIDEO_TS folder under the target
            // folder.
            Assert.IsType<PttDvdShrinkingMediaSource>(source);
            string temp = Path.Combine(folder, "temp");
            TranscodeHelper.SetTargetFolder(source.Transcoder, temp);
            Run(source.Transcoder);
            foreach (string file in Directory.GetFiles(videoTs).Select(Path.GetFileName))
            {
                // Every source file, IFO and VOB alike, must come out byte-identical.
                Assert.Equal(Bytes(videoTs, file), Bytes(Path.Combine(temp, "VIDEO_TS"), file));
            }
            source.Dispose();
        });

        // The file import (FileImportTask, PttFileMediaSource.Create) needs WPF from the licence check on;
        // its metadata read and the transcoding of its first title are joined as they do it. The path is
        // given as its URI, as MediaPath(string) takes Windows paths only.
        [Fact]
        public void FileIsReadWithItsStreamsAndConverted()
        {
            string folder = Path.Combine(Path.GetTempPath(), "p053file-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var streamType = PropertyKeyFactory.Create(PredefinedPropertyKey.StreamType);
            try
            {
                // Each made file pairs a name with the stream types its metadata must list, in
                // order.
                foreach (var file in new[] { Tuple.Create("song.mp3", new[] { "AUDIO" }), Tuple.Create("clip.avi", new[] { "VIDEO", "AUDIO" }) })
                {
                    string source = Path.Combine(folder, file.Item1);
                    var data = new byte[100000];
                    // A new Random(3) is made per file, so both files hold the same 100,000 bytes.
                    new Random(3).NextBytes(data);
                    File.WriteAllBytes(source, data);

                    // read twice: the second time from the metadata store
                    var path = new MediaPath(new Uri(source));
                    for (int read = 0; read < 2; read++)
                    {
                        // The path and its last-write time go into each read, and the second pass
                        // must list the same stream types.
                        var metadata = Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider.GetMetadata(path, MetadataHelper.PropertySets.All, path.TryGetLastWriteTimeUtc());
                        Assert.Equal(file.Item2, Enumerable.Range(0, metadata.StreamCount).Select(i => metadata.GetStreamMetadata(i).GetString(streamType)));
                    }

                    // A file transcoder from the engine's manager. Adding the source file gives it
                    // one title, the root's first child.
                    var transcoder = new NMTranscoderManagerClass().CreateTranscoder("NMT.TranscoderId.File..{3E857FFE-9C32-4BC5-A1A7-016B2C4926EB}");
                    TranscodeHelper.AddSourceFile(transcoder, source);
                    var root = transcoder.GetRootItemConfigurator();
                    var title = root.GetChildItemConfigurator(root.GetChildItemId(0));
                    string target = Path.Combine(folder, "out", Path.ChangeExtension(file.Item1, ".mp4"));
                    OptionsHelper.SetOutputFileName(title.GetItemOptions(), target, false);
                    TranscodeHelper.SetTargetFolder(transcoder, Path.GetDirectoryName(target));
                    Run(transcoder);
                    // The mp4 output must equal the source bytes.
                    Assert.Equal(data, File.ReadAllBytes(target));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Builds one RIFF chunk: the four-letter ASCII id, the data length as 4 bytes in
        /// BitConverter's machine byte order, then the parts joined. For example, Chunk("LIST",
        /// Data("movi")) gives 4 + 4 + 4 = 12 bytes with a length of 4; no pad byte is added.
        /// </summary>
        private static byte[] Chunk(string id, params byte[][] parts)
        {
            byte[] data = parts.SelectMany(p => p).ToArray();
            return System.Text.Encoding.ASCII.GetBytes(id).Concat(BitConverter.GetBytes(data.Length)).Concat(data).ToArray();
        }

        /// <summary>
        /// ASCII text followed by each int as 4 bytes, so Data("strl") is 4 bytes and Data("", 40,
        /// 320, 240) is 12.
        /// </summary>
        private static byte[] Data(string text, params int[] values)
        {
            return System.Text.Encoding.ASCII.GetBytes(text).Concat(values.SelectMany(BitConverter.GetBytes)).ToArray();
        }

        // The streams of a made AVI (H.264 video, MP3 audio) give IsAllowedByLicense the limitations of their codecs.
        // The check itself (LicenseHelper, through App.Current) and PttFileAudioStream's constructor need WPF: the
        // audio stream's GetAudioEncoding is joined as its Init does it.
        [Fact]
        public void StreamsOfAFileGiveTheLicenceLimitationsOfTheirCodecs()
        {
            string file = Path.Combine(Path.GetTempPath(), "p053lic-" + Guid.NewGuid().ToString("N") + ".avi");
            // A stream list whose header chunk starts with "vidsH264" and whose format chunk ends
            // with "H264". The audio list below starts with "auds".
            byte[] video = Chunk("LIST", Data("strl"), Chunk("strh", Data("vidsH264", 0, 0, 0, 1, 25, 0, 100, 0, 0, 0, 0, 0)), Chunk("strf", Data("", 40, 320, 240, 0x180001), Data("H264", 0, 0, 0, 0, 0)));
            byte[] audio = Chunk("LIST", Data("strl"), Chunk("strh", Data("auds\0\0\0\0", 0, 0, 0, 1, 44100, 0, 176400, 0, 0, 0, 0, 0)), Chunk("strf", Data("", 0x20055, 44100, 16000, 1)));
            byte[] hdrl = Chunk("LIST", Data("hdrl"), Chunk("avih", Data("", 40000, 0, 0, 0, 100, 0, 2, 0, 320, 240, 0, 0, 0, 0)), video, audio);
            // The file is a RIFF "AVI " holding the hdrl list (main header, video list, audio
            // list) and an empty movi list, so it has no frames.
            File.WriteAllBytes(file, Chunk("RIFF", Data("AVI "), hdrl, Chunk("LIST", Data("movi"))));
            try
            {
                var path = new MediaPath(new Uri(file));
                var metadata = Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider.GetMetadata(path, MetadataHelper.PropertySets.All, path.TryGetLastWriteTimeUtc());
                // Stream 0 is the video stream. The limitation checked comes from its metadata,
                // since the other arguments are null or fixed.
                var videoStream = new PttFileVideoStream(metadata.GetStreamMetadata(0), null, null, null, "Stream0", false, 0);
                Assert.Equal(Ellemex.License.LicenseLimitationId.AVCENCODING, videoStream.LicenseLimitation);

                var audioStream = metadata.GetStreamMetadata(1);
                var args = new object[] { audioStream.GetStringValue(PredefinedPropertyKey.StreamFormat), audioStream.GetInt32Value(PredefinedPropertyKey.NumberOfChannels), Ellemex.License.LicenseLimitationId.Unknown };
                // PttFileAudioStream is reached by name through reflection, and its
                // GetAudioEncoding is called with no instance. Reflection copies by-ref results
                // back into args, which is why args[2], passed in as Unknown, is read after the
                // call.
                var encoding = typeof(PttFileVideoStream).Assembly.GetType("Ellemex.Recode.Encoding.PTT.MediaSource.PttFileAudioStream").GetMethod("GetAudioEncoding").Invoke(null, args);
                Assert.Equal(AudioEncoding.Mp3, encoding);
                Assert.Equal(Ellemex.License.LicenseLimitationId.NEROAACCODECLAME, args[2]);
                // args[1] is the channel count read from stream 1. The rate and bitrate come from
                // the same stream's metadata.
                Assert.Equal(new[] { 2, 44100, 128000 }, new[] { (int)args[1], audioStream.GetInt32Value(PredefinedPropertyKey.SamplingRate), audioStream.GetInt32Value(PredefinedPropertyKey.Bitrate) });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void EveryProfileOfferedGetsAnEncoderThatTakesItsSettings()
        {
            // The manager is made with null. Every base profile it offers is checked, and the
            // profile name serves as the failure message.
            foreach (var profile in new RecodeJobManager(null).AllBaseProfiles)
            {
                var encoder = EncoderFactory.CreateEncoder(profile, 1);
                Assert.NotNull(encoder);
                // SetValueIfSupported must both accept 128,000 and store it.
                Assert.True(encoder.FirstAudio.Bitrate.SetValueIfSupported(128000), profile.ProfileName);
                Assert.Equal(128000, encoder.FirstAudio.Bitrate.Value);
            }
        }
    }
}
