/*
 * Property keys for NBRemoteHostClass, numbered 0 to 14 in order. Outcome and dialog keys sit
 * among the item settings, so inserting a member shifts them; for example, OPERATION_SUCCEEDED is
 * 6.
 */
namespace RenviDor
{
    public enum NB_REMOTE_HOST_PROPERTY_TYPE
    {
        NB_REMOTE_HOST_PROPERTY_NONE,
        NB_REMOTE_HOST_PROPERTY_FILE_VIEW,
        NB_REMOTE_HOST_PROPERTY_FOLDER_VIEW,
        NB_REMOTE_HOST_PROPERTY_ITEM_PATH,
        NB_REMOTE_HOST_PROPERTY_PROFILE,
        NB_REMOTE_HOST_PROPERTY_GET_ITEM_LIST,
        NB_REMOTE_HOST_OPERATION_SUCCEEDED,
        NB_REMOTE_HOST_OPERATION_FAILED,
        NB_REMOTE_HOST_PROPERTY_EMAIL_PROFILE,
        NB_REMOTE_HOST_PROPERTY_EMAIL_SUCCEEDED,
        NB_REMOTE_HOST_PROPERTY_EMAIL_FAILED,
        NB_REMOTE_HOST_SHOW_SSH_NEW_HOST_DLG,
        NB_REMOTE_HOST_SHOW_SSH_CHANGED_HOST_DLG,
        NB_REMOTE_HOST_NB_SHOW_CERT_VERF_DLG,
        NB_REMOTE_HOST_PROPERTY_EMAIL_FAILED_BEHIND_PROXY
    }
}
