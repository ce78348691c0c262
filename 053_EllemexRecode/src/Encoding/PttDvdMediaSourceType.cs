/*
 * Whether a DVD source is transcoded to a file (0) or to a DVD (1).
 */
namespace Ellemex.Recode.Encoding
{
    public enum PttDvdMediaSourceType
    {
        DvdToFile = 0,
        DvdToDvd = 1,
    }
}
