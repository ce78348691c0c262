using System;
using System.Collections.Generic;
using MITETOR.Utils.Client.Interface;
using MITETOR.MetaDataWPF.Data;

namespace MITETOR.MetaDataWPF.Interface
{
	/// <summary>
	/// Runs the dialog for choosing among several matched discs.
	/// </summary>
	public interface IMultiMatchDirector : IViewDirector
	{
		// Events
		event Action AcceptButtonPressed;
		event Action CancelButtonPressed;
		/// <summary>
		/// Raised when the user chooses to submit their own disc data.
		/// </summary>
		event Action SubmitButtonPressed;

		// methods
		// form composer methods
		void ComposeView(bool showModal, System.Windows.Window owner, IList<SimpleDiscInfo> simpleDiscInfoList, IDictionary<string, string> genres);

		// Operations
		/// <summary>
		/// Determines the selected disc that the user expects you to return
		/// </summary>
		/// <returns>The index of the disc that the user expects the UI to return in GetDiscInfo</returns>
		int SelectedCDIndex();
	}
}
