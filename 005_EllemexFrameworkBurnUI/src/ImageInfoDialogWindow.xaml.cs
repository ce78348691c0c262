using System;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.UXLibrary.Controls;

namespace Ellemex.Framework.Burn.UI
{
    /// <summary>
    /// Interaction logic for ImageInfoDialogWindow.xaml
    /// </summary>
    public partial class ImageInfoDialogWindow : ToolWindow
    {
        public ImageInfoDialogWindow(BurnEngine burnEngine, IImageCompilation compilation)
        {
            // If getting the temporary recorder fails, the exception is swallowed and DataContext
            // stays unset, so the dialog opens with its bindings empty.
            try
            {
                //get a temporary image recorder... that can be then used by IMAPI2 to obtain the disc format
                OpticalDevice imageRecorder = burnEngine.GetTemporaryImageRecorder(compilation);

                this.DataContext = new ImageInfoContext() { imageRecorder = imageRecorder, compilation = compilation };
            }
            catch
            {
            }

            InitializeComponent();
        }

		protected override void OnClosed(EventArgs e)
		{
            ImageInfoContext context = DataContext as ImageInfoContext;

            // Only an ImageRecorder is disposed, and only if the constructor succeeded in setting
            // the context.
            ImageRecorder recorder = context != null ? context.imageRecorder as ImageRecorder : null;
            if (recorder != null)
            {
                //This will release the device
                recorder.Dispose();
            }

			base.OnClosed(e);
		}
	}

    class ImageInfoContext
    {
        public OpticalDevice imageRecorder { get; set; }
        public IImageCompilation compilation { get; set; }
    }
}
