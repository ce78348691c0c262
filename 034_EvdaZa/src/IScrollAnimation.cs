/*
 * Lets a control switch its animated scrolling on or off.
 */
namespace EvdaZa
{
    public interface IScrollAnimation
    {
        bool IsScrollAnimationEnabled { get; set; }
    }
}
