/*
 * Says how a script is supplied; 0, the default value, means none.
 */
namespace RenviDor
{
    public enum Script_Type : int
    {
        eNoScriptType = 0,
        eReadFromFilePath = 1,
        eCompleteScript = 2
    }
}
