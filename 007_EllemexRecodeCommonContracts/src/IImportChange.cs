namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// Source of import preview changes.
    /// </summary>
    public interface IImportPreviewChange
    {
        /// <summary>
        /// Raised when the import preview changes.
        /// </summary>
        event PreviewDelegate ImportPreviewChange;
    }

    /// <summary>
    /// Source of import progress changes.
    /// </summary>
    public interface IImportProgressChange
    {
        /// <summary>
        /// Raised when the import progress changes.
        /// </summary>
        event EventHandlerProgress ImportProgressChange;
    }
}
