/*
 * Three shutdown choices; zero, the default value, is eShutdownNone.
 */
namespace RenviDor
{
    public enum SHUTDOWN_TYPE : int
    {
        eShutdownNone = 0,
        eShutdownOnSuccess = 1,
        eShutdownAllCases = 2
    }
}
