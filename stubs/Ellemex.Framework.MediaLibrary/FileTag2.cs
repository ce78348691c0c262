// Stand-in for the suite's media library, absent from the first commit: a tag row of a file
// (PrimaryKey: the file's key), with the flags the tag parsers set once they have read the file.
// Rows of the tag index (KeyType NormalTag) hold a tag's key as PrimaryKey and the number of its
// files as KeyNumber. GetAllFileKeysOfTag / GetAllTagKeysOfFiles look the files of a tag and the
// tags of files up through the tag names of the file rows (null when there is nothing to look up).
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.MediaLibrary
{
    public class FileTag2
    {
        public long PrimaryKey { get; set; }

        public int KeyType { get; set; }

        public string Tag { get; set; }

        public bool? IsFolderTagParsed { get; set; }

        public bool IsUserTagParsed { get; set; }

        public long KeyNumber { get; set; }

        public static IList<int> GetAllFileKeysOfTag(Entities entities, long tagKey)
        {
            var tag = entities.Tag.FirstOrDefault(item => item.PKTag == tagKey);
            if (tag == null)
                return null;
            return entities.FileTag2.Where(row => row.KeyType == FileTagKeyType_Old.Predefined && row.Tag == tag.TagName)
                .Select(row => (int)row.PrimaryKey).Distinct().ToList();
        }

        public static IList<int> GetAllTagKeysOfFiles(MediaLibrary mediaLibrary, IEnumerable<long> files)
        {
            var fileKeys = files.ToList();
            if (fileKeys.Count == 0)
                return null;
            var names = mediaLibrary.Entities.FileTag2.Where(row => row.KeyType == FileTagKeyType_Old.Predefined && fileKeys.Contains(row.PrimaryKey))
                .Select(row => row.Tag).Distinct().ToList();
            return mediaLibrary.Entities.Tag.Where(tag => names.Contains(tag.TagName)).Select(tag => (int)tag.PKTag).ToList();
        }
    }
}
