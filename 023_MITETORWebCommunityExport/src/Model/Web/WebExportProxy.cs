/*
 * Presents the shared community list for export: callers see only communities whose
 * IsUploadSupported flag is set. It also carries the upload manager handed in at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Web;

namespace MITETOR.WebCommunity.Export.Model.Web
{
    public class WebExportProxy : WebProxyBase, IWebExportProxy
    {
        public WebExportProxy(IList<ICommunity> communities, IWebUploadManager webUploadManager)
            : base(communities)
        {
            UploadManager = webUploadManager;
        }

        public IWebUploadManager UploadManager { get; private set; }

        public override IList<ICommunity> Communities
        {
            get
            {
                // Each read builds a new filtered list, so changing that list does not alter the
                // base collection.
                return base.Communities.Where(item => item.IsUploadSupported).ToList();
            }
        }
    }
}
