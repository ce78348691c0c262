/*
 * Import window that owns a SimpleImportFileDlgVM and closes when the view model raises CloseDlg
 * or the user cancels.
 */
using System;
using System.Windows;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for SimpleImportFilesDlg.xaml
    /// </summary>
    public partial class SimpleImportFilesDlg : ToolWindow
    {
        SimpleImportFileDlgVM viewModel;

        public SimpleImportFilesDlg()
        {
            InitializeComponent();
            viewModel = new SimpleImportFileDlgVM();
            viewModel.CloseDlg += OnCloseDlg;
            // The data context is assigned only once the window has loaded, so bindings stay empty
            // until then; focus then moves to the items edit box.
            Loaded += (s, e) =>
            {
                DataContext = viewModel;
                editItemsToImport.Focus();
            };
        }

        //
        // Event: OnCancel
        //
        void OnCancel(object sender, RoutedEventArgs e)
        {
            Close();
        }   // OnCancel

        public void OnCloseDlg(object sender, EventArgs e)
        {
            Close();
        }
    }
}
