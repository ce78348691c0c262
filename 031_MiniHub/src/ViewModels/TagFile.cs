namespace MiniHub.ViewModels
{
    using System.Collections.Generic;

    /// <summary>
    /// A file with one of its tags (TagKey); grouped by file, Tags holds all of them.
    /// </summary>
    public class TagFile
    {
        public TagFile()
        {
            Tags = new List<long>();
        }

        public TagFile(TagFile source)
            : this()
        {
            FileKey = source.FileKey;
            TagKey = source.TagKey;
        }

        public long FileKey { get; set; }

        public long TagKey { get; set; }

        public List<long> Tags { get; private set; }
    }
}
