/*
 * Compilation that copies from a source drive, with an image file name property.
 */
using System;
using System.ComponentModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface ICopyCompilation : ICompilation, INotifyPropertyChanged
	{
		OpticalDevice SourceDrive { get; set; }
		String CopyOverImageFileName { get; set; }
	}
}
