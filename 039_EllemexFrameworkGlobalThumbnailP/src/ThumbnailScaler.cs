using System.IO;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Scales an image file (a user's thumbnail) to a thumbnail size and writes it as JPEG.
    /// </summary>
    internal static class ThumbnailScaler
    {
        public static void Scale(string sourceFile, string targetFile, int sizeInPixel)
        {
            using (ImageManager image = new ImageManager(sourceFile, null))
            {
                image.Init();
                image.AutoOrientate();
                image.Resize(sizeInPixel);
                using (Stream jpeg = image.ExportToJpeg())
                using (FileStream file = new FileStream(targetFile, FileMode.Create, FileAccess.Write))
                {
                    jpeg.CopyTo(file);
                }
            }
        }
    }
}
