using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using ImageProcessLib;
using EvdaZa.Extensions;
using Ellemex.Framework.Toolkit;

namespace EvdaZa
{
	/// <summary>
	/// Wraps one native image object opened from a file, stream or COM stream; every member that
	/// touches it locks syncRoot, and a null imageManager means the instance is invalid or
	/// disposed.
	/// </summary>
	public class ImageManager : IDisposable
	{
		public const double DefaultJpegQuality = 0.97;

		/// <summary>
		/// Shared by all instances; stays null when creating the factory fails with a COM error,
		/// and constructors then leave imageManager null rather than throw.
		/// </summary>
		static private readonly INMImageFactory ImageFactory;

		private INMImageManager imageManager;

		static ImageManager()
		{
			EvdaZa.Diagnostics.Trace.SetMark(typeof(ImageManager).FullName + " (.cctor)");
			// Only COM failures are swallowed here so that a missing native component leaves the
			// type usable but invalid; any other exception escapes the static constructor.
			try
			{
				ImageFactory = new ImageProcessLib.ImageFactoryClass();
				INMImageProcessingConfig config = ImageFactory as INMImageProcessingConfig;
				// The flags are set only when the factory exposes the configuration interface.
				if (config != null)
					config.BehaviorFlags = 15;
			}
			catch (Exception ex)
			{
				Trace.Fail("ImageManager constructor: " + ex);
				if (!ex.IsComException())
					throw;
			}
		}

		#region Construction, Destruction

		private static string GetLocalPath(Uri uri)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");

			return uri.LocalPath;
		}

		/// <summary>
		/// The Uri overloads reduce to the string constructor through GetLocalPath, so a null Uri
		/// throws before any file is opened.
		/// </summary>
		public ImageManager(Uri imageUri)
			: this(GetLocalPath(imageUri), null)
		{}
		public ImageManager(Uri imageUri, Func<bool> progressCallback)
			: this(GetLocalPath(imageUri), progressCallback)
		{}
		[SuppressMessage("Microsoft.Design", "CA1057:StringUriOverloadsCallSystemUriOverloads", Justification = "Target is platform component, so we finally need a string.")]
		public ImageManager(String imagePath)
			: this(imagePath, null)
		{}

		/// <summary>
		/// Declared before the constructors that follow, but as an instance field initializer it is
		/// set before any constructor body runs.
		/// </summary>
		private readonly object syncRoot = new object();

