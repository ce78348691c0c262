/*
 * Internal negative codes that tell kinds of media object id apart, such as faces.
 */
namespace Ellemex.Framework.SmmContracts
{
    internal enum MediaObjectIdType : int
    {
        Face = -1,
        Person = -2,
        Group = -3,
        EllemexConnectFileId = -7
    }
}
