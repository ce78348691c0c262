/*
 * Creates each compilation kind; only the data one is returned through its richer interface.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public interface ICompilationFactory
	{
		ICompilation CreateImageCompilation();
		ICompilation CreateAudioCompilation();
		ICompilation CreateCopyCompilation();
		IDataCompilation CreateDataCompilation();
	}
}
