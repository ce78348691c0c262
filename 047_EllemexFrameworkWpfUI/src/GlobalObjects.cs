namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// A class used for creating some common UI objects.
    /// </summary>
    internal static class GlobalObjects
    {
        /// <summary>
        /// This is the access property for the high contrast monitor.
        /// </summary>
        internal static SystemPrefsChange HighContrastModeRecognition { get; set; }
    }
}
