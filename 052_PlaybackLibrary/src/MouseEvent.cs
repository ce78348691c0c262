namespace PlaybackLibrary
{
    /// <summary>
    /// The mouse events sent to a player's menu navigation.
    /// </summary>
    public enum MouseEvent
    {
        MouseMove,
        LeftMouseDown
    }
}
