// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ImageProvider: images for the views: a bitmap loaded from a file or pack URI (frozen, so any
// thread may use it; null when it cannot be read), and the blank thumbnail shown when an item has
// none.

using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Elnolin.Sdk.ViewModels
{
    public static class ImageProvider
    {
        private static readonly ImageSource defaultThumbnail = CreateDefaultThumbnail();

        public static ImageSource DefaultThumbnail
        {
            get { return defaultThumbnail; }
        }

        public static BitmapImage CreateImageSource(Uri uri, bool delayCreation)
        {
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                if (delayCreation)
                {
                    image.CreateOptions = BitmapCreateOptions.DelayCreation;
                }

                image.UriSource = uri;
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static ImageSource CreateDefaultThumbnail()
        {
            var image = BitmapSource.Create(1, 1, 96, 96, PixelFormats.Gray8, null, new byte[] { 0 }, 1);
            image.Freeze();
            return image;
        }
    }
}
