/*
 * Icon kinds for log entries; eIconInfo is the zero default.
 */
namespace RenviDor
{
    public enum LOG_ICON_TYPE
    {
        eIconInfo,
        eIconError,
        eIconWarning,
        eIconQuestion,
        eIconDrive,
        eIconFile,
        eIconUnspecified
    }
}
