/*
 * A view director that builds the export view, modal or modeless, under a given owner window for a
 * list of media items, and later returns per-item transfer results.
 */
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Export.Interop.Interfaces;
using System.Collections.Generic;
using System.Windows;

namespace MITETOR.WebCommunity.Export.Model.Interfaces
{
    public interface ICommunityExportDirector : IViewDirector
    {
        void ComposeView(bool showModal, Window owner, IList<IMediaItem> mediaItems);
        IList<ITransferResultItem> RetrieveResults();
    }
}
