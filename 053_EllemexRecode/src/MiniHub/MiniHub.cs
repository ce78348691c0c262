using System;
using System.Collections.Generic;
using System.Globalization;

namespace MiniHub
{
    /// <summary>
    /// This class holds the filenames added to MediaBrowser.
    /// </summary>
    public class FilesAddedEventArgs : EventArgs
    {
        public IList<string> FileNames { get; private set; }
        public FilesAddedEventArgs(IList<string> fileNames)
        {
            FileNames = fileNames;
        }
    }

    /// <summary>
    /// This class holds the collection key added to MediaBrowser.
    /// </summary>
    public class KeysAddedEventArgs : EventArgs
    {
        public IList<long> Keys { get; private set; }
        /// <summary>
        /// Strings that are not invariant-culture integers are skipped; null throws.
        /// </summary>
        public KeysAddedEventArgs(IEnumerable<string> keys)
        {
            if (keys == null)
                throw new ArgumentNullException("keys");

            Keys = new List<long>();

            long key;
            foreach (var keystring in keys)
            {
                if (long.TryParse(keystring, NumberStyles.Integer, CultureInfo.InvariantCulture, out key))
                {
                    Keys.Add(key);
                }
            }
        }
    }
}
