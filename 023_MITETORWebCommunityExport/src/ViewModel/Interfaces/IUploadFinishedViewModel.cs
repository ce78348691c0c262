/*
 * Declares the read-only state shown once an upload ends: community name, header and message
 * texts, two counts, a thumbnail and a details visibility, plus four commands. Change notification
 * lets WPF bindings follow these values, and IDisposable lets the owner release it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MITETOR.Utils.Client.Interface;
using System.Windows.Controls;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core.Interfaces;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces 
{
    public interface IUploadFinishedViewModel: IViewModel, INotifyPropertyChanged, IDisposable   
    {
        string CommunityName { get; }
        string UploadHeader { get; }
        string UploadMessage { get; }
        /// <summary>
        /// The two counts are separate values, and nothing in the contract requires TotalUploaded
        /// to be at most TotalItemCount.
        /// </summary>
        Int32 TotalUploaded { get; }
        Int32 TotalItemCount { get; }
        BitmapFrame Thumbnail { get; }
        /// <summary>
        /// Exposed as WPF's own Visibility type, so a view can bind to it without a converter.
        /// </summary>
        Visibility DetailsVisibility { get; }

        ICommand CloseCommand { get; }
        ICommand TellAFriendCommand { get; }
        ICommand ViewOnlineCommand { get; }
        ICommand ShowDetailsCommand { get; }
    }
}
