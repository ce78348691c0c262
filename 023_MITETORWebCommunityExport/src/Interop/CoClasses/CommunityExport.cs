/*
 * Exposes a COM-visible entry point that shows an export view for a set of file media items and
 * reports the export's progress back to the caller through events. Each Show or ShowDialog call
 * creates a communicator and a director from the export factory if they do not exist yet. It then
 * validates and converts the items, registers them with the communicator and has the director
 * compose the view. Communicator callbacks are forwarded as this class's public events. Hide,
 * Activate, Close, Cancel and the result queries delegate to the director or communicator, and do
 * nothing until a first show has created them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using MITETOR.WebCommunity.Core.Exceptions;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model;
using MITETOR.WebCommunity.Export.Interop.Interfaces;
using MITETOR.WebCommunity.Export.Model;
using MITETOR.WebCommunity.Export.Model.Interfaces;

namespace MITETOR.WebCommunity.Export.Interop.CoClasses
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach this
    /// object only through ICommunityExport and its inherited members.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
	[Guid("98fba6f7-f792-4112-8b53-9b7a4e167d2a")]
	[ComVisible(true)]
    public class CommunityExport : ICommunityExport
    {
        #region Private variables

	    /// <summary>
	    /// Null until the ExportFactory property is first read or assigned.
	    /// </summary>
	    private IExportFactory _exportFactory;
	    private IExportMediaItemFactory _mediaItemFactory;

        #endregion

        #region Properties

        /// <summary>
        /// Builds an ExportFactory over a new CoreFactory on first read. A factory assigned
        /// beforehand is used instead, but it must be set before MediaItemFactory, Director or
        /// Communicator are first created, because all three are built from it.
        /// </summary>
        private IExportFactory ExportFactory {
            get {
                if (_exportFactory == null) {
                    _exportFactory = new ExportFactory(new CoreFactory());
                }
                return _exportFactory;
            }

            set {
                _exportFactory = value;
            }
        }

        /// <summary>
        /// Stays null until the first Show or ShowDialog, which is why every public method checks
        /// it before use.
        /// </summary>
        private ICommunityExportDirector Director { get; set; }
        private ICommunityExportCommunicator Communicator { get; set; }
        /// <summary>
        /// Taken from ExportFactory on first read and then kept, so assigning a new ExportFactory
        /// after this point does not change the item factory.
        /// </summary>
        private IExportMediaItemFactory MediaItemFactory {
            get {
                if (_mediaItemFactory == null) {
                    _mediaItemFactory = ExportFactory.CreateMediaItemFactory();
                }
                return _mediaItemFactory;
            }

            set {
                _mediaItemFactory = value;
            }
        }

        #endregion


        #region Events

    	public event Action CommunityExportDidClose;
        public event Action UploadWillStart;
        public event Action UploadDidFinish;
        public event Action<IUploadProgressInfo> UploadProgressCallback;
        public event Action<IFileMediaItem[]> MediaItemsNeedTranscoding;

        #endregion


        #region ICommunityExport Members

        /// <summary>
        /// Read only when a view is composed, so it must be set before Show or ShowDialog to take
        /// effect.
        /// </summary>
        public Window Owner { get; set; }

        public void Hide()
        {
            if (Director != null) Director.HideView();
        }

        /// <summary>
        /// Returns false when no view has been created yet.
        /// </summary>
        public bool Activate()
        {
            if (Director != null) return Director.ActivateView();

            return false;
        }

        public void Close()
        {
            if (Director != null) Director.CloseView();
        }

        public void Cancel()
        {
            if (Communicator != null) Communicator.CancelUpload();
        }

        #endregion

        #region IExportingMedia Members

        public void Show(IFileMediaItem[] mediaItems)
        {
            ShowExportView(mediaItems, false);
        }

        public void ShowDialog(IFileMediaItem[] mediaItems)
        {
            ShowExportView(mediaItems, true);
        }

        /// <summary>
        /// Before any show this returns an empty array rather than null.
        /// </summary>
        public ITransferResultItem[] ObtainTransferResults()
        {
            if (Director != null) return Director.RetrieveResults().ToArray();

            return new ITransferResultItem[]{};
        }

        public void UpdateTranscodedMediaItemsAndUpload()
        {
            if (Communicator != null) Communicator.UpdateTranscodedMediaItemsAndUpload();
        }

        #endregion

        #region CommunityExport Events

        /// <summary>
        /// The null check is needed because raising an event with no subscribers would throw a
        /// NullReferenceException.
        /// </summary>
        private void FireCommunityExportDidClose() {
            if (CommunityExportDidClose != null) {
                CommunityExportDidClose();
            }
        }

        private void FireUploadWillStart() {
            if (UploadWillStart != null) {
                UploadWillStart();
            }
        }

        private void FireUploadDidFinish() {
            if (UploadDidFinish != null) {
                UploadDidFinish();
            }
        }

        private void FireUploadProgressCallback(IUploadProgressInfo progressInfo) {
            if (UploadProgressCallback != null) {
                UploadProgressCallback(progressInfo);
            }
        }

        private void FireMediaItemsNeedTranscoding(IFileMediaItem[] mediaItems) {
            if (MediaItemsNeedTranscoding != null) {
                MediaItemsNeedTranscoding(mediaItems);
            }
        }

        #endregion

        #region Exporting Methods

        private void ValidateMediaItems(IFileMediaItem[] mediaItems) {
            // These argument exceptions are not caught in ShowExportView, so they reach the
            // caller.
            if (mediaItems == null) throw new ArgumentNullException("mediaItems", "IFileMediaItem can't be null");
            if (mediaItems.Length == 0) throw new ArgumentException("IFileMediaItem array can't be empty", "mediaItems");
        }

        /// <summary>
        /// Null results from the item factory are dropped. For example, three items where the
        /// factory returns null for one yield a two-element list. The same list instance is then
        /// passed to both the communicator and the director.
        /// </summary>
        private IList<IMediaItem> ConvertToInternalMediaItems(IFileMediaItem[] fileMediaItems) {
            var internalItems = fileMediaItems.Select(item => MediaItemFactory.CreateMediaItem(item)).ToList();
            internalItems.RemoveAll(item => item == null);
            return internalItems;
        }

        private void ShowExportView(IFileMediaItem[] mediaItems, bool showModal) {
            try {
                // Initialization runs before validation, so even a call with null or empty items
                // leaves the communicator and director created.
                InitializeCommunicator();
                InitializeDirector();
                ValidateMediaItems(mediaItems);
                IList<IMediaItem> internalMediaItems = ConvertToInternalMediaItems(mediaItems);
                Communicator.RegisterMediaItems(internalMediaItems);
                Director.ComposeView(showModal, Owner, internalMediaItems);

            }
            catch (CommunityServerNotAvailableException)
            {
                // Server and network failures during setup do not throw to the caller. The only
                // sign of them is CommunityExportDidClose, and no view is shown.
                FireCommunityExportDidClose();
            }
            catch (System.Net.WebException)
            {
                FireCommunityExportDidClose();
            }
        }

        private void InitializeDirector() {
            if (Director == null) Director = ExportFactory.CreateDirector();
        }

        private void InitializeCommunicator() {
            // Handlers are attached only when the communicator is first created, so later shows
            // reuse it without subscribing twice. Each communicator callback therefore raises the
            // matching public event once.
            if (Communicator == null) {
                Communicator = ExportFactory.CreateCommunicator();
                Communicator.DoWhenDone += () => FireCommunityExportDidClose();
                Communicator.DoBeforeUpload += () => FireUploadWillStart();
                Communicator.DoAfterUpload += () => FireUploadDidFinish();
                Communicator.DoWhenUploadProgressIsAvailable += (obj) => FireUploadProgressCallback(obj);
                Communicator.DoIfMediaItemsNeedTranscoding += (obj) => FireMediaItemsNeedTranscoding(obj);
            }
        }

        #endregion
    }
}
