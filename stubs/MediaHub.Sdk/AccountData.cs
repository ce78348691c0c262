// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// AccountData: the data of the signed-in user's account.

namespace Elnolin.Sdk
{
    public class AccountData
    {
        public string Country { get; set; }
    }
}
