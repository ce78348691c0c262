/*
 * Declares a director that composes a song edit view from a list of files and a genre map.
 */
using System.Collections.Generic;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface IEditSongViewDirector : IViewDirector
	{
		void ComposeView(bool showModal, System.Windows.Window owner, IList<string> files, IDictionary<string, string> genres);
	}
}
