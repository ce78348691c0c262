/*
 * Dialog result codes starting at one, so zero is not a named member.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_DLG_RESULT_TYPE
    {
        /// <summary>
        /// Later members count up implicitly; for example, RETRY is 4 and USER_LOGIN_CANCEL is 17.
        /// </summary>
        NB_DLG_RESULT_OK = 1,
        NB_DLG_RESULT_CANCEL,
        NB_DLG_RESULT_ABORT,
        NB_DLG_RESULT_RETRY,
        NB_DLG_RESULT_IGNORE,
        NB_DLG_RESULT_YES,
        NB_DLG_RESULT_NO,
        NB_DLG_RESULT_CLOSE,
        NB_DLG_RESULT_HELP,
        NB_DLG_RESULT_TRYAGAIN,
        NB_DLG_RESULT_CONTINUE,
        NB_DLG_RESULT_YESTOALL,
        NB_DLG_RESULT_PEER_DENY,
        NB_DLG_RESULT_PEER_ACCEPT,
        NB_DLG_RESULT_PEER_ALWAYS_ACCEPT,
        NB_DLG_RESULT_USER_LOGIN_OK,
        NB_DLG_RESULT_USER_LOGIN_CANCEL,
        /// <summary>
        /// APPLY is set explicitly to 25, leaving 18 to 24 unnamed.
        /// </summary>
        NB_DLG_RESULT_APPLY = 25,
    }
}

#pragma warning restore 1591
