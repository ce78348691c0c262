/*
 * Operation codes passed to NBRemoteHostClass.Execute, from NONE at 0 to SEND_TEST_EMAIL at 6.
 */
namespace RenviDor
{
    public enum NB_REMOTE_HOST_OPERATION_TYPE
    {
        NB_REMOTE_HOST_OPERATION_NONE,
        NB_REMOTE_HOST_OPERATION_INIT,
        NB_REMOTE_HOST_OPERATION_OPEN_CONNECTION,
        NB_REMOTE_HOST_OPERATION_CLOSE_CONNECTION,
        NB_REMOTE_HOST_OPERATION_ENUM_ITEMS,
        NB_REMOTE_HOST_OPERATION_CREATE_FOLDER,
        NB_REMOTE_HOST_OPERATION_SEND_TEST_EMAIL
    }
}
