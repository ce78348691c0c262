using System.Runtime.InteropServices;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.Interop.Interface
{
	/// <summary>
	/// The song tag editor as the native side sees it: a dialog it can show, hide and close.
	/// </summary>
	[ComVisible(true)]
	public interface IEditSongView : IWPFDialog
	{
	}
}
