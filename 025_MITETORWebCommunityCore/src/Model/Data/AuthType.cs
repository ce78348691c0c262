/*
 * Kinds of community sign-in. The values are explicit, and Unknown is zero, the default.
 */
namespace MITETOR.WebCommunity.Core.Model.Data
{
    public enum AuthType
    {
        Unknown = 0,
        Login = 1,
        Authorization = 2,
        Authorization2 = 3,
    }
}
