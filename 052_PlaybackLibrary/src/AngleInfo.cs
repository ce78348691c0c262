namespace PlaybackLibrary
{
    /// <summary>
    /// A camera angle of the current title, by the name the disc gives it.
    /// </summary>
    public struct AngleInfo
    {
        public string AngleName { get; set; }
    }
}
