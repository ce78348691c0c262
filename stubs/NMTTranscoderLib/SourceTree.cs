// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// SourceTree: the items the plain engine lists for a source, read from its files and folders alone (nothing
// is decoded, so no codec, language or duration is known):
// - source files: one title per file, each with a video and an audio stream; an audio file (the kind the
//   suite gives its extension, FileExtensions.GuessMediaKindByExtension) with its audio stream only;
// - a video DVD (a VIDEO_TS folder): the menus (VIDEO_TS.VOB, VTS_nn_0.VOB), the main movie (the title set with
//   the most bytes) and the extras (the other title sets), each title with a video and an audio stream;
// - a folder (Blu-ray or AVCHD): one title per stream file of BDMV\STREAM, each with a video and an audio stream;
// - timelines: one item per timeline.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace NMTTranscoderLib
{
    internal static class SourceTree
    {
        internal static TranscoderItem Build(Transcoder transcoder)
        {
            var source = transcoder.Source;
            if (source.VideoDvdPath != null)
            {
                return Dvd(transcoder, VideoTsFolder(source.VideoDvdPath));
            }
            var root = new TranscoderItem(transcoder, "Root");
            for (int i = 0; i < source.Timelines.Count; i++)
            {
                root.Add(new TranscoderItem(transcoder, "Timeline" + i));
            }
            for (int i = 0; i < source.Files.Count; i++)
            {
                var title = root.Add(new TranscoderItem(transcoder, "Title" + i, source.Files[i]));
                bool audio = FileExtensions.GuessMediaKindByExtension(source.Files[i]) == MediaKind.Music;
                if (!audio)
                {
                    title.Add(new TranscoderItem(transcoder, "Stream0", source.Files[i]).Set("NMT.MetaData.Item.Type", "Video"));
                }
                title.Add(new TranscoderItem(transcoder, audio ? "Stream0" : "Stream1").Set("NMT.MetaData.Item.Type", "Audio").Set("NMT.MetaData.StreamLanguage", string.Empty));
            }
            if (source.Timelines.Count == 0 && source.Files.Count == 0 && source.FolderPath != null)
            {
                return Bd(transcoder, source.FolderPath);
            }
            return root;
        }

        /// <summary>
        /// The folder holding VIDEO_TS.IFO: the path itself or its VIDEO_TS folder; null when there is none.
        /// </summary>
        internal static string VideoTsFolder(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return null;
            }
            if (Find(path, "VIDEO_TS.IFO") != null)
            {
                return path;
            }
            string videoTs = Directory.GetDirectories(path).FirstOrDefault(d => string.Equals(Path.GetFileName(d), "VIDEO_TS", StringComparison.OrdinalIgnoreCase));
            return videoTs != null && Find(videoTs, "VIDEO_TS.IFO") != null ? videoTs : null;
        }

        private static string Find(string folder, string name)
        {
            return Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
        }

        private static TranscoderItem Dvd(Transcoder transcoder, string folder)
        {
            if (folder == null)
            {
                throw EngineError.Failed("The source is not a video DVD.");
            }
            var files = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
            var root = DvdItem(transcoder, Hash(Find(folder, "VIDEO_TS.IFO")), "Dvd", "DVD");
            var menus = root.Add(DvdItem(transcoder, "Menus", "CategoryMenus", "Menus"));
            var movies = root.Add(DvdItem(transcoder, "Movies", "CategoryMovie", "Movies"));
            var extras = root.Add(DvdItem(transcoder, "Extras", "CategoryExtra", "Extras"));

            foreach (string menu in files.Where(f => Regex.IsMatch(Path.GetFileName(f), @"^(VIDEO_TS|VTS_\d\d_0)\.VOB$", RegexOptions.IgnoreCase)))
            {
                menus.Add(DvdItem(transcoder, "Menu." + Path.GetFileNameWithoutExtension(menu), "Menu", Path.GetFileNameWithoutExtension(menu), menu));
            }

            var titleSets = files.Where(f => Regex.IsMatch(Path.GetFileName(f), @"^VTS_\d\d_[1-9]\.VOB$", RegexOptions.IgnoreCase))
                .GroupBy(f => Path.GetFileName(f).Substring(4, 2))
                .OrderBy(g => g.Key)
                .ToList();
            var mainSet = titleSets.OrderByDescending(g => g.Sum(f => new FileInfo(f).Length)).FirstOrDefault();
            foreach (var titleSet in titleSets)
            {
                string id = "Title." + titleSet.Key;
                var vobs = titleSet.ToArray();
                var title = (titleSet == mainSet ? movies : extras).Add(DvdItem(transcoder, id, "Title", "Title " + titleSet.Key, vobs));
                title.Add(DvdItem(transcoder, id + ".Video", "StreamVideo", "Video", vobs));
                title.Add(DvdItem(transcoder, id + ".Audio", "StreamAudio", "Audio")
                    .Set("DvdItem.MetaData.Audio.Codec", string.Empty)
                    .Set("DvdItem.MetaData.Audio.Extension", string.Empty)
                    .Set("DvdItem.MetaData.Audio.Language", string.Empty)
                    .Set("DvdItem.MetaData.Audio.ISO639Alpha2", string.Empty));
            }
            return root;
        }

        private static TranscoderItem DvdItem(Transcoder transcoder, string id, string type, string name, params string[] files)
        {
            return DiscItem(transcoder, "DvdItem", id, type, name, files);
        }

        /// <summary>
        /// An item of a disc with its metadata ("DvdItem.MetaData.*" or "BdItem.MetaData.*"): its type,
        /// id, name and size; its duration is not known (0).
        /// </summary>
        private static TranscoderItem DiscItem(Transcoder transcoder, string disc, string id, string type, string name, string[] files)
        {
            var item = new TranscoderItem(transcoder, id, files);
            return item.Set(disc + ".MetaData.Type", disc + ".MetaData.Type." + type)
                .Set(disc + ".MetaData.Id", id)
                .Set(disc + ".MetaData.Name", name)
                .Set(disc + ".MetaData.Size", item.Size(false))
                .Set(disc + ".MetaData.Duration", 0L);
        }

        private static TranscoderItem Bd(Transcoder transcoder, string folder)
        {
            string stream = new[] { Path.Combine(folder, "BDMV", "STREAM"), Path.Combine(folder, "STREAM") }.FirstOrDefault(Directory.Exists);
            var streamFiles = stream == null
                ? new string[0]
                : Directory.GetFiles(stream).Where(f => Regex.IsMatch(Path.GetFileName(f), @"\.(m2ts|mts)$", RegexOptions.IgnoreCase))
                    .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
            bool avchd = streamFiles.Any(f => f.EndsWith(".mts", StringComparison.OrdinalIgnoreCase));
            var root = BdItem(transcoder, "Bd", "Bd", Path.GetFileName(folder.TrimEnd('\\', '/')))
                .Set("BdItem.MetaData.SourceType", avchd ? "BdItem.MetaData.SourceTypeAVCHD" : "BdItem.MetaData.SourceTypeBd");
            foreach (string file in streamFiles)
            {
                string id = Path.GetFileName(file);
                var title = root.Add(BdItem(transcoder, id, "Title", Path.GetFileNameWithoutExtension(file), file));
                title.Add(BdItem(transcoder, id + ".Video", "StreamVideo", "Video", file).Set("BdItem.MetaData.Video.Codec", string.Empty));
                title.Add(BdItem(transcoder, id + ".Audio", "StreamAudio", "Audio")
                    .Set("BdItem.MetaData.Audio.Codec", string.Empty)
                    .Set("BdItem.MetaData.Audio.Language", string.Empty)
                    .Set("BdItem.MetaData.Audio.ISO639Alpha2", string.Empty));
            }
            return root;
        }

        private static TranscoderItem BdItem(Transcoder transcoder, string id, string type, string name, params string[] files)
        {
            return DiscItem(transcoder, "BdItem", id, type, name, files);
        }

        /// <summary>
        /// The id of a disc: the MD5 of its VIDEO_TS.IFO, in hex.
        /// </summary>
        private static string Hash(string file)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file))).Replace("-", string.Empty);
            }
        }
    }
}
