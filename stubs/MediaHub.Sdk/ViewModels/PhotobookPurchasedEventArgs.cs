// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// PhotobookPurchasedEventArgs: the data of IAppStore's PhotobookPurchased event: the reference ids
// of the purchased photo books.

using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnolin.Sdk.ViewModels
{
    public class PhotobookPurchasedEventArgs : EventArgs
    {
        public PhotobookPurchasedEventArgs(IEnumerable<string> referenceIds)
        {
            ReferenceIds = referenceIds.ToList();
        }

        public IList<string> ReferenceIds { get; private set; }
    }
}
