namespace PlaybackLibrary
{
    /// <summary>
    /// Directions in which a menu button next to the selected one is selected.
    /// </summary>
    public enum NavigationDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
