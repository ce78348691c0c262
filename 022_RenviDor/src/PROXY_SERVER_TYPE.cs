/*
 * Proxy kinds with explicit values 0 to 5; eProxyNone is zero.
 */
namespace RenviDor
{
    public enum PROXY_SERVER_TYPE
    {
        eProxyNone = 0,
        eProxyFtp = 1,
        eProxyHttp = 2,
        eProxySocksV4 = 3,
        eProxySocksV4A = 4,
        eProxySocksV5 = 5
    }
}
