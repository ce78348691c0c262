/*
 * Names two proxy kinds: local as 0 and system as 1.
 */
namespace RenviDor
{
    public enum PROXY_TYPE
    {
        eProxyTypeLocal = 0,
        eProxyTypeSystem = 1
    }
}
