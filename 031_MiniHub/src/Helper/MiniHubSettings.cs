namespace MiniHub.Helper
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Xml.Serialization;

    /// <summary>
    /// The MiniHub's own window settings (position, size, menu pane height, the tab and the image
    /// menu entry last selected), kept in MiniHubSettings.xml under the user's local application
    /// data. Load reads them once; Save first raises CollectSettings so the views can put in their
    /// current state, then writes the file.
    /// </summary>
    public class MiniHubSettings
    {
        private static MiniHubSettings instance;

        public static MiniHubSettings Instance
        {
            get { return instance ?? Load(); }
        }

        public event EventHandler CollectSettings;

        public double WindowLeft { get; set; }

        public double WindowTop { get; set; }

        public double WindowWidth { get; set; }

        public double WindowHeight { get; set; }

        /// <summary>
        /// -1 while no height was saved, so the row keeps the height the XAML gives it.
        /// </summary>
        public double MenuPaneHeight { get; set; } = -1;

        public string SelectedTab { get; set; }

        public string SelectedImageMenuItem { get; set; }

        private static string FilePath
        {
            get
            {
                return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ellemex"), "MiniHub"), "MiniHubSettings.xml");
            }
        }

        public static MiniHubSettings Load()
        {
            if (instance == null)
            {
                try
                {
                    if (File.Exists(FilePath))
                    {
                        using (var stream = File.OpenRead(FilePath))
                        {
                            instance = (MiniHubSettings)new XmlSerializer(typeof(MiniHubSettings)).Deserialize(stream);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A damaged or unreadable file starts the settings afresh.
                    if (!(ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException))
                    {
                        throw;
                    }

                    Trace.TraceError("MiniHub settings not read: " + ex.Message);
                }

                instance = instance ?? new MiniHubSettings();
            }

            return instance;
        }

        public static void Save()
        {
            var settings = Instance;
            var handler = settings.CollectSettings;
            if (handler != null)
            {
                handler(settings, EventArgs.Empty);
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                using (var stream = File.Create(FilePath))
                {
                    new XmlSerializer(typeof(MiniHubSettings)).Serialize(stream, settings);
                }
            }
            catch (IOException ex)
            {
                Trace.TraceError("MiniHub settings not saved: " + ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Trace.TraceError("MiniHub settings not saved: " + ex.Message);
            }
        }

        /// <summary>
        /// A saved window that would no longer lie on the screens (e.g. a monitor was removed) is
        /// forgotten, so the window opens where the XAML puts it.
        /// </summary>
        public void ValidateWindowPosition(Window window)
        {
            var visible = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop, SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            var saved = new Rect(WindowLeft, WindowTop, Math.Max(WindowWidth, 0), Math.Max(WindowHeight, 0));
            if (!visible.IntersectsWith(saved) || (window != null && (WindowWidth < window.MinWidth || WindowHeight < window.MinHeight)))
            {
                WindowWidth = 0;
                WindowHeight = 0;
            }
        }
    }
}
