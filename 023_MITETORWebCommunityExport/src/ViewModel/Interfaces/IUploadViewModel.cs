/*
 * Declares the view model for an upload in progress: the list of items, the item currently being
 * sent, and progress figures such as percentage, transfer rate, time left and file size, with a
 * cancel command. Only PercentageSent, GeneralProperties and DoWhenDone can be set from outside;
 * all other values are read-only.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core.Interfaces;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces 
{
    public interface IUploadViewModel : IViewModel, INotifyPropertyChanged, IDisposable   
    {
        IDictionary<UploadProperty, String> GeneralProperties { get; set; }
        IList<IMediaItem> MediaItems { get; }
        int CurrentItemNo { get; }
        String CurrentTitle { get; }
        int PercentageSent { get; set; }
        String CommunityName { get; }
        long TimeLeft { get; }
        int TotalItemCount { get; }
        double TransferRate { get; }
        BitmapFrame Thumbnail { get;  }
        long FileSize { get; }        

        ICommand CancelCommand { get;  }
        /// <summary>
        /// Settable, unlike CancelCommand, so the creator supplies this command rather than the
        /// view model.
        /// </summary>
        ICommand DoWhenDone { get; set; }
    }
}
