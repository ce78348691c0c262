// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// EllemexApplication: the application base of the suite's programs. Init hands the start-up to the
// application policy (licence and trial gate): the policy's Initialize runs at once, and its
// Startup handler decides the start. A refusal is not passed over: when Initialize fails the
// exception leaves the constructor, and when the Startup handler throws, OnStartupFailed ends the
// application before its StartupUri is loaded, so no window is created. Once the start is allowed,
// the UI language is set from the policy. FirstWindowShow and LastWindowClose are raised for the
// first window shown and for the last open window closed. The initializers that the program names
// with Ellemex.Framework.Toolkit.EllemexWpfAssemblyHook run once the start is allowed (OnAppStart:
// global dictionaries merged, then started) and at its end (OnAppExit).

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf
{
    public class EllemexApplication : Application, IEllemexApplicationEssential
    {
        private readonly List<Window> openWindows = new List<Window>();
        private bool firstWindowShown;
        private CultureInfo uiCulture = CultureInfo.CurrentUICulture;
        private readonly List<IEllemexWpfInitializer> exitHooks = new List<IEllemexWpfInitializer>();

        static EllemexApplication()
        {
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent,
                                              new RoutedEventHandler(OnWindowLoaded));
        }

        public EllemexApplication()
        {
        }

        public EllemexApplication(IApplicationPolicy policy)
        {
            Init(policy);
        }

        public static new EllemexApplication Current
        {
            get { return Application.Current as EllemexApplication; }
        }

        public IApplicationPolicy ApplicationPolicy { get; private set; }

        public string Name
        {
            get { return ApplicationPolicy != null ? ApplicationPolicy.GetApplicationName() : null; }
        }

        public string ProductName
        {
            get { return ApplicationPolicy != null ? ApplicationPolicy.GetProductName() : null; }
        }

        /// <summary>Whether high-contrast and colour changes of the system are followed.</summary>
        public bool EnableSystemPrefsEvents { get; set; } = true;

        public event UICultureChangedEventHandler UICultureChanged;
        public event EventHandler<FirstWindowShowEventArgs> FirstWindowShow;
        public event EventHandler<LastWindowCloseEventArgs> LastWindowClose;

        public CultureInfo UICulture
        {
            get { return uiCulture; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (value.Equals(uiCulture))
                    return;
                uiCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                UICultureChangedEventHandler handler = UICultureChanged;
                if (handler != null)
                    handler(this, new OldNewCultureEventArgs(value));
            }
        }

        /// <summary>
        /// Initializes the policy (licence set-up); its exceptions reach the caller unchanged.
        /// </summary>
        protected void Init(IApplicationPolicy policy)
        {
            if (!policy.Initialize())
                throw new ImmediateExitException("Application policy initialization failed");
            ApplicationPolicy = policy;
        }

        /// <summary>Opens the licence web link with the given id in the browser, without waiting.</summary>
        public void OpenLicenseLink(int id)
        {
            Uri link = ApplicationPolicy != null ? ApplicationPolicy.GetLicenseWeblink(id, UICulture) : null;
            if (link == null)
            {
                Logger.Warn("No licence web link", id);
                return;
            }
            ThrowAway.Invoke(() =>
            {
                try
                {
                    Process.Start(link.AbsoluteUri);
                }
                catch (Win32Exception e)
                {
                    Logger.Warn("Opening licence web link failed", link, e);
                }
            });
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // Raises Startup, where the policy asks the licence whether the application may start.
                base.OnStartup(e);
                SetStartLanguage();
                List<IEllemexWpfInitializer> started = CreateHooks(h => h.OnAppStart, new IEllemexWpfInitializer[0]);
                foreach (IEllemexWpfInitializer hook in started)
                {
                    hook.MergeGlobalDictionaries();
                    hook.OnStartup();
                }
                exitHooks.AddRange(CreateHooks(h => h.OnAppExit, started));
            }
            catch (FrameworkException ex)
            {
                OnStartupFailed(ex);
            }
        }

        /// <summary>
        /// The start was refused or failed: the application ends without loading its StartupUri,
        /// so no main window is created.
        /// </summary>
        protected virtual void OnStartupFailed(FrameworkException ex)
        {
            Logger.Error("Application start failed", ex);
            Navigating += (sender, args) => args.Cancel = true;
            Shutdown(1);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                exitHooks.ForEach(hook => hook.OnExit());
                // Raises Exit, where the policy tells the licence that the application ends.
                base.OnExit(e);
            }
            finally
            {
                if (ApplicationPolicy != null)
                    ApplicationPolicy.Uninitialize();
            }
        }

        /// <summary>
        /// The start is allowed: the UI language becomes the one the policy gives for the user's
        /// language (installed with the application and allowed by the licence), which raises
        /// UICultureChanged; none given keeps the current one.
        /// </summary>
        private void SetStartLanguage()
        {
            CultureInfo language = ApplicationPolicy != null ? ApplicationPolicy.FindAvailableCulture(UICulture.Name) : null;
            if (language != null)
                UICulture = language;
        }

        /// <summary>The initializers the program's assembly names; one that already started is used again.</summary>
        private List<IEllemexWpfInitializer> CreateHooks(Func<EllemexWpfAssemblyHook, Type> select, IEnumerable<IEllemexWpfInitializer> started)
        {
            return GetType().Assembly.GetCustomAttributes(typeof(EllemexWpfAssemblyHook), false)
                .Select(hook => select((EllemexWpfAssemblyHook)hook)).Where(type => type != null)
                .Select(type => started.FirstOrDefault(hook => hook.GetType() == type)
                                ?? (IEllemexWpfInitializer)Activator.CreateInstance(type)).ToList();
        }

        private static void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            EllemexApplication app = Current;
            Window window = sender as Window;
            if (app == null || window == null || app.openWindows.Contains(window))
                return;

            app.openWindows.Add(window);
            window.Closed += app.OnWindowClosed;
            if (app.firstWindowShown)
                return;

            app.firstWindowShown = true;
            EventHandler<FirstWindowShowEventArgs> handler = app.FirstWindowShow;
            if (handler != null)
                app.RunGuarded(() => handler(app, new FirstWindowShowEventArgs(window)));
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            Window window = (Window)sender;
            window.Closed -= OnWindowClosed;
            openWindows.Remove(window);
            if (openWindows.Count > 0)
                return;

            EventHandler<LastWindowCloseEventArgs> handler = LastWindowClose;
            if (handler != null)
                RunGuarded(() => handler(this, new LastWindowCloseEventArgs(window)));
        }

        /// <summary>
        /// A policy refusal (ImmediateExitException) ends the application; other framework errors
        /// are logged.
        /// </summary>
        private void RunGuarded(Action raise)
        {
            try
            {
                raise();
            }
            catch (ImmediateExitException ex)
            {
                Logger.Error("Application ends", ex);
                Shutdown(1);
            }
            catch (FrameworkException ex)
            {
                Logger.Error("Application policy failed", ex);
            }
        }
    }
}
