/*
 * Builds the compilation objects used for burning, handing the optical device given at
 * construction to the image and copy compilations, while audio and data compilations get no
 * recorder. A copy compilation is assembled by creating an image compilation through the same
 * factory, setting its burn flags, and wrapping it together with the recorder.
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	public class BurnAPICompilationFactory :  ICompilationFactory
	{

		public BurnAPICompilationFactory(OpticalDevice imageRecorder)
		{
			ImageRecorder = imageRecorder;
		}
		internal OpticalDevice ImageRecorder
		{
			get;
			private set;
		}

		public ICompilation CreateImageCompilation()
		{
			return new ImageCompilation() { temporaryImageRecorder = ImageRecorder };
		}

		public ICompilation CreateAudioCompilation()
		{
			return new AudioCompilation();
		}

		public ICompilation CreateCopyCompilation()
		{
			// Going through CreateImageCompilation gives the inner compilation the same recorder
			// as the outer copy compilation.
			var tmp_image_compilation = CreateImageCompilation();
			tmp_image_compilation.ShallFinalize = true;  //no audio or data tracks
			tmp_image_compilation.ShallSimulate = false; //currently does not work paired with fianlize
			tmp_image_compilation.ShallVerify = false;   //currently does not work
			// The "as" cast gives null if the created compilation does not implement
			// IImageCompilation.
			var cop = new CopyCompilation() { temporaryImageRecorder = ImageRecorder, temporaryImageCompilation = tmp_image_compilation as IImageCompilation };
			return cop;
		}

		public IDataCompilation CreateDataCompilation()
		{
			return new DataCompilation();
		}
	}
}
