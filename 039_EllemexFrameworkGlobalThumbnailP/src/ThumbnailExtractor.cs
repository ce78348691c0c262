using System;
using System.IO;
using Ellemex.Framework.SmmBasics;
using NMDataServicesLib;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Makes the thumbnails of one source through the imaging component: each size is oriented,
    /// scaled and encoded as JPEG, then written to its file or to a slot of its data file.
    /// Failures are thrown; ThumbnailProviderBase.ExtractThumbnail turns them into a result.
    /// </summary>
    internal static class ThumbnailExtractor
    {
        public static ExtractionResultData ExtractThumbnail(ExtractThumbnailInvokeData invokeData)
        {
            if (invokeData == null)
            {
                throw new ArgumentNullException("invokeData");
            }
            ExtractionResultData result = new ExtractionResultData();
            Uri source = new Uri(invokeData.SourceUri);
            foreach (ThumbnailFileAndSize target in invokeData.FilesAndSizes)
            {
                if (target.ThumbnailFile == null && target.StorageSlots == null)
                {
                    continue;
                }
                using (Stream jpeg = Render(source, target.SizeInPixels))
                {
                    target.StoredSize = jpeg.Length;
                    if (target.ThumbnailFile != null)
                    {
                        using (FileStream file = new FileStream(target.ThumbnailFile, FileMode.Create, FileAccess.Write))
                        {
                            jpeg.CopyTo(file);
                        }
                    }
                    else
                    {
                        StorageSlot slot;
                        using (Stream s = ThumbnailTarget.GetStorageStream(target.StorageSlots, jpeg.Length, invokeData.SourceHash, out slot))
                        {
                            jpeg.CopyTo(s);
                        }
                        result.Add(slot);
                    }
                }
            }
            return result;
        }

        private static Stream Render(Uri source, int sizeInPixel)
        {
            // A local file is read directly; any other source through its NMDataServices stream.
            ImageManager image = source.IsFile
                ? new ImageManager(source)
                : new ImageManager(new ComStreamAdapter(UriAccessFactory.OpenUriAs<INMDSCreateStream>(source).CreateStream()), true);
            using (image)
            {
                image.Init();
                image.AutoOrientate();
                image.Resize(sizeInPixel);
                return image.ExportToJpeg();
            }
        }
    }
}
