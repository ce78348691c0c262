/*
 * Declares an IDispatch event interface with seven methods dispatched by DispId, plus delegates
 * whose signatures match four of them. Strings cross as BSTRs and the path list as a VARIANT, and
 * the two ref methods let the receiver write back the active wizard and page.
 */
using RenviDor;
using System;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [Guid("3CBE11A4-C88F-48BB-A722-DBD12B8F95F4")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IInstanceManagerEvents
    {
        [DispId(1)]
        void SetJobStatus([MarshalAs(UnmanagedType.BStr)] string bstrPara);

        /// <summary>
        /// The percentage is a plain int, and this declaration enforces no range on it.
        /// </summary>
        [DispId(2)]
        void SetOverallProgress([MarshalAs(UnmanagedType.BStr)] string bstrJobFilePath, [MarshalAs(UnmanagedType.BStr)] string bstrRemainingTime, int iPercentage);

        [DispId(3)]
        void SelectPathList([MarshalAs(UnmanagedType.Struct)] object vPathList);

        [DispId(4)]
        void SetForegroundWindow(bool bForegroundWindow);

        [DispId(5)]
        void ExecuteCommand([MarshalAs(UnmanagedType.BStr)] string bstrCommand);

        /// <summary>
        /// With [In][Out] ref, the caller's value is sent and whatever the handler stores is copied
        /// back; for example, a handler that writes WizardType.Backup_File returns 3.
        /// </summary>
        [DispId(6)]
        void GetActiveWizard([In][Out] ref WizardType peWizard);

        [DispId(7)]
        void GetActivePage([In][Out] ref WizardPage pePage);
    }

    [ComVisible(false)]
    public delegate void _IInstanceManagerEvents_ExecuteCommandEventHandler([MarshalAs(UnmanagedType.BStr)] string bstrCommand);

    [ComVisible(false)]
    public delegate void _IInstanceManagerEvents_GetActivePageEventHandler([In][Out] ref WizardPage pePage);

    [ComVisible(false)]
    public delegate void _IInstanceManagerEvents_GetActiveWizardEventHandler([In][Out] ref WizardType peWizard);

    [ComVisible(false)]
    public delegate void _IInstanceManagerEvents_SelectPathListEventHandler([MarshalAs(UnmanagedType.Struct)] object vPathList);
}
