using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Wpf.UI;

// The WPF UI library's start hook (its strings, F1 help, the WEBLINK tag; the UX library before it),
// run by EllemexApplication when the start is allowed.
[assembly: EllemexWpfAssemblyHook(OnAppStart = typeof(WpfUiInitializer), OnAppExit = typeof(WpfUiInitializer))]
