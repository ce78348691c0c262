using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace MITETOR.Utils.Client.Interface
{
    /// <summary>
    /// Exposed to COM with a fixed IID as an IUnknown-only interface. Changing the member order or
    /// signatures breaks COM clients already built against it.
    /// </summary>
    [ComVisible(true),
    Guid("0BDA41BA-F14A-4784-9FCB-C1D9B58E99F5"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWPFDialog
    {
        // Owner window
        Window Owner
        {
            get;
            set;
        }

        // Main dispatcher
        Dispatcher MainDispatcher
        {
            // The dispatcher of the UI thread that owns the dialog.
            get;
            set;
        }

        // Activate window 
        bool Activate();

        // Close dialog
        void Close();

        // Hide dialog
        void Hide();

        // Show dialog
        void Show();

        // Show dialog as modal
        void ShowDialog();

    }
}
