namespace Elnolin.Plugins.DiscCopy.ViewModels
{
    /// <summary>
    /// Name of the view mode shared by the exported view model and the exported view.
    /// </summary>
    static class ViewModes
    {
        /// <summary>
        /// The default mode
        /// </summary>
        public const string Default = "DiscCopy.Default";
    }
}
