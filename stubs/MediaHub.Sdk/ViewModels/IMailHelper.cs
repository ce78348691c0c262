// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IMailHelper: the host's mail sender (exported by the host): sends the items' files by mail.

using System.Collections.Generic;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public interface IMailHelper
    {
        void SendMail(IEnumerable<IUIMediaItem> items);
    }
}
