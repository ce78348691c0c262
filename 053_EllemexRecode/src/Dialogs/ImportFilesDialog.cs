/*
 * Wraps the Microsoft.Win32 OpenFileDialog so the user can multi-select existing files, building
 * the filter list from the FileFilter flags set in Filter. Callers set Filter, FilterIndex and
 * InitialDirectory, then call Show. Only a confirmed dialog fills Files and returns true. The
 * audio and video entries list the extensions supplied by ImportPathScanner.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    class ImportFilesDialog
    {
        /// <summary>
        /// Flags, so Filter can combine several entries; FilterIndex holds a single flag, which
        /// Show turns into a position in the list.
        /// </summary>
        [System.Flags]
        public enum FileFilter
        {
            Any = 1,
            AudioFiles = 2,
            VideoFiles = 4,
        }

        public IEnumerable<string> Files { get; protected set; }

        public string InitialDirectory { get; set; }

        public FileFilter Filter { get; set; }

        public FileFilter FilterIndex { get; set; }

        public ImportFilesDialog()
        {
            Filter = FileFilter.Any;
            FilterIndex = 0;
        }

        public bool Show()
        {
            int filterIndex = 1;
            // Numbers the selected flags 1, 2, 3 in ascending value order, the same order in which
            // the filter segments are appended below, so FilterIndex lands on its own segment. For
            // example, Filter = Any | VideoFiles gives Any→1 and VideoFiles→2, so FilterIndex =
            // VideoFiles selects entry 2.
            Dictionary<FileFilter, int> FilterMap = new Dictionary<FileFilter, int>();
            {
                int curr = 0;
                foreach (FileFilter flag in System.Enum.GetValues(typeof(FileFilter)))
                {
                    if ((Filter & flag) != 0)
                    {
                        FilterMap[flag] = ++curr;
                    }
                }
                FilterMap.TryGetValue(FilterIndex, out filterIndex);
            }

            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.DefaultExt = ".*";

            string filterString = string.Empty;
            if ((Filter & FileFilter.Any) != 0)
            {
                filterString = StringLoader.LoadString("idsAllFilesFilter");
            }
            if ((Filter & FileFilter.AudioFiles) != 0)
            {
                // A '|' is added only when a segment already precedes this one, so the filter
                // string never starts with a separator.
                filterString += (string.IsNullOrEmpty(filterString) ? "" : "|") + MakeFilterString("idsAudioFilesFilter", ImportPathScanner.SupportedAudioExtensions);
            }
            if ((Filter & FileFilter.VideoFiles) != 0)
            {
                filterString += (string.IsNullOrEmpty(filterString) ? "" : "|") + MakeFilterString("idsVideoFilesFilter", ImportPathScanner.SupportedVideoExtensions);
            }

            openFileDlg.InitialDirectory = InitialDirectory;
            openFileDlg.Filter = filterString;
            openFileDlg.FilterIndex = filterIndex;
            openFileDlg.CheckPathExists = true;
            openFileDlg.CheckFileExists = true;
            openFileDlg.Multiselect = true;

            bool? ret = openFileDlg.ShowDialog();
            // ShowDialog returns a nullable bool and only an explicit true counts; on any other
            // result Files keeps its previous value.
            if ((ret != null) && (ret.Value == true))
            {
                Files = openFileDlg.FileNames;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the localized format string: {0} receives the extensions joined by spaces and {1}
        /// the same extensions joined by semicolons, the separator OpenFileDialog uses inside one
        /// pattern. For example, ".mp3" and ".wav" give "*.mp3 *.wav" and "*.mp3;*.wav".
        /// </summary>
        private static string MakeFilterString(string filterString, IEnumerable <string> extensions)
        {
            string filters = StringLoader.LoadString(filterString);
            string exts = string.Empty;
            string extsWithWildcard = string.Empty;

            foreach (string ext in extensions)
            {
                if (!string.IsNullOrEmpty(exts))
                {
                    exts += " ";
                }

                exts += "*" + ext;
                
                if (!string.IsNullOrEmpty(extsWithWildcard))
                {
                    extsWithWildcard += ";";
                }
                
                extsWithWildcard += "*" + ext;
            }

            return string.Format(filters, exts, extsWithWildcard);
        }
    }
}
