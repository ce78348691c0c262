// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// WebLinkId: the ids of the web links the licence library resolves; WEBLINK_NONE (0) is no link.

namespace Ellemex.License
{
    public enum WebLinkId
    {
        WEBLINK_NONE,
        None = WEBLINK_NONE,
        WEBLINK_KWK_STARTPAGE_BUTTON_ADDITIONAL_LINK,
        WL_MEDIAHOME_STORE,
        AppStoreHomePage,
        AttachFilesPage,
        ENS_ADVERTISING_URL_RETAIL,
        ENS_ADVERTISING_URL_OEM,
        License,
        RECODE_ELLEMEX_ONLINE,
        RECODE_TUTORIALS,
        USER_GUIDE,
        kRecode11XBurnRights,
    }
}
