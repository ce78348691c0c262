/*
 * Log detail levels: summary, detailed for users, detailed for developers.
 */
namespace RenviDor
{
    public enum LogTypeID
    {
        eSummaryLog,
        eDetailedLogForUser,
        eDetailedLogForDev
    }
}
