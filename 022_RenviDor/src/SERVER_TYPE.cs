/*
 * Names server kinds by int code.
 */
namespace RenviDor
{
    public enum SERVER_TYPE : int
    {
        /// <summary>
        /// default(SERVER_TYPE) is 0, which is eTypeFTP and not eTypeNone, because eTypeNone is -1.
        /// </summary>
        eTypeNone = -1,
        eTypeFTP = 0,
        eTypeImplicitSSL = 1,
        eTypeExplicitSSL = 2,
        eTypeExplicitTLS = 3,
        eTypeSSH = 4,
        eTypeSamba = 5,
        eTypeOnline = 6,
        eTypeHTTP = 7,
        eTypeHTTPS = 8
    }
}
