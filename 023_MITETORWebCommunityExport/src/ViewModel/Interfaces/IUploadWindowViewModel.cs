/*
 * Declares the upload window's view model: a hosted control for display and one command, with
 * change notification and disposal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core.Interfaces;
using System.ComponentModel;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces 
{
    public interface IUploadWindowViewModel: IViewModel, INotifyPropertyChanged, IDisposable
    {        

        /// <summary>
        /// Typed as a UserControl, so the view model gives the view a ready control to host rather
        /// than data to template.
        /// </summary>
        UserControl MainControl { get; }

        ICommand DidUploadCommand { get; }
    }
}
