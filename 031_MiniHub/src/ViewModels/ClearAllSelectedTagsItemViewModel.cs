namespace MiniHub.ViewModels
{
    /// <summary>
    /// The entry after the chosen tags that clears them all (RemoveAllSelectedTagsCommand).
    /// </summary>
    public class ClearAllSelectedTagsItemViewModel
    {
    }
}
