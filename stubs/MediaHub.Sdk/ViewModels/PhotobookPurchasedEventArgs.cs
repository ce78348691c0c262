// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// PhotobookPurchasedEventArgs: the data of the App Store's PhotobookPurchased event, made from the
// reference ids of the purchased photo books.

using System;
using System.Collections.Generic;

namespace Elnolin.Sdk.ViewModels
{
    public class PhotobookPurchasedEventArgs : EventArgs
    {
        public PhotobookPurchasedEventArgs(IEnumerable<string> referenceIds)
        {
        }
    }
}
