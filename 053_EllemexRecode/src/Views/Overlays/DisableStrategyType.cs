/*
 * Strategies named Picture, CustomPicture and Delete; Picture is value 0.
 */
namespace Ellemex.Recode.Views.Overlays
{
    public enum DisableStrategyType
    {
        Picture,
        CustomPicture,
        Delete
    }
}
