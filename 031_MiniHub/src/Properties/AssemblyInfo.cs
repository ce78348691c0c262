using Ellemex.Framework.Toolkit;
using Ellemex.Framework.UXLibrary;

// The UX library's global dictionaries and start-up, run by EllemexApplication when the start is allowed.
[assembly: EllemexWpfAssemblyHook(OnAppStart = typeof(UxLibraryInitializer), OnAppExit = typeof(UxLibraryInitializer))]
