// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// EllemexAppField: fields of the application's licence data; the online advertisement fields
// have the numbers of their web links (callers cast them to WebLinkId).

namespace Ellemex.License
{
    public enum EllemexAppField
    {
        ONLINE_ADVERTISEMENT_RETAIL = WebLinkId.ENS_ADVERTISING_URL_RETAIL,
        ONLINE_ADVERTISEMENT_OEM = WebLinkId.ENS_ADVERTISING_URL_OEM
    }
}
