// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageManager: one opened image (decoded by System.Drawing) with its operation list (it is its own
// OperationList, with undo and redo) and its export options (its own Option). Nothing is rendered
// until an export, a preview or a thumbnail asks for it: then the operations in force run on a copy
// of the image, which is scaled to the size asked for and encoded (JPEG at JPEGQuality, or BMP)
// into the target stream. EXIF data is never carried over. The direct preview and export hand out
// image data without pixels (see NMImageData).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace ImageProcessLib
{
    public class NMImageManager : INMImageManager, INMImageOperationList, INMImageOption
    {
        private const int OrientationPropertyId = 0x0112;
        private readonly Bitmap image;
        private readonly int exifOrientation = 1;
        private readonly List<INMImageOperation> operations = new List<INMImageOperation>();
        private int applied;

        internal NMImageManager(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            using (var decoded = Image.FromStream(stream))
            {
                RawFormat = decoded.RawFormat.Equals(ImageFormat.Jpeg) ? ImageProcess_ImageFormat.ImageProcess_ImageFormat_Jpeg : ImageProcess_ImageFormat.ImageProcess_ImageFormat_Bmp;
                if (Array.IndexOf(decoded.PropertyIdList, OrientationPropertyId) >= 0)
                    exifOrientation = BitConverter.ToUInt16(decoded.GetPropertyItem(OrientationPropertyId).Value, 0);
                image = new Bitmap(decoded);
            }
            JPEGQuality = 0.9;
        }

        public ImageProcess_ImageFormat RawFormat { get; private set; }

        public tagSIZE ImageResolution
        {
            get { return new tagSIZE { cx = image.Width, cy = image.Height }; }
        }

        public INMImageOperationList OperationList
        {
            get { return this; }
        }

        public INMImageOption Option
        {
            get { return this; }
        }

        public double JPEGQuality { get; set; }

        public bool AllowExifDataTransfer { get; set; }

        public void AddOperation(INMImageOperation operation)
        {
            operations.RemoveRange(applied, operations.Count - applied);
            operations.Add(operation);
            applied++;
        }

        public int GetCanUndoCount()
        {
            return applied;
        }

        public int GetCanRedoCount()
        {
            return operations.Count - applied;
        }

        public void Undo(int count)
        {
            applied = Math.Max(0, applied - count);
        }

        public void Redo(int count)
        {
            applied = Math.Min(operations.Count, applied + count);
        }

        public void CreateThumbnail(ImageProcess_ImageFormat format, tagSIZE size, int flags, int reserved1, int reserved2, IStream target)
        {
            Preview(null, format, size, target);
        }

        /// <summary>
        /// The image with the operations and the given one, fitted into the size (as it is when the
        /// size is empty).
        /// </summary>
        public void Preview(INMImageOperation operation, ImageProcess_ImageFormat format, tagSIZE size, IStream target)
        {
            using (var result = Render(operation, size))
                Encode(result, format, target);
        }

        public INMImageData PreviewDirect(INMImageOperation operation, ImageProcess_PixelFormat pixelFormat, tagSIZE size)
        {
            return new NMImageData();
        }

        public void ExportTo(ImageProcess_ImageFormat format, IStream target)
        {
            Preview(null, format, default(tagSIZE), target);
        }

        public INMImageData ExportDirect(ImageProcess_PixelFormat pixelFormat)
        {
            return new NMImageData();
        }

        private Bitmap Render(INMImageOperation operation, tagSIZE size)
        {
            var all = new NMImageOperationCombination();
            foreach (var item in operations.GetRange(0, applied))
                all.AddOperation(item);
            if (operation != null)
                all.AddOperation(operation);
            var result = all.Apply(image, exifOrientation);
            if (size.cx > 0 && size.cy > 0)
            {
                double scale = Math.Min((double)size.cx / result.Width, (double)size.cy / result.Height);
                var fitted = NMImageOperation.Scale(result, new Rectangle(0, 0, result.Width, result.Height), (int)Math.Round(result.Width * scale), (int)Math.Round(result.Height * scale));
                if (result != image)
                    result.Dispose();
                return fitted;
            }
            return result == image ? new Bitmap(image) : result;
        }

        private void Encode(Bitmap result, ImageProcess_ImageFormat format, IStream target)
        {
            using (var buffer = new MemoryStream())
            {
                if (format == ImageProcess_ImageFormat.ImageProcess_ImageFormat_Jpeg)
                {
                    var codec = Array.Find(ImageCodecInfo.GetImageEncoders(), item => item.FormatID == ImageFormat.Jpeg.Guid);
                    using (var parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Round(JPEGQuality * 100));
                        result.Save(buffer, codec, parameters);
                    }
                }
                else
                {
                    result.Save(buffer, ImageFormat.Bmp);
                }
                var data = buffer.ToArray();
                target.Write(data, data.Length, IntPtr.Zero);
            }
        }
    }
}
