namespace PlaybackLibrary
{
    /// <summary>
    /// Selects how video reaches the screen: a WPF D3DImage, a native window handle, or windowless
    /// rendering; None has no rendering target.
    /// </summary>
    public enum RenderingTargetType
    {
        D3DImage,
        WinHandle,
        Windowless,
        None
    }
}
