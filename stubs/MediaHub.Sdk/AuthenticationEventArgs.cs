// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// AuthenticationEventArgs: the data of IUserAuthentication.UserAuthenticated (signed in or out).

using System;

namespace Elnolin.Sdk
{
    public class AuthenticationEventArgs : EventArgs
    {
        public bool IsAuthenticated { get; private set; }
    }
}
