namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// Kind of database failure carried by GlobalMetadataStoreDatabaseException.
    /// </summary>
    public enum DBErrorCode
    {
        Unknown = 0,
        Busy,
        DiskFull,
        FatalError,
        CannotCreateGmds,
    }
}
