/*
 * Wraps a COM image-processing engine to open one image, queue orientation and resize operations
 * on it, and export the result as an in-memory JPEG. One static factory is shared by all
 * instances. Each instance takes its input either from a caller's stream or from a file opened
 * with a short retry loop. Init wraps that input in a StreamAdapter and opens the image. Callers
 * must run Init before Resize, AutoOrientate, Apply or ExportToJpeg, because those use the image
 * manager that Init creates, and must Dispose the instance to release the COM object and the
 * stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using ImageProcessLib;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.SmmBasics;
using System.Diagnostics;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal class ImageManager : IDisposable
    {
        /// <summary>
        /// This factory is shared by every instance. It stays null when creating the COM class
        /// fails with a COM exception, and then Init opens nothing.
        /// </summary>
        private static INMImageFactory2 imageFactory;
        private INMImageManager imageManager;
        /// <summary>
        /// Counts the Init calls that still open their image under lockTwice. Each such call lowers
        /// it by one, so with the start value 2 the first two opens are serialized and later ones
        /// run without the lock.
        /// </summary>
        private static int lockCount = 2;
        readonly private static object lockTwice = new object();
        readonly private string imagePath;
        readonly private Stream imageStream;
        readonly private Func<bool> progressCallback;

        private StreamAdapter stream;

        static ImageManager()
        {
            try
            {
                imageFactory = new ImageFactoryClass();
            }
            catch (Exception ex)
            {
                // Only COM errors are tolerated here, leaving the factory null. Any other
                // exception is rethrown out of the type initializer.
                if (!ex.IsComException())
                {
                    throw;
                }
            }
        }

        private static string GetLocalPath(Uri uri)
        {
            if (uri == null)
            {
                throw new System.ArgumentNullException("uri");
            }

            return uri.LocalPath;
        }

        /// <summary>
        /// GetLocalPath runs before the chained constructor, so a null Uri throws
        /// ArgumentNullException. This path uses no progress callback.
        /// </summary>
        public ImageManager(Uri imageUri) : this(GetLocalPath(imageUri), null)
        {
        }

        ImageOperationFactory iof = new ImageOperationFactoryClass();
        /// <summary>
        /// This value is passed to StreamAdapter only for caller-supplied streams. The path
        /// constructors leave it true.
        /// </summary>
        readonly bool closeInput = true;

        public ImageManager(System.IO.Stream imageStream, bool closeInput)
        {
            if (imageStream == null) throw new ArgumentNullException("imageStream");
            this.imageStream = imageStream;
            this.closeInput = closeInput;
        }
        
        public ImageManager(string imagePath, Func<bool> progressCallback)
        {
            if (imagePath == null)
            {
                throw new System.ArgumentNullException("imagePath");
            }
            this.imagePath = imagePath;
            this.progressCallback = progressCallback;
        }

        public void Init()
        {
            if (imageFactory != null)
            {
                // A caller's stream is wrapped with the closeInput choice. Otherwise the file is
                // opened for reading with retries and wrapped together with the progress callback.
                if (imageStream != null) stream = new StreamAdapter(imageStream, closeInput);
                else stream = new StreamAdapter(FileOperationsOpenRead(imagePath), progressCallback);
                try
                {
                    int used = 0;
                    if (lockCount > 0)
                    {
                        lock (lockTwice)
                        {
                            lockCount--;
                            imageFactory.OpenImage(null, stream, 0, out used, out imageManager);
                        }
                    }
                    else
                    {
                        imageFactory.OpenImage(null, stream, 0, out used, out imageManager);
                    }
                }
                catch (Exception e)
                {
                    // The path is null when the instance was built from a stream, hence the
                    // placeholder.
                    Trace.TraceError("Exception opening image[" + (imagePath ?? "(null)") + "]: " + e.Message);
                    throw;
                }
            }
        }

        public void Resize(int sizeInPixel)
        {
            INMImageOperationResize imageOperationResize = iof.CreateOperation("Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}") as INMImageOperationResize;

            imageOperationResize.KeepAspectRatio = true;
            // Both sides get the same value, so sizeInPixel 160 asks for a 160 by 160 target, with
            // aspect ratio kept and cropping enabled.
            imageOperationResize.Resolution = new tagSIZE { cx = sizeInPixel, cy = sizeInPixel };
            imageOperationResize.CropToAspectRatio = true;
            imageOperationResize.ResizeMode = ImageProcess_ResizeMode.ImageProcess_ResizeMode_MixAndScale;
            INMImageOperation imageOperation = imageOperationResize as INMImageOperation;
            Apply(imageOperation);
        }

        /// <summary>
        /// Orientation operation
        /// </summary>
        public void AutoOrientate()
        {
            INMImageOperationOrientation imageOperationOrientation = iof.CreateOperation("Image.Operation.Orientation.{B3EC005C-959C-4cca-9048-592F02F82D0E}") as INMImageOperationOrientation;

            imageOperationOrientation.AutoOrientation = true;
            imageOperationOrientation.Lossless = false;

            Apply(imageOperationOrientation as INMImageOperation);
        }

        public void Apply(INMImageOperation imageOperation)
        {
            // imageManager is set only in Init, so Init must run first. Operations are added in
            // the order of the calls, for example AutoOrientate then Resize.
            INMImageOperationList imageOperationList = this.imageManager as INMImageOperationList;
            imageOperationList.AddOperation(imageOperation);
        }

        public System.IO.Stream ExportToJpeg()
        {
            MemoryStreamOnStreamAdapter memStream = new MemoryStreamOnStreamAdapter();
            // JPEG Options
            INMImageOption imageOption = this.imageManager as INMImageOption;
            imageOption.JPEGQuality = 0.8;
            imageOption.AllowExifDataTransfer = false;
            // Quality 0.8 and no EXIF transfer are set on the manager before the export writes
            // into the memory stream's adapter.
            imageManager.ExportTo(ImageProcess_ImageFormat.ImageProcess_ImageFormat_Jpeg, memStream.StreamAdapter);
            // Rewinding lets the caller read the JPEG from its first byte. The caller owns the
            // returned stream.
            memStream.Seek(0, System.IO.SeekOrigin.Begin);
            return memStream;
        }

        /// <summary>
        /// Opens a file for reading, retrying with a delay in case of an IOException.
        /// </summary>
        /// <param name="fileName">Name of the file to open.</param>
        /// <returns>The opened file stream.</returns>
        private static FileStream FileOperationsOpenRead(string fileName)
        {
            // FileShare.Read | FileShare.Delete lets other readers open the file and lets it be
            // deleted or renamed while it is open.
            return FileOperationsOpen(fileName, FileMode.Open, FileAccess.Read,
                FileShare.Read | FileShare.Delete);
        }

        private static FileStream FileOperationsOpenFile(string fileName, FileMode mode,
            FileAccess access, FileShare share)
        {
            return new FileStream(fileName, mode, access, share);
        }

        private static TimeSpan Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
        static TimeSpan timeout = TimeSpan.FromSeconds(1);

        private static FileStream FileOperationsOpen(string fileName, FileMode mode, FileAccess access, FileShare share)
        {
            // With the one-second Timeout and 100 ms sleeps, this gives roughly ten further
            // attempts before the last IOException is rethrown.
            DateTime end = DateTime.Now + Timeout;

            // Try until the defined timespan has elapsed.
            while (true)
            {
                FileStream stream;
                try
                {
                    // Try to open the file.
                    stream = FileOperationsOpenFile(fileName, mode, access, share);
                }
                catch (IOException ioe)
                {
                    // Only an exception of exactly type IOException is retried. Every derived type
                    // is rethrown immediately.
                    if (ioe.GetType().IsSubclassOf(typeof(IOException)))
                    {
                        // If the file was not found or its name was wrong we dont have to wait for it.
                        // If the path was too long, it runs into the same exception.
                        throw;
                    }

                    if (DateTime.Now > end)
                    {
                        // Timeout elapsed.
                        throw;
                    }

                    // This is never true for the opens made in this class, because
                    // FileOperationsOpenRead always passes FileAccess.Read.
                    if ((access != FileAccess.Read) && FileOperationsIsLocalFileReadOnly(fileName))
                    {
                        // A write access was requested but the local file is read only.
                        throw;
                    }

                    Thread.Sleep(100);
                    continue;
                }

                return stream;
            }

        }

        private static bool FileOperationsIsLocalFileReadOnly(string fileName)
        {
            try
            {
                // Either the ReadOnly or the System attribute counts as read-only. IO-related
                // failures while reading the attributes give false.
                FileAttributes lockAttributes = FileAttributes.ReadOnly | FileAttributes.System;
                return (File.GetAttributes(fileName) & lockAttributes) != 0;
            }
            catch (Exception e)
            {
                if (!e.IsIORelatedException())
                {
                    throw;
                }
            }
            return false;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // FinalReleaseComObject drops all runtime references to the COM object at once. Both
            // fields are nulled, so a second Dispose does nothing.
            if (imageManager != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(imageManager))
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(imageManager);
                imageManager = null;
            }
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }

        #endregion
    }

}
