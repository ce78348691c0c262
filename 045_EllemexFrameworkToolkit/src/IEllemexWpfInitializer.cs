namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Application-level initializer of a library (see EllemexWpfAssemblyHook). Each step runs
    /// once per application.
    /// </summary>
    public interface IEllemexWpfInitializer
    {
        void MergeGlobalDictionaries();
        void OnStartup();
        void OnExit();
    }
}
