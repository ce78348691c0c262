using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ellemex.Vision.CyvoTor.Localization
{
    /// <summary>
    /// Extends the <see cref="LocalizeExtension"/> to return an image.
    /// </summary>
    [System.Windows.Markup.MarkupExtensionReturnType(typeof(BitmapSource))]
    public class LocImage : LocalizeExtension
    {
        [DllImport("gdi32.dll")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// Initializes a new instance of the <see cref="LocImage"/> class.
        /// </summary>
        public LocImage()
            : base()
        {
            this.ResType = ResType.Image;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocImage"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public LocImage(string key)
            : base(key)
        {
            this.ResType = ResType.Image;
        }

		/// <summary>
		/// Returns the image to the XAML compiler.
		/// </summary>
		/// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
			bmp.UriSource = new Uri(string.Format("pack://application:,,,/CyvoTor;component/Image/{0}", this.Key));
            bmp.EndInit();
            // A frozen image is immutable and can be shared across threads and elements.
            bmp.Freeze();
            return bmp;
        }

        protected override void LocDictionary_OnCultureChanged()
        {
            object newValue = LocalizeDictionary.GetLocizedObject<object>(this.ResType, this.Key, this.GetForcedCultureOrDefault());
            // On culture change the resource must be a System.Drawing.Bitmap, otherwise the cast
            // throws.
            var newValueImage = (System.Drawing.Bitmap) newValue;
            base.SetNewValue(BitmapToBitmapSource(newValueImage));
        }

        private static BitmapSource BitmapToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            // GetHbitmap creates a GDI handle owned by the caller. CreateBitmapSourceFromHBitmap
            // copies the pixels, so the handle can be deleted once the source exists.
            IntPtr intptrBitmap = bitmap.GetHbitmap();
            BitmapSource bmpSource = Imaging.CreateBitmapSourceFromHBitmap(intptrBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            bmpSource.Freeze();
            DeleteObject(intptrBitmap); // To avoid a memory leak, free the handle!
            return bmpSource;
        }
    }
}
