namespace Elnolin.Plugins.Photobook.Plugin
{
    /// <summary>
    /// Entry point for the Photobook
    /// </summary>
    public interface IEntryPoint
    {
        /// <summary>
        /// Starts entry point.
        /// </summary>
        void Start();
    }
}
