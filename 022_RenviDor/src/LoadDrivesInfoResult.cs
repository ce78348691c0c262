/*
 * Drive-info load outcome: zero is failure, one success, two rights error.
 */
namespace RenviDor
{
    public enum LoadDrivesInfoResult
    {
        eLoadDrivesInfoFail,
        eLoadDrivesInfoSucceed,
        eLoadDrivesInfoRightsError
    }
}
