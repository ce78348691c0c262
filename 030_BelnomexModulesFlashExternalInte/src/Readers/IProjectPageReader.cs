namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    /// <summary>
    /// A project reader that also counts the pages of the project.
    /// </summary>
    public interface IProjectPageReader : IProjectReader
    {
        int Pages { get; }
    }
}
