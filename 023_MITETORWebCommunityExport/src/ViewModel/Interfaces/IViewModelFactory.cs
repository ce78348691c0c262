/*
 * Declares one factory for the export feature's view models, so callers get each one through its
 * interface and supply only the inputs it needs. The upload-related methods share an
 * IWebExportProxy and the list of media items, and a shared error callback is held on the factory
 * itself.
 */
using System;
using System.Collections.Generic;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Export.Model.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces 
{
    public interface IViewModelFactory
    {
        /// <summary>
        /// A settable callback taking a message, an exception and a bool; the interface leaves the
        /// meaning of the bool undefined.
        /// </summary>
        Action<string, Exception, bool> GeneralErrorHandler { get; set; }
        IMainExportViewModel CreateMainExportViewModel(IWebExportProxy webExportProxy, IMediaItemSource itemSource, IMediaItemValidator mediaItemValidator, bool hideUploadWindowWhenOpened);
        IMediaItemViewModel CreateMediaItemViewModel(IMediaItem mediaItem);
        IProviderViewModel CreateProviderViewModel(ICommunity community);
        IDetailsViewModel CreateDetailsViewModel(IList<IMediaItem> mediaItems, string message);
        IUploadViewModel CreateUploadViewModel(IWebExportProxy webExportProxy, IList<IMediaItem> mediaItems);
        /// <summary>
        /// Unlike CreateUploadViewModel, this method also takes the general upload properties, the
        /// same dictionary type that IUploadViewModel exposes as GeneralProperties.
        /// </summary>
        IUploadWindowViewModel CreateUploadWindowViewModel(IWebExportProxy webExportProxy, IList<IMediaItem> mediaItems, IDictionary<UploadProperty, string> generalProperties);
        ILoginViewModel CreateLoginViewModel(ICommunity community);
        IAuthorizationViewModel CreateAuthorizationViewModel(ICommunity community);
        IWebViewModel CreateWebViewModel(string title, Uri webAddress);
        IUpdateViewModel CreateUpdateViewModel(IWebUpdateManager webUpdateManager);
        ICommunityPlaceholderViewModel CreateCommunityPlaceholderViewModel(ICommunity community, IList<IMediaItem> mediaItems);
        ILoadingViewModel CreateLoadingViewModel(string message);
        /// <summary>
        /// Takes the community name and the items, which correspond to the finished view's
        /// CommunityName and its item counts.
        /// </summary>
        IUploadFinishedViewModel CreateUploadFinishedViewModel(string communityName, IList<IMediaItem> mediaItems);
        IFormatNotSupportedViewModel CreateFormatNotSupportedViewModel(string title, MediaType mediaType);
    }
}
