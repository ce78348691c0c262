// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IUserAuthentication: the user's sign-in to the suite's online account, exported by the host.
// The account service is not here: nothing exports it, so no user is signed in.

namespace Elnolin.Sdk
{
    public interface IUserAuthentication
    {
        bool IsAuthenticated { get; }

        AccountData AccountData { get; }
    }
}
