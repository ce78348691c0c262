/*
 * Publishes to COM an IUnknown-based extension of INOSMDFileLookupViewFactory that creates an edit
 * song view for a set of files. COM clients bind to its fixed GUID, so that GUID must stay
 * unchanged.
 */
using System;
using System.Runtime.InteropServices;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF.Interop.Interface
{
	[ComVisible(true), Guid("F107C45A-D420-425b-9145-BAF4B5E24B73"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IFileLookupViewFactory : INOSMDFileLookupViewFactory
	{
		IEditSongView CreateEditSongView(string[] files);
	}
}
