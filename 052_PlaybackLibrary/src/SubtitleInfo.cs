namespace PlaybackLibrary
{
    /// <summary>
    /// A subtitle stream: its language id and language extension as the disc gives them.
    /// </summary>
    public struct SubtitleInfo
    {
        public string LanguageId { get; set; }

        public string LanguageExtend { get; set; }
    }
}
