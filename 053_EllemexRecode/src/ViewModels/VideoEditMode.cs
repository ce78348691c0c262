/*
 * Video edit mode: none, trim or crop; None is value 0.
 */
namespace Ellemex.Recode.ViewModels
{
    public enum VideoEditMode
    {
        None,
        Trim,
        Crop
    }
}
