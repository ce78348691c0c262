namespace Ellemex.Framework.ObjectIdPathMapper
{
    /// <summary>
    /// A store whose changes can be grouped into one transaction.
    /// </summary>
    internal interface ITransaction
    {
        void BeginTransaction();

        void CommitTransaction();
    }
}
