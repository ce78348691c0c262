using System;
using System.Windows;
using ImageProcessLib;

namespace EvdaZa.Extensions
{
	public static class ImageManagerExtensions
	{
		/// <summary>
		/// Calculates the size an image of <see cref="ImageManager.ImageSize"/> gets when scaled to fit the given frame.
		/// </summary>
		/// <param name="imageManager">An <see cref="ImageManager"/>.</param>
		/// <param name="frameEdgeLength">The maximum edge length of the target frame for the image.</param>
		/// <returns>The scaled size.</returns>
		public static tagSIZE CalculateTargetSize(this INMImageManager imageManager, int frameEdgeLength)
		{
			return CalculateTargetSize(imageManager, new Size(frameEdgeLength, frameEdgeLength));
		}

		/// <summary>
		/// Calculates the size an image of <see cref="ImageManager.ImageSize"/> gets when scaled to fit the given frame.
		/// </summary>
		/// <param name="imageManager">An <see cref="ImageManager"/>.</param>
		/// <param name="frameSize">The target frame for the image.</param>
		/// <returns>The scaled size.</returns>
		public static tagSIZE CalculateTargetSize(this INMImageManager imageManager, Size frameSize)
		{
			if (imageManager == null)
				throw new InvalidOperationException();
			// An empty frame is logged and gives a 0 x 0 result instead of throwing.
			if (frameSize.HasEmptyArea())
			{
				System.Diagnostics.Trace.TraceError("The frame size was empty");
				return new tagSIZE { cx = 0, cy = 0 };
			}

			var imageSize = imageManager.ImageResolution;
			// The smaller ratio makes both edges fit: 4000 x 3000 in a 400 x 400 frame gives a
			// scale of 0.1 and a result of 400 x 300.
			var scale = Math.Min(frameSize.Width / imageSize.cx, frameSize.Height / imageSize.cy);
			return new tagSIZE { cx = (int)(imageSize.cx * scale), cy = (int)(imageSize.cy * scale) };
		}

		/// <summary>
		/// Finds the largest integer divisor, no larger than the ceiling ratio, that divides both
		/// edges exactly, so the display size stays whole: 4000 x 3000 on 300 wide gives ceiling
		/// 14, then 10 is the first that divides both, giving 400 x 300.
		/// </summary>
		public static Size CalculateDisplaySize(this ImageManager imageManager, double imageDisplayWidth, double imageDisplayHeight)
		{
			if (imageManager == null)
				throw new ArgumentNullException("imageManager");

			double width;
			double height;
			double scale;

			Size imageSize = imageManager.ImageSize;

			width = (double)imageSize.Width;
			height = (double)imageManager.ImageSize.Height;

			scale = (width > height) ? Math.Ceiling(width / imageDisplayWidth) : Math.Ceiling(height / imageDisplayHeight);

			//Uses the max possible scale factor
			while (((width % scale) != 0) || ((height % scale) != 0))
				scale--;

			return new Size(width / scale, height / scale);
		}
	}
}
