/*
 * Declares the director for editing disc metadata. It raises accept, cancel and advanced button
 * events and carries a flag for GraceNote submission. It composes the view from a SimpleDiscInfo
 * together with genre, ensemble, instrument and ensemble-type lookup tables, and it returns an
 * INOSMDDiscInfo.
 */
using System;
using System.Collections.Generic;
using MITETOR.MetaDataWPF.Data;
using MITETOR.Utils.Client.Interface;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface IEditMetaDataDirector : IViewDirector
	{
		// Events
		event Action AcceptButtonPressed;
		event Action CancelButtonPressed;
		event Action AdvancedButtonPressed;

		// properties
		bool ShouldSubmitToGraceNote { get; set; }

		// methods
		// form composer methods
		void ComposeView(bool showModal, System.Windows.Window owner
			, SimpleDiscInfo simpleDiscInfo
			, IDictionary<string, string> genres
			, IDictionary<string, NOSMDRolelistType> ensembleMap
			, IDictionary<string, NOSMDRolelistType> instrumentMap
			, IList<string> ensembleTypes
			, IDictionary<string, IList<string>> instruments);

		/// <summary>
		/// Returns the disc info type from MITETORMetaDataLib, not the DiscInfo or SimpleDiscInfo
		/// types used elsewhere in this library.
		/// </summary>
		INOSMDDiscInfo GetDiscInfo();
	}
}
