/*
 * Says when a script runs.
 */
namespace RenviDor
{
    public enum Script_ExecTime : int
    {
        eNoScript = 0,
        eRunBeforeProcess = 1,
        eRunAfterProcess = 2,
        /// <summary>
        /// 3 equals 1 | 2, the before and after values ORed.
        /// </summary>
        eRunBeforeAndAfter = 3
    }
}
