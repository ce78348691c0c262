/*
 * Script property keys: type 0, execution time 1, script 2.
 */
namespace RenviDor
{
    public enum NB_SCRIPT_PROPERTY_TYPE
    {
        NB_SCRIPT_PROPERTY_SCRIPTTYPE,
        NB_SCRIPT_PROPERTY_SCRIPTEXECUTIONTIME,
        NB_SCRIPT_PROPERTY_SCRIPT
    }
}
