/*
 * Verification methods numbered 0 to 5; 0, the default value, is eNoneVerify.
 */
namespace RenviDor
{
    public enum VERIFY_BACKUP_METHOD : int
    {
        eNoneVerify = 0,
        eCRCVerify = 1,
        eModifiedDateVerify = 2,
        eContentsVerify = 3,
        eSectorBySectorVerify = 4,
        eVerifyWithoutSrc = 5,
    }
}
