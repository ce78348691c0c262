/*
 * Turns an image file into 32bppBGRa pixel data for a thumbnail. The file is opened through a COM
 * factory created once in the static constructor. A resize operation is added only when the image
 * is too wide, then an auto-orientation operation, and the pixels are exported. The COM objects
 * for that image are released afterwards, while the resize and orientation operations stay in
 * static fields and are reused by later calls.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ImageProcessLib;
using Ellemex.Framework.Toolkit;

namespace EvdaZa
{
	public static class ThumbnailImageManager
	{
		static private readonly INMImageFactory2 ImageFactory;
		/// <summary>
		/// Holds one resize operation for the most recently requested size; asking for another size
		/// replaces it.
		/// </summary>
		private static INMImageOperation cachedResizeOperation;
		private static int cachedOperationSize;

		private static readonly INMImageOperation AutoOrientation = CreateAutoOrientation();

		static ThumbnailImageManager()
		{
			EvdaZa.Diagnostics.Trace.SetMark(typeof(ThumbnailImageManager).FullName + " (.cctor)");
			try
			{
				// A COM failure is traced and swallowed, which leaves ImageFactory null, so
				// CreateThumbnail returns null; other exceptions escape the type initializer.
				ImageFactory = new ImageProcessLib.ImageFactoryClass();
			}
			catch (System.Exception ex)
			{
				Trace.Fail("ThumbnailImageManager constructor: " + ex);
				if (!ex.IsComException())
					throw;
			}
		}

		/// <summary>
		/// Creates a thumbnail.
		/// </summary>
		/// <param name="imagePath">Path of an image.</param>
		/// <param name="thumbnailSize">The thumbnail size.</param>
		/// <returns>A <see cref="INMImageData">direct access to pixels</see> containing the thumbnail as 32bppBGRa image.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		[SuppressMessage("Microsoft.Interoperability", "CA1406:AvoidInt64ArgumentsForCharacterCounts")]
		public static INMImageData CreateThumbnail(string imagePath, int thumbnailSize)
		{
			if (imagePath == null)
				throw new System.ArgumentNullException("imagePath");

			if (ImageFactory != null)
			{
				INMImageManager image = null;
				INMImageOperationList operationList = null;
				try
				{
					int format;
					ImageFactory.OpenImage(imagePath, null, 6, out format, out image);

					operationList = image.OperationList;
					// Only the width is compared, so a narrow but tall image is exported at its
					// full size.
					if (image.ImageResolution.cx > thumbnailSize)
					{
						INMImageOperation resizeOperation = CreateResizeOperation(thumbnailSize);
						operationList.AddOperation(resizeOperation);
					}
					operationList.AddOperation(AutoOrientation);

					return image.ExportDirect(ImageProcess_PixelFormat.ImageProcess_PixelFormat_32bppBGRa);
				}
				catch (System.Exception ex)
				{
					// COM and SEH errors are logged and lead to the null return below; anything
					// else is rethrown.
					if (!ex.IsComException() && !(ex is SEHException))
						throw;
					else
						Trace.TraceError("CreateThumbnail error: {0}", ex.Message);
				}
				finally
				{
					// Runs on every exit path; the cached operations are not released here because
					// later calls reuse them.
					if (operationList != null && Marshal.IsComObject(operationList))
						Marshal.ReleaseComObject(operationList);
					if (image != null && Marshal.IsComObject(image))
						Marshal.ReleaseComObject(image);
				}
			}
			return null;
		}

		private static INMImageOperation CreateResizeOperation(int size)
		{
			// Example: requests for 96, 96 and then 128 build the operation twice; the second 96
			// request reuses the cached one.
			if (cachedOperationSize != size)
			{
				var resize = (INMImageOperationResize)ImageEditOperation.OperationFactory.CreateOperation("Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}");
				resize.KeepAspectRatio = true;
				resize.CropToAspectRatio = true;
				resize.ResizeMode = ImageProcess_ResizeMode.ImageProcess_ResizeMode_MaximumSize;
				resize.Resolution = new tagSIZE {cx = size, cy = size};
				cachedResizeOperation = (INMImageOperation)resize;
				cachedOperationSize = size;
			}
			return cachedResizeOperation;
		}

		private static INMImageOperation CreateAutoOrientation()
		{
			var operation = (INMImageOperationOrientation)ImageEditOperation.OperationFactory.CreateOperation("Image.Operation.Orientation.{B3EC005C-959C-4cca-9048-592F02F82D0E}");
			operation.AutoOrientation = true;
			operation.Lossless = false;
			return (INMImageOperation)operation;
		}
	}
}
