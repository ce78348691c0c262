// Stand-in for the suite's media library, absent from the first commit: the tags of files.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ellemex.Framework.MediaLibrary
{
    public class Tag
    {
        public long PKTag { get; set; }

        public string TagName { get; set; }

        public int TagType { get; set; }

        /// <summary>
        /// The file's tags become the new ones; its folder tag stays.
        /// </summary>
        public static void UpdateOneFileTag(MediaLibrary mediaLibrary, File file, IEnumerable<string> tags)
        {
            string folderTag = file.Folder != null ? Path.GetFileName(file.Folder.FolderName.TrimEnd('\\', '/')) : null;
            foreach (var row in mediaLibrary.TagRows(file).Where(row => row.Tag != null && row.Tag != folderTag))
                mediaLibrary.Entities.DeleteObject(row);
            foreach (var tag in tags ?? Enumerable.Empty<string>())
                mediaLibrary.AddTag(file, tag);
        }
    }
}