		[SuppressMessage("Microsoft.Design", "CA1057:StringUriOverloadsCallSystemUriOverloads", Justification = "Target is platform component, so we finally need a string.")]
		public ImageManager(String imagePath, Func<bool> progressCallback)
		{
			EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");

			if (imagePath == null)
				throw new ArgumentNullException("imagePath");

			if (ImageFactory != null)
			{
				// The adapter owns the file stream opened here and releases it when the using
				// block ends, so the native object must have finished reading by then.
				using (StreamAdapter stream = new StreamAdapter(FileOperations.OpenRead(imagePath), progressCallback))
				{
					try
					{
						imageManager = ImageFactory.OpenJPEGImage(stream, true);
					}
					catch (COMException ce)
					{
						Trace.TraceError("COMException opening image \"{0}\": {1}", imagePath, ce);
						throw;
					}
					catch (SEHException se)
					{
						Trace.TraceError("SEHException opening image \"{0}\": {1}", imagePath, se);
						throw;
					}

					// Only this path records the source format; the stream constructors leave
					// OriginalFormat at its default until a caller sets it.
					OriginalFormat = imageManager.RawFormat;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageManager"/> class.
		/// </summary>
		/// <param name="imageStream">A stream that contains the image data.</param>
		public ImageManager(Stream imageStream)
			: this(imageStream, null)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageManager"/> class.
		/// </summary>
		/// <param name="imageStream">A stream that contains the image data.</param>
		/// <param name="progressCallback">A delegate that is called to indicate progress of image processing.  Return <c>false</c> to cancel.</param>
		public ImageManager(Stream imageStream, Func<bool> progressCallback)
		{
			EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");

			if (imageStream == null)
				throw new ArgumentNullException("imageStream");

			if (ImageFactory != null)
				using (StreamAdapter stream = new StreamAdapter(imageStream, progressCallback))
				{
					// Unlike the path constructor, this one does not set OriginalFormat, so
					// Export() without a format uses whatever value OriginalFormat holds.
					imageManager = ImageFactory.OpenJPEGImage(stream, true);
					stream.DetachOriginal(); // leave caller's stream open!
				}
		}

		public ImageManager(IStream imageStream)
		{
			EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");

			if (imageStream == null)
				throw new ArgumentNullException("imageStream");

			if (ImageFactory != null)
				imageManager = ImageFactory.OpenJPEGImage(imageStream, true);
		}

		/// <summary>
		/// Leaves imageManager null, so an instance built this way reports IsValid false and the
		/// methods that check it throw InvalidOperationException.
		/// </summary>
		protected ImageManager()
		{
			EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");
		}

		#endregion

		#region properties

		public INMImageManager NMImageManager { get { return imageManager; } }
		public ImageProcess_ImageFormat OriginalFormat { get; set; }

		public bool IsValid { get { lock (syncRoot) return imageManager != null; } }

		/// <summary>
		/// Gets the image size in pixels.
		/// </summary>
		public Size ImageSize
		{
			get
			{
				lock (syncRoot)
				{
					Size size = new Size();
					// An invalid instance reports an empty size of 0 x 0 instead of throwing.
					if (imageManager != null)
					{
						size.Width = imageManager.ImageResolution.cx;
						size.Height = imageManager.ImageResolution.cy;
					}
					return size;
				}
			}
		}

		/// <summary>
		/// Gets the number of operations that can be undone.
		/// </summary>
		/// <value>The number of operations that can be undone.</value>
		public int UndoCount { get { lock (syncRoot) return imageManager == null ? 0 : imageManager.OperationList.GetCanUndoCount(); } }
		/// <summary>
		/// Gets the number of operations that can be redone.
		/// </summary>
		/// <value>The number of operations that can be redone.</value>
		public int RedoCount { get { lock (syncRoot) return imageManager == null ? 0 : imageManager.OperationList.GetCanRedoCount(); } }

		#endregion

		#region Methods

		/// <summary>
		/// Creates a thumbnail.
		/// </summary>
		/// <param name="size">The thumbnail size in NxN pixels.</param>
		/// <returns>A <see cref="Stream"/> containing the thumbnail as JPEG image.</returns>
		public Stream CreateThumbnail(int size)
		{
			return CreateThumbnail(size, new MemoryStream());
		}

		/// <summary>
		/// Creates a thumbnail.
		/// </summary>
		/// <param name="width">The width of the thumbnail in pixels.</param>
		/// <param name="height">The height of the thumbnail in pixels.</param>
		/// <returns>A <see cref="Stream"/> containing the thumbnail as JPEG image.</returns>
		public Stream CreateThumbnail(int width, int height)
		{
			return CreateThumbnail(width, height, new MemoryStream());
		}

		/// <summary>
		/// Creates a thumbnail.
		/// </summary>
		/// <param name="size">The thumbnail size in NxN pixels.</param>
		/// <param name="targetStream">A destination stream.</param>
		/// <returns><see cref="targetStream"/></returns>
		public Stream CreateThumbnail(int size, Stream targetStream)
		{
			return CreateThumbnail(size, targetStream, ImageProcess_ImageFormat.ImageProcess_ImageFormat_Jpeg);
		}

		/// <summary>
		/// Creates a thumbnail.
		/// </summary>
		/// <param name="width">The width of the thumbnail in pixels.</param>
		/// <param name="height">The height of the thumbnail in pixels.</param>
		/// <param name="targetStream">A destination stream.</param>
		/// <returns><see cref="targetStream"/></returns>
		public Stream CreateThumbnail(int width, int height, Stream targetStream)
		{
			return CreateThumbnail(width, height, targetStream, ImageProcess_ImageFormat.ImageProcess_ImageFormat_Jpeg);
		}

		/// <summary>
		/// Creates a thumbnail.
		/// </summary>
		/// <param name="size">The thumbnail size in NxN pixels.</param>
		/// <param name="targetStream">A destination stream.</param>
		/// <param name="format">The image format of the thumbnail.</param>
		/// <returns><see cref="targetStream"/></returns>
		public Stream CreateThumbnail(int size, Stream targetStream, ImageProcess_ImageFormat format)
		{
			return CreateThumbnail(size, size, targetStream, format);
		}

		/// <summary>
		/// Creates a thumbnail in a specified image format.
		/// </summary>
		/// <param name="width">The width of the thumbnail in pixels.</param>
		/// <param name="height">The height of the thumbnail in pixels.</param>
		/// <param name="targetStream">A destination stream.</param>
		/// <param name="format">The image format of the thumbnail.</param>
		/// <returns><see cref="targetStream"/></returns>
		public Stream CreateThumbnail(int width, int height, Stream targetStream, ImageProcess_ImageFormat format)
		{
			// Unlike the other methods this one does not check imageManager for null, and
			// targetStream is checked only after it has been written to.
			lock (syncRoot)
			{
				using (StreamAdapter stream = new StreamAdapter(targetStream))
				{
					tagSIZE thumbnailSize = new tagSIZE { cx = width, cy = height };
					imageManager.CreateThumbnail(format, thumbnailSize, 1, 0, 0, stream);
					stream.DetachOriginal(); // leave caller's stream open!
				}
				if (targetStream == null)
					throw new ArgumentNullException("targetStream");
				// Rewound so that callers can read the thumbnail from the start.
				targetStream.Position = 0L;
				return targetStream;
			}
		}

		/// <summary>
		/// Applies an edit operation on the image
		/// </summary>
		/// <param name="operation">The edit operation to process.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="operation"/> is null.</exception>
		/// <exception cref="System.InvalidOperationException">This <see cref="ImageManager"/> is not valid.</exception>
		public void Apply(ImageEditOperation operation)
		{
			lock (syncRoot)
			{
				if (operation == null)
					throw new ArgumentNullException("operation");
				if (imageManager == null)
					throw new InvalidOperationException();

				operation.Apply(imageManager);
			}
		}

		/// <summary>
		/// Gets a preview image including the specified edit operation. The image will be scaled so it fits into the frame defined by the specified <see cref="Size"/>.
		/// </summary>
		/// <param name="operation">An edit operation, never <c>null</c>.</param>
		/// <returns>A <see cref="Stream"/> containing the preview.</returns>
		/// <remarks><paramref name="operation"/> will be exported as JPEG directly into the return stream (for performance reasons).</remarks>
		public Stream Preview(ImageEditOperation operation)
		{
			return Preview(operation, ImageSize);
		}

		/// <summary>
		/// Gets a preview image including the specified edit operation. The image will be scaled so it fits into the frame defined by the specified <see cref="Size"/>.
		/// </summary>
		/// <param name="operation">An edit operation, never <c>null</c>.</param>
		/// <param name="frameSize">The size of the frame the image should fit in.</param>
		/// <returns>A <see cref="Stream"/> containing the preview.</returns>
		/// <remarks><paramref name="operation"/> will be exported as JPEG directly into the return stream (for performance reasons).</remarks>
		public Stream Preview(ImageEditOperation operation, Size frameSize)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				// A non-null operation produces its own preview; the format and scaling then
				// depend on that operation, not on this method.
				if(null != operation)
					return operation.Preview(imageManager, frameSize);

				using (var stream = new StreamAdapter(new MemoryStream()))
				{
					// Without an operation the preview is a bitmap scaled to fit frameSize, and
					// the memory stream is handed to the caller instead of being disposed.
					imageManager.Preview(null, ImageProcess_ImageFormat.ImageProcess_ImageFormat_Bmp, imageManager.CalculateTargetSize(frameSize), stream);
					stream.OriginalStream.Position = 0L;
					return stream.DetachOriginal();
				}
			}
		}

		/// <summary>
		/// Gets a preview image including the specified edit operation. The image will be scaled so it fits into the frame defined by the specified <see cref="Size"/>.
		/// </summary>
		/// <param name="frameSize">The size of the frame the image should fit in.</param>
		/// <param name="targetStream">The target stream.</param>
		/// <param name="asJpeg">Determines whether the image should be exported as JPEG (<c>true</c>) or BMP (<c>false</c>).</param>
		/// <returns>A <see cref="Stream"/> containing the preview.</returns>
		public Stream Preview(Size frameSize, Stream targetStream, bool asJpeg)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				using (var stream = new StreamAdapter(targetStream))
				{
					imageManager.Preview(null, asJpeg ? ImageProcess_ImageFormat.ImageProcess_ImageFormat_Jpeg : ImageProcess_ImageFormat.ImageProcess_ImageFormat_Bmp, imageManager.CalculateTargetSize(frameSize), stream);
					// The caller's stream is detached and returned, so the caller stays
					// responsible for disposing it.
					return stream.DetachOriginal();
				}
			}
		}

		/// <summary>
		/// Gets a preview image, including the specified edit operation. The image will be scaled so it fits into the default image frame.
		/// </summary>
		/// <param name="operation">An edit operation, never <c>null</c>.</param>
		/// <returns></returns>
		public INMImageData PreviewDirect(ImageEditOperation operation)
		{
			return PreviewDirect(operation, ImageSize);
		}

		/// <summary>
		/// Gets a preview image, including the specified edit operation. The image will be scaled so it fits into the frame defined by the specified <see cref="Size"/>.
		/// </summary>
		/// <param name="operation">An edit operation, never <c>null</c>.</param>
		/// <param name="frameSize">The size of the frame the image should fit in.</param>
		/// <returns></returns>
		public INMImageData PreviewDirect(ImageEditOperation operation, Size frameSize)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				if(null != operation)
					return operation.PreviewDirect(imageManager, frameSize);

				// The pixel data comes back as 32bppBGRa, scaled to fit frameSize while keeping
				// the aspect ratio.
				return imageManager.PreviewDirect(null, ImageProcess_PixelFormat.ImageProcess_PixelFormat_32bppBGRa, imageManager.CalculateTargetSize(frameSize));
			}
		}

		public INMImageData PreviewDirectResized(INMImageOperation operation, Size frameSize)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				// Runs when at least one dimension is positive; a frame of 0 x 0 yields null
				// instead of pixels.
				if (frameSize.Width > 1e-07 || frameSize.Height > 1e-07)
				{
					var opFactory = new ImageOperationFactoryClass();

					// Each operation is created by its registered name, and null is returned when
					// the factory cannot supply one.
					var resizeOperation = opFactory.CreateOperation("Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}") as INMImageOperationResize;
					if (resizeOperation == null)
						return null;
					resizeOperation.KeepAspectRatio = true;
					resizeOperation.CropToAspectRatio = true;
					resizeOperation.ResizeMode = ImageProcess_ResizeMode.ImageProcess_ResizeMode_Crop;
					// Fractional frame sizes are truncated toward zero, so a frame of 99.9 x 50.6
					// becomes 99 x 50.
					tagSIZE resizeTargetSize = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
					resizeOperation.Resolution = resizeTargetSize;

					var operationCombination = opFactory.CreateOperation("Image.Operation.Combination.{EDF3BACA-B427-4b78-BC7B-408814E6AF2D}") as INMImageOperationCombination;
					if(null == operationCombination)
						return null;
					// Here the resize runs before the caller's operation; the cropped variant
					// below applies them in the opposite order.
					operationCombination.AddOperation(resizeOperation as INMImageOperation);
					if(null != operation)
						operationCombination.AddOperation(operation);

					var destinationSize = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
					return imageManager.PreviewDirect(operationCombination as INMImageOperation, ImageProcess_PixelFormat.ImageProcess_PixelFormat_32bppBGRa, destinationSize);
				}
				return null;
			}
		}

		public INMImageData PreviewDirectResizedAndCropped(INMImageOperation operation, Size frameSize, Rect cropRectangle)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				if (frameSize.Width > 1e-07 || frameSize.Height > 1e-07)
				{
					var opFactory = new ImageOperationFactoryClass();

					var resizeOperation = opFactory.CreateOperation("Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}") as INMImageOperationResize;
					if (resizeOperation == null)
						return null;
					// The crop rectangle is truncated to whole pixels and limits the source region
					// that the resize reads from.
					var cropResizeRectangle = new tagRECT
					{
						left = (int)cropRectangle.Left,
						top = (int)cropRectangle.Top,
						right = (int)cropRectangle.Right,
						bottom = (int)cropRectangle.Bottom
					};
					resizeOperation.SourceRect = cropResizeRectangle;
					resizeOperation.KeepAspectRatio = true;
					resizeOperation.CropToAspectRatio = true;
					resizeOperation.ResizeMode = ImageProcess_ResizeMode.ImageProcess_ResizeMode_Crop;
					var resizeTargetSize = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
					resizeOperation.Resolution = resizeTargetSize;

					var operationCombination = opFactory.CreateOperation("Image.Operation.Combination.{EDF3BACA-B427-4b78-BC7B-408814E6AF2D}") as INMImageOperationCombination;
					if (null == operationCombination)
						return null;
					// The caller's operation runs first and the crop and resize last, so the crop
					// rectangle refers to the image after that operation.
					if (null != operation)
						operationCombination.AddOperation(operation);
					operationCombination.AddOperation(resizeOperation as INMImageOperation);

					var destinationSize = new tagSIZE { cx = (int)frameSize.Width, cy = (int)frameSize.Height };
					try
					{
						return imageManager.PreviewDirect(operationCombination as INMImageOperation, ImageProcess_PixelFormat.ImageProcess_PixelFormat_32bppBGRa, destinationSize);
					}
					catch (AccessViolationException)
					{
						return null;
					}
				}
				return null;
			}
		}
		
		/// <summary>
		/// Duplicates this ImageManager by writing a bitmap of the current state to a temporary stream, from which a new ImageManager is constructed.
		/// </summary>
		/// <returns>A separate ImageManager instance with the same meta data as this ImageManager.</returns>
		/// <exception cref="System.InvalidOperationException">This ImageManager is invalid.</exception>
		public ImageManager CreateSnapshot()
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				using (var stream = new StreamAdapter(new MemoryStream()))
				{
					imageManager.ExportTo(ImageProcess_ImageFormat.ImageProcess_ImageFormat_Bmp, stream);
					// The buffer is rewound so that the new instance reads the bitmap from its
					// start; the adapter is passed as the COM stream.
					stream.OriginalStream.Position = 0L;
					return new ImageManager((IStream)stream) {OriginalFormat = OriginalFormat};
				}
			}
		}

		/// <summary>
		/// Exports the image in its original format into a new <see cref="Stream"/>.
		/// </summary>
		/// <returns>The new <see cref="Stream"/>.</returns>
		public Stream Export()
		{
			return Export(OriginalFormat);
		}

		/// <summary>
		/// Exports the image in its specified format into a new <see cref="Stream"/>.
		/// </summary>
		/// <param name="format">The image format of the exported image.</param>
		/// <returns>The new <see cref="Stream"/>.</returns>
		public Stream Export(ImageProcess_ImageFormat format)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				using (StreamAdapter stream = new StreamAdapter(new MemoryStream()))
				{
					// The fixed quality only matters for JPEG output; it is set before every
					// export because the option persists on the native object.
					imageManager.Option.JPEGQuality = DefaultJpegQuality;
					imageManager.ExportTo(format, stream);
					stream.OriginalStream.Position = 0L;
					// The buffer is rewound and detached so that it outlives the adapter and
					// reaches the caller positioned at the start.
					return stream.DetachOriginal();
				}
			}
		}

		/// <summary>
		/// Exports the image in its original format into the given <see cref="Stream"/>.
		/// </summary>
		/// <param name="targetStream">An empty <see cref="Stream"/>.</param>
		public void ExportTo(Stream targetStream)
		{
			ExportTo(targetStream, OriginalFormat);
		}

		/// <summary>
		/// Exports the image in its specified format into the given <see cref="Stream"/>.
		/// </summary>
		/// <param name="targetStream">An empty <see cref="Stream"/>.</param>
		/// <param name="format">The image format of the exported image.</param>
		public void ExportTo(Stream targetStream, ImageProcess_ImageFormat format)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				using (StreamAdapter stream = new StreamAdapter(targetStream))
				{
					imageManager.Option.JPEGQuality = DefaultJpegQuality;
					imageManager.ExportTo(format, stream);
					stream.DetachOriginal(); // leave caller's stream open!
				}
			}
		}

		/// <summary>
		/// Exports the image in its specified format into the given <see cref="IStream"/>.
		/// </summary>
		/// <param name="targetStream">An empty <see cref="IStream"/>.</param>
		public void ExportTo(IStream targetStream)
		{
			ExportTo(targetStream, OriginalFormat);
		}

		/// <summary>
		/// Exports the image in its specified format into the given <see cref="IStream"/>.
		/// </summary>
		/// <param name="targetStream">An empty <see cref="IStream"/>.</param>
		/// <param name="format">The image format of the exported image.</param>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		public void ExportTo(IStream targetStream, ImageProcess_ImageFormat format)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				imageManager.Option.JPEGQuality = DefaultJpegQuality;
				imageManager.ExportTo(format, targetStream);
			}
		}

		public void ExportJpegTo(Stream targetStream, double quality)
		{
			ExportJpegTo(targetStream, quality, true);
		}

		public void ExportJpegTo(Stream targetStream, double quality, bool preferLossless)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				using (StreamAdapter stream = new StreamAdapter(targetStream))
				{
					Trace.Fail("Enable the commented code after handover of PTT!");
					Trace.Assert(preferLossless, "Dummy to avoid CA!");

					imageManager.Option.JPEGQuality = quality;
					imageManager.ExportTo(ImageProcess_ImageFormat.ImageProcess_ImageFormat_Jpeg, stream);
					stream.DetachOriginal(); // leave caller's stream open!
				}
			}
		}

		/// <summary>
		/// Undoes the last image operation.
		/// </summary>
		public void Undo(int count)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				imageManager.OperationList.Undo(count);
			}
		}

		/// <summary>
		/// Redoes the last image operation.
		/// </summary>
		public void Redo(int count)
		{
			lock (syncRoot)
			{
				if (imageManager == null)
					throw new InvalidOperationException();

				imageManager.OperationList.Redo(count);
			}
		}

		#endregion // methods

		#region IDisposable impl

		public void Dispose()
		{
			Dispose(true);
			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SuppressFinalize to
			// take this object off the finalization queue
			// and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// The COM object is released whether disposing is true or not, and the reference is nulled
		/// so that a second call does nothing and later calls see an invalid instance.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			lock (syncRoot)
			{
				// Release native resources
				if (imageManager != null)
				{
					// FinalReleaseComObject drops every runtime wrapper reference, so references
					// handed out through NMImageManager become unusable as well.
					if (Marshal.IsComObject(imageManager))
						Marshal.FinalReleaseComObject(imageManager);
					imageManager = null;
				}
			}
		}
		#endregion // IDisposable impl
	}
}
