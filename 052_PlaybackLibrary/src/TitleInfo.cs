using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PlaybackLibrary
{
    /// <summary>
    /// A title of a disc: its name, whether it is hidden, and the names of its chapters.
    /// </summary>
    public class TitleInfo
    {
        private ReadOnlyCollection<string> chapters = new ReadOnlyCollection<string>(new List<string>());

        public string TitleName { get; set; }

        public bool IsHidden { get; set; }

        /// <summary>
        /// Gets the chapter names; a title without chapters has an empty list.
        /// </summary>
        public ReadOnlyCollection<string> Chapters
        {
            get { return chapters; }
        }

        /// <summary>
        /// Replaces the chapter names with a copy of the given ones.
        /// </summary>
        public void ReplaceChapters(IEnumerable<string> chapterNames)
        {
            chapters = new List<string>(chapterNames).AsReadOnly();
        }
    }
}
