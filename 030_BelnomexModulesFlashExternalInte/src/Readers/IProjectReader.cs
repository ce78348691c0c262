namespace Belnomex.Modules.Flash.ExternalInterface.Readers
{
    /// <summary>
    /// Reads a saved or recovery project document made by a module.
    /// </summary>
    public interface IProjectReader
    {
        string ProductId { get; }

        string ProductPlu { get; }

        string ThemeUrl { get; }

        uint Quantity { get; }

        string[] Photos { get; }

        string[] AutofillPhotos { get; }
    }
}
