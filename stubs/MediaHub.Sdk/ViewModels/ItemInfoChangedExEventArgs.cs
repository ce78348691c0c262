// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ItemInfoChangedExEventArgs: the info field (an inspector's name) whose values changed, and the
// keys of the files they changed for.

using System;
using System.Collections.Generic;

namespace Elnolin.Sdk.ViewModels
{
    public class ItemInfoChangedExEventArgs : EventArgs
    {
        public string MediaInfoField { get; set; }

        public IList<long> ModifiedItems { get; set; }
    }
}
