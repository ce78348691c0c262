// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IUserAuthentication: the user's sign-in to the suite's online account, exported by the host.
// The account service is not here: nothing exports it, so no user is signed in.
// UserAuthenticated fires on sign-in and sign-out, AccountDataChanged when account data change;
// ForwardSession takes over a session the store page signed in; RegisterProduct records a
// product's serial with the account.

using System;

namespace Elnolin.Sdk
{
    public interface IUserAuthentication
    {
        event EventHandler<AuthenticationEventArgs> UserAuthenticated;

        event EventHandler<AccountDataEventArgs> AccountDataChanged;

        bool IsAuthenticated { get; }

        AccountData AccountData { get; }

        void ForwardSession(string sessionCookie, string token, bool interactive);

        void LogOff(bool interactive);

        void RegisterProduct(string generationId, string distributionChannel, string productGroup, string product,
                             string distribution, string attribute, string oem, object state);
    }
}
