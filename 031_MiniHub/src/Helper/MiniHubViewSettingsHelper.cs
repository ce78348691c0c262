namespace MiniHub.Helper
{
    using System.Collections.Generic;

    using Elnolin.Sdk.ViewModels;

    /// <summary>
    /// The settings of the MiniHub's views, by view name: DetailViewSettings hold the sort columns
    /// of the detail lists, Settings the other view settings (e.g. an album view's thumbnail size).
    /// A name asked for the first time gets no sort columns and the saved thumbnail size.
    /// </summary>
    public sealed class MiniHubViewSettingsHelper
    {
        private static readonly MiniHubViewSettingsHelper instance = new MiniHubViewSettingsHelper();

        private MiniHubViewSettingsHelper()
        {
            DetailViewSettings = new ViewSettingTable();
            Settings = new ViewSettingTable();
        }

        public static MiniHubViewSettingsHelper Instance
        {
            get { return instance; }
        }

        public ViewSettingTable DetailViewSettings { get; private set; }

        public ViewSettingTable Settings { get; private set; }

        public sealed class ViewSettingTable
        {
            private readonly Dictionary<string, ViewSetting> settings = new Dictionary<string, ViewSetting>();

            public ViewSetting this[string viewName]
            {
                get
                {
                    ViewSetting setting;
                    if (!settings.TryGetValue(viewName, out setting))
                    {
                        setting = new ViewSetting { ThumbnailSize = Properties.Settings.Default.ThumbnailSize };
                        settings.Add(viewName, setting);
                    }

                    return setting;
                }
            }
        }
    }
}
