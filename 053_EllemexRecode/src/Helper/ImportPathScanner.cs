/*
 * Walks the import paths recursively and classifies hits as DVD, AVCHD or BD folders, audio CD
 * roots, or video and audio files. Each hit is stored as a PathEntry in the list itself, and
 * FoundTypes counts hits per type. A folder matching a DVD, AVCHD or BD layout is recorded without
 * descending into it, while other folders are recursed into. Files are classified by extension,
 * with mixed containers resolved by MetadataHelper. After StartScan, callers narrow the list with
 * RemoveAllButThis and read the paths through ToStringArray.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
    public class PathEntry
    {
        public PathEntry(MediaSourceType type, string path)
        {
            Path = path;
            Type = type;
        }
        public string Path;
        public MediaSourceType Type;
    }

    public class ImportPathScanner : List<PathEntry>
    {
        static string[] _allowedDVDExtensions = new string[]
        {
            ".BUP", ".IFO", ".VOB"
        };
        /// <summary>
        /// Matched in lowercase, since CheckPath lowercases the extension. The .vob and .ifo
        /// entries here mean files inside a folder that failed the DVD check are still found as
        /// video files.
        /// </summary>
        static string[] _supportedVideoFormats = new string[]
        {
            ".3gp", ".asf", ".avi", ".divx", ".f4a", ".f4b", ".f4p", ".f4v", ".flv", ".m2ts", ".m2t", ".mts", ".ts",
            ".mkv", ".mov", ".mpg", ".mpeg", ".vob", ".m4v", ".tod", ".trp", ".wmv", ".f4a", ".f4b", ".f4p", ".f4v",
            ".xvid", ".wtv", ".webm", ".dat", ".ifo", ".m1v", ".m2p", ".m2t", ".m2v", ".m4v", ".mmv",  ".mod", ".mpv2",
            ".nd", ".nvavi",  ".ogm", ".wtv", ".dvr-ms", ".dv", ".ogv",
        };
        /// <summary>
        /// Video extensions plus the mixed container extensions, which may hold either video or
        /// audio.
        /// </summary>
        public static IEnumerable<string> SupportedVideoExtensions
        {
            get
            {
                foreach (string extension in _supportedVideoFormats.Concat(_supportedMixedFormats))
                {
                    yield return extension;
                }
            }
        }

        static string[] _supportedAudioFormats = new string[]
        {
            ".mp3", ".wav", ".wave", ".wma", ".flac", ".aiff", ".aif", ".amr", ".m4a", ".ape", ".oga", ".mp2", ".ac3",
        };

        public static IEnumerable<string> SupportedAudioExtensions
        {
            get
            {
                foreach (string extension in _supportedAudioFormats.Concat(_supportedMixedFormats))
                {
                    yield return extension;
                }
            }
        }

        static string[] _supportedMixedFormats = new string[]
        {
            ".ogg", ".mp4", ".mpe" // mp4 can theoretically contain all kinds of stuff
        };

        public string Progress
        {
            get;
            private set;
        }

        public MediaSourceType RequestedSouceTypes { get; private set; }

        /// <summary>
        /// Hit count per media type. StartScan seeds every enum value with 0 so AddFoundItem can
        /// increment without checking for the key.
        /// </summary>
        public Dictionary<MediaSourceType, int> FoundTypes = new Dictionary<MediaSourceType, int>();
        private string[] _importPaths;

        public ImportPathScanner(MediaSourceType sourceTypes, string[] importPaths)
        {
            RequestedSouceTypes = sourceTypes;
            _importPaths = importPaths;
        }

        /// <summary>
        /// Run only once per instance: FoundTypes is not cleared here, so a second call meets the
        /// existing keys in Dictionary.Add.
        /// </summary>
        public void StartScan()
        {
            Clear();
            foreach (MediaSourceType type in Enum.GetValues(typeof(MediaSourceType)))
            {
                FoundTypes.Add(type, 0);
            }
            foreach (string path in _importPaths)
            {
                CheckPath(path);
            }
        }

        public void RemoveAllButThis(MediaSourceType AllowedType)
        {
            // Walking backwards keeps the indices of unvisited entries valid as items are removed;
            // null entries are dropped too.
            for (int i = this.Count - 1; i >= 0; --i)
            {
                if (this[i] != null && this[i].Type == AllowedType)
                    continue;
                this.Remove(this[i]);
            }
        }

        /// <summary>
        /// Keeps only the entry that is the same reference as AllowedEntry; FoundTypes keeps its
        /// old counts.
        /// </summary>
        public void RemoveAllButThis(PathEntry AllowedEntry)
        {
            for (int i = this.Count - 1; i >= 0; --i)
            {
                if (this[i] != AllowedEntry)
                {
                    this.Remove(this[i]);
                }
            }
        }

        /// <summary>
        /// Copies the Path of each remaining entry in list order; an empty list gives an empty
        /// array, never null.
        /// </summary>
        public string[] ToStringArray()
        {
            if (this.Count > 0)
            {
                string[] retVal = new string[this.Count];
                int i = 0;
                foreach (var el in this)
                {
                    retVal[i++] = el.Path;
                }
                return retVal;
            }
            return new string[0];
        }

        bool IsValidAudioCD(string fullPath, IEnumerable<string> names)
        {
            // Only a drive root such as E:\ qualifies. The foreach returns on the first name, so
            // the result depends on whether the first entry is TRACK01.CDA, and an empty root
            // gives false.
            if (Path.GetPathRoot(fullPath) == fullPath)
            {
                foreach (var name in names)
                {
                    return name.Equals("TRACK01.CDA");
                }
            }
            return false;
        }


        /// <summary>
        /// Requires a BDMV subfolder whose entries include every name in containedItems, compared
        /// in uppercase; extra entries in BDMV are allowed. A BDMV that is a file or cannot be
        /// listed fails.
        /// </summary>
        bool IsValidBD_AVCHDFolderContent(IEnumerable<string> names, string path, string[] containedItems)
        {
            if (names.Contains("BDMV"))
            {
                string[] bdmvEntries = null;
                if (GetDirectoryEntries(Path.Combine(path, "BDMV"), ref bdmvEntries))
                {
                    var bdmvNames = bdmvEntries.Select(a => Path.GetFileName(a).ToUpper()).ToArray();
                    return containedItems.Where(a => !bdmvNames.Contains(a)).Any() == false;
                }
            }
            return false;
        }

        bool IsValidBDFolderContent(IEnumerable<string> names, string path)
        {
            return IsValidBD_AVCHDFolderContent(names, path
                , new string[] { "MOVIEOBJECT.BDMV", "STREAM", "PLAYLIST" });
        }

        /// <summary>
        /// Needs INDEX.BDM and MOVIEOBJ.BDM plus STREAM and PLAYLIST. CheckPath tries this before
        /// the BD test, so a folder meeting both lists is AVCHD.
        /// </summary>
        bool IsValidAVCHDFolderContent(IEnumerable<string> names, string path)
        {
            return IsValidBD_AVCHDFolderContent(names, path
                , new string[] { "INDEX.BDM", "MOVIEOBJ.BDM", "STREAM", "PLAYLIST" });
        }

        /// <summary>
        /// Checks the folder that directly holds VIDEO_TS.IFO and VIDEO_TS.BUP, so on a disc the
        /// match is that folder, not the disc root.
        /// </summary>
        bool IsValidDVDVideoFolderContent(IEnumerable<string> names)
        {
            // fairly straightforward: https://de.wikipedia.org/wiki/DVD-Video	
            if (names.Contains("VIDEO_TS.IFO") == false || names.Contains("VIDEO_TS.BUP") == false)
            {
                return false;
            }

            // Each title set 01 to 99 that has an IFO must also have its BUP; titles without an
            // IFO are not required.
            for (int i = 1; i <= 99; i++)
            {
                string title = String.Format("VTS_{0:D2}_0.", i);

                if (names.Contains(title + "IFO"))
                {
                    if (names.Contains(title + "BUP"))
                    {
                        continue;
                    }
                    return false;
                }
            }

            // VOB parts 1 to 9 of each title must have no gaps up to the highest part present.
            // With VTS_01_1.VOB and VTS_01_3.VOB but no VTS_01_2.VOB, the folder fails.
            for (int i = 1; i <= 99; i++)
            {
                int highestPart = 0;
                for (int o = 1; o <= 9; o++)
                {
                    if (names.Contains(String.Format("VTS_{0:D2}_{1:D}.VOB", i, o)))
                    {
                        highestPart = o;
                    }
                }
                for (int o = 1; o <= highestPart; o++)
                {
                    if (names.Contains(String.Format("VTS_{0:D2}_{1:D}.VOB", i, o)) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void AddFoundItem(MediaSourceType type, string path)
        {
            // Unknown is never stored. The increment relies on StartScan having seeded the key.
            if (type == MediaSourceType.Unknown)
                return;
            this.Add(new PathEntry(type, path));
            ++FoundTypes[type];
        }

        private void CheckPath(string path)
        {
            // Directories are classified by layout first; anything that is not a listable
            // directory falls through to the extension check below.
            Progress = path;
            {
                string[] subItems = null;
                if (GetDirectoryEntries(path, ref subItems))
                {
                     var subItemNames = subItems.Select(a => Path.GetFileName(a).ToUpper()).ToArray();
                    if (IsValidDVDVideoFolderContent(subItemNames))
                    {
                        AddFoundItem(MediaSourceType.DVD, path);
                        return;
                    }
                    if (IsValidAVCHDFolderContent(subItemNames, path))
                    {
                        AddFoundItem(MediaSourceType.AVCHD, path);
                        return;
                    }
                    else if (IsValidBDFolderContent(subItemNames, path))
                    {
                        AddFoundItem(MediaSourceType.BD, path);
                        return;
                    }
                    else if (IsValidAudioCD(path, subItemNames))
                    {
                        AddFoundItem(MediaSourceType.AudioCD, path);
                    }

                    foreach (string entry in subItems)
                    {
                            CheckPath(entry);
                    }
                    return;
                }
            }
            {
                // The extension is lowercased so MOVIE.MKV matches .mkv. An unmatched extension
                // leaves foundType Unknown and adds nothing.
                string ext = Path.GetExtension(path).ToLower();
                {
                    MediaSourceType foundType = MediaSourceType.Unknown;
                    if (_supportedVideoFormats.Contains(ext))
                    {
                        foundType = MediaSourceType.VideoFile;
                    }
                    else if (_supportedAudioFormats.Contains(ext))
                    {
                        foundType = MediaSourceType.AudioFile;
                    }
                    else if (_supportedMixedFormats.Contains(ext))
                    {
                        // Only VideoFile or AudioFile from MetadataHelper is kept; the checks
                        // below drop any other value.
                        foundType = MetadataHelper.DetermineMediaSourceType(path);
                    }
                    if (foundType == MediaSourceType.VideoFile)
                    {
                        AddFoundItem(MediaSourceType.VideoFile, path);
                        return;
                    }

                    if (foundType == MediaSourceType.AudioFile)
                    {
                        AddFoundItem(MediaSourceType.AudioFile, path);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and fills subItems only for an existing directory that can be listed. A
        /// missing path, a file, or any exception, such as denied access, gives false and leaves
        /// subItems as passed.
        /// </summary>
        private static bool GetDirectoryEntries(string path, ref string[] subItems)
        {
            try
            {
                var attributes = File.GetAttributes(path);
                if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    subItems = Directory.GetFileSystemEntries(path);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
