using System.Windows;


namespace EvdaZa.Controls
{
    /// <summary>
    /// Location relative to the popup display.
    /// </summary>
    public enum BalloonTipArrowPlacement
    {
        /// <summary>
        /// Top left
        /// </summary>
        TopLeft,

        /// <summary>
        /// Top right
        /// </summary>
        TopRight,

        /// <summary>
        /// Bottom left
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Bottom right
        /// </summary>
        BottomRight
    }


}
