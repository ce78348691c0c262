/*
 * Data compilation built as a folder tree under RootNode, with a volume label, a multisession flag
 * and a read-only IsPopulating state.
 */
using System.ComponentModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface IDataCompilation : ICompilation, INotifyPropertyChanged
	{ 
		IVXSFolderNode RootNode { get; }
		string VolumeLabel { get; set; }
		bool IsMultiSession { get; set; }
		bool IsPopulating { get; }
	}
}
