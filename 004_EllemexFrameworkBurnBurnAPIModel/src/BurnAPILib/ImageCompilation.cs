// Stands in for the native burn engine (BurnAPILib.ImageCompilation): an image file read as one data
// track of its size. There is no CD-Text, and the media type is the smallest disc family the image
// fits on.
namespace BurnAPILib
{
    using System.Collections.Generic;

    public class ImageCompilation : Compilation, IImageCompilation
    {
        // Sectors of a 700 MB CD and of a single layer DVD.
        private const long CDSectors = 359846;
        private const long DVDSectors = 2295104;

        private string imageFileName;

        public void SetImageFilename(string ImageFileName)
        {
            imageFileName = ImageFileName;
        }

        public void GetCDTextDiscInformation(out string Artist, out string Title)
        {
            Artist = Title = "";
        }

        public void GetCDTextTrackInformation(uint TrackIndex, out string Artist, out string Title)
        {
            Artist = Title = "";
        }

        public BurnAPIMediaType[] GetMediaType()
        {
            long sectors = GetSize();
            if (sectors <= CDSectors)
                return new[] { BurnAPIMediaType.BurnAPI_MT_CD_ROM };
            if (sectors <= DVDSectors)
                return new[] { BurnAPIMediaType.BurnAPI_MT_DVD_ROM };
            return new[] { BurnAPIMediaType.BurnAPI_MT_BD_ROM };
        }

        internal override IList<string> SourceFiles
        {
            get { return string.IsNullOrEmpty(imageFileName) ? new string[0] : new[] { imageFileName }; }
        }
    }
}
