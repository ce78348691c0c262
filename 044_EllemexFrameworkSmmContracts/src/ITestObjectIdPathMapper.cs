/*
 * Test hook exposing a single ClearDatabase call on the object id to path mapper.
 */
namespace Ellemex.Framework.SmmContracts
{
    public interface ITestObjectIdPathMapper
    {
        void ClearDatabase();
    }
}
