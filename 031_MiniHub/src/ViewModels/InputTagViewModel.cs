namespace MiniHub.ViewModels
{
    /// <summary>
    /// The text box entry of the chosen tags, where a tag name is typed (TagFromInput).
    /// </summary>
    public class InputTagViewModel
    {
    }
}
