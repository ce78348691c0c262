/*
 * Compilation whose content is given by an image file name.
 */
using System.ComponentModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface IImageCompilation : ICompilation, INotifyPropertyChanged
	{
		string ImageFileName { get; set; }
	}
}
