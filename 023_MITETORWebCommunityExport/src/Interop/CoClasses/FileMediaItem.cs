/*
 * Carries one file to export across the COM boundary: its name, title, description, a COM stream
 * thumbnail and a duration, plus a flag for whether it needs transcoding.
 */
using System.Runtime.InteropServices;
using MITETOR.WebCommunity.Export.Interop.Interfaces;

namespace MITETOR.WebCommunity.Export.Interop.CoClasses
{
    [ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Guid("f11dbf05-797d-41fd-8a65-b412927c7175")]
    public class FileMediaItem : IFileMediaItem
    {
        /// <summary>
        /// A public parameterless constructor lets COM clients create the object. It leaves the
        /// strings and thumbnail null, Duration zero and NeedsTranscoding false.
        /// </summary>
        public FileMediaItem()
        {
        }

        public FileMediaItem(string fileName, string title, string description,
                             System.Runtime.InteropServices.ComTypes.IStream thumbnail, long duration)
        {
            FileName = fileName;
            Title = title;
            Description = description;
            Thumbnail = thumbnail;
            Duration = duration;
            NeedsTranscoding = false;
        }

        public string FileName { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public System.Runtime.InteropServices.ComTypes.IStream Thumbnail { get; set; }

        public long Duration { get; set; }

        /// <summary>
        /// The full constructor sets this to false. It remains writable so the value can change
        /// later.
        /// </summary>
        public bool NeedsTranscoding { get; set; }
    }
}
