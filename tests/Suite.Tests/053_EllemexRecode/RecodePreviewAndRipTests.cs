/*
 * Drives parts of Recode that work without WPF, on files in a fresh temp folder. A made 8-bit tone
 * WAV goes through the WaveformRenderer, reached by reflection, and two pixels of its bitmap are
 * checked. A small mp3's metadata streams are compared by index with the engine's stream items. A
 * DVD copy with one title disabled is checked for the files it writes.
 */
extern alias P053;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using NMTTranscoderLib;
using P053::Ellemex.Recode.Encoding;
using P053::Ellemex.Recode.Helper;
using Xunit;

namespace Suite.Tests.P053
{
    // The waveform of the preview (WaveFormControl needs WPF: its WaveformRenderer is joined as it does it), the
    // streams of an imported audio file and a DVD copy with a title unticked (DVDImportTask, RipDvdJobVM, DVDShrinkTask).
    public class RecodePreviewAndRipTests
    {
        /// <summary>
        /// Creates the folder, runs the test, and deletes the folder with all its contents, even
        /// when the test throws.
        /// </summary>
        private static void InFolder(Action<string> test)
        {
            string folder = Path.Combine(Path.GetTempPath(), "p053prev-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try { test(folder); }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void WaveformOfAWavShowsItsSamples() => InFolder(folder =>
        {
            // an 8-bit mono tone at 22,050 Hz: the renderer asks for (and reads) 16-bit stereo at 44,100 Hz
            string wav = Path.Combine(folder, "tone.wav");
            using (var writer = new BinaryWriter(File.Create(wav)))
            {
                // The standard PCM WAV header. The RIFF size is the 36 header bytes after the size
                // field plus 11,024 data bytes. The format is PCM, mono, 22,050 Hz, with a byte
                // rate of 22,050 (1 channel × 1 byte × 22,050), block align 1 and 8 bits.
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + 11024); writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(22050); writer.Write(22050); writer.Write((short)1); writer.Write((short)8);
                writer.Write("data".ToCharArray()); writer.Write(11024);
                // Unsigned 8-bit samples are centred on 128 with an amplitude of 80, so values run
                // from 48 to 208. 11,024 samples at 22,050 Hz last about 0.5 s, the length handed
                // to the renderer.
                for (int i = 0; i < 11024; i++) { writer.Write((byte)(128 + 80 * Math.Sin(i * 0.1254))); }
            }
            Type renderer = typeof(OptionsHelper).Assembly.GetType("Ellemex.Recode.Helper.WaveformRenderer");
            // Built from the WAV path, null and the half-second length; IsFinished tells when the
            // rendering data is ready.
            object waveform = Activator.CreateInstance(renderer, new object[] { wav, null, TimeSpan.FromSeconds(0.5) });
            // Waits up to 100 × 50 ms, five seconds, for IsFinished.
            for (int i = 0; i < 100 && !(bool)renderer.GetProperty("IsFinished").GetValue(waveform); i++) Thread.Sleep(50);
            // The overload is chosen by its exact parameter types, giving a 100 × 100 bitmap with
            // both colours red.
            var bitmap = (Bitmap)renderer.GetMethod("RenderToBitmap", new[] { typeof(int), typeof(int), typeof(Color), typeof(Color) })
                .Invoke(waveform, new object[] { 100, 100, Color.Red, Color.Red });
            // the left channel's band is 0-50: the tone fills it from about 10 to 40, a flat line lies at 25
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 15).ToArgb());
            // Row 5, above the tone, stays black.
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 5).ToArgb());
        });

        // PttFileMediaSource.AddChildren pairs the file's metadata stream i with the engine's stream i.
        [Fact]
        public void AudioFileHasTheEngineStreamsOfItsMetadata() => InFolder(folder =>
        {
            string song = Path.Combine(folder, "song.mp3");
            File.WriteAllBytes(song, new byte[5000]);
            var path = new MediaPath(new Uri(song));
            var metadata = Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider.GetMetadata(path, MetadataHelper.PropertySets.All, path.TryGetLastWriteTimeUtc());
            var transcoder = new NMTranscoderManagerClass().CreateTranscoder("NMT.TranscoderId.File..{3E857FFE-9C32-4BC5-A1A7-016B2C4926EB}");
            TranscodeHelper.AddSourceFile(transcoder, song);
            var root = transcoder.GetRootItemConfigurator();
            var title = root.GetChildItemConfigurator(root.GetChildItemId(0));
            var streamType = PropertyKeyFactory.Create(PredefinedPropertyKey.StreamType);
            // Engine item types are upper-cased to match the metadata's spelling. Both sequences
            // must agree in count and order.
            Assert.Equal(Enumerable.Range(0, metadata.StreamCount).Select(i => metadata.GetStreamMetadata(i).GetString(streamType)),
                Enumerable.Range(0, title.GetChildItemCount()).Select(i => MetadataHelper.GetMetaInfoStringValue(title.GetChildItemConfigurator(title.GetChildItemId(i)), "NMT.MetaData.Item.Type").ToUpperInvariant()));
        });

        [Fact]
        public void DvdCopyLeavesOutTheTitleUnticked() => InFolder(folder =>
        {
            string videoTs = Path.Combine(folder, "Trip", "VIDEO_TS");
            Directory.CreateDirectory(videoTs);
            // Three title sets: the title-1 files get 9,000 bytes and the rest 3,000, all of them
            // zero.
            var files = new[] { "VIDEO_TS.IFO", "VIDEO_TS.VOB", "VTS_01_0.IFO", "VTS_01_1.VOB", "VTS_01_2.VOB", "VTS_02_0.IFO", "VTS_02_1.VOB", "VTS_03_0.IFO", "VTS_03_1.VOB" };
            foreach (string file in files)
            {
                File.WriteAllBytes(Path.Combine(videoTs, file), new byte[file.StartsWith("VTS_01_") ? 9000 : 3000]);
            }
            var source = PttDvdMediaSourceFactory.Create(videoTs, PttDvdMediaSourceType.DvdToDvd);
            // Entire-disc mode takes every title, and then Title 02 alone is disabled.
            source.RippingMode = RippingMode.EntireDisc;
            source.MediaTitles(true).Single(t => t.Name == "Title 02").Enabled = false;

            string temp = Path.Combine(folder, "temp");
            TranscodeHelper.SetTargetFolder(source.Transcoder, temp);
            var progress = source.Transcoder.GetTranscoderProgress();
            source.Transcoder.StartTranscoder();
            for (int i = 0; i < 200 && progress.GetJobState() == NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_ACTIVE; i++) Thread.Sleep(50);
            Assert.Equal(NMT_PROGRESS_JOBSTATE.NMT_PROGRESS_SUCCESS, progress.GetJobState());
            // Only VTS_02_1.VOB is left out, and title 2's IFO is still copied. The names are
            // sorted ordinally, which puts VIDEO_TS before VTS_ and so matches the order of files.
            Assert.Equal(files.Where(f => f != "VTS_02_1.VOB"), Directory.GetFiles(Path.Combine(temp, "VIDEO_TS")).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            source.Dispose();
        });
    }
}
