// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// AccountDataEventArgs: the data of IUserAuthentication.AccountDataChanged: the names of the
// account properties that changed (e.g. "Country") and a state the sender attaches (for a country
// change a bool?: whether it really changed).

using System;
using System.Collections.Generic;

namespace Elnolin.Sdk
{
    public class AccountDataEventArgs : EventArgs
    {
        public ICollection<string> Properties { get; private set; }

        public object State { get; private set; }
    }
}
