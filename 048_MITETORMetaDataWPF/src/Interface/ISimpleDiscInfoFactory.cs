/*
 * Declares how to build SimpleDiscInfo objects from a DiscInfo, a single INOSMDDiscInfo or a whole
 * INOSMDDiscList. The settable genre and rolelist lookup tables are used as inputs.
 */
using System.Collections.Generic;
using MITETOR.MetaDataWPF.Data;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface ISimpleDiscInfoFactory
	{
		SimpleDiscInfo CreateSimpleDiscInfo(DiscInfo discInfo);
		SimpleDiscInfo CreateSimpleDiscInfo(INOSMDDiscInfo disc);

		IList<SimpleDiscInfo> CreateSimpleDiscInfoList(INOSMDDiscList discList);

		IDictionary<string, string> Genres
		{
			get;
			set;
		}

		/// <summary>
		/// RoleMap is get-only, unlike the two settable rolelist tables, so callers can read it but
		/// cannot replace it.
		/// </summary>
		IDictionary<string, NOSMDRolelistType> RoleMap
		{
			get;
		}

		IDictionary<string, NOSMDRolelistType> RolelistTypeForInstruments
		{
			get;
			set;
		}

		IDictionary<string, NOSMDRolelistType> RolelistTypeForEnsembleTypes
		{
			get;
			set;
		}

		/// <summary>
		/// Fills an existing SimpleDiscInfo in place, and the rolelist factory is passed in with
		/// each call.
		/// </summary>
		void FillSimpleDiscInfoWithAdvancedInfo(SimpleDiscInfo simpleDiscInfo, INOSMDDiscInfo disc, INOSMDRolelistFactory rolelistFactory);
	}
}
