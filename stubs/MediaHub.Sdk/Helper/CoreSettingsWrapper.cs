// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// CoreSettingsWrapper: runs the given update whenever a core setting that changes what the library
// views show (HideOfflineFiles) changes. The settings are the host's ICoreSettings export.

using System;
using System.ComponentModel;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Helper
{
    public class CoreSettingsWrapper
    {
        private readonly Action update;

        public CoreSettingsWrapper(Action update)
        {
            this.update = update;
            var settings = CompositionHelper.Default.Container.GetExportedValueOrDefault<ICoreSettings>();
            if (settings != null)
            {
                settings.PropertyChanged += Settings_PropertyChanged;
            }
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HideOfflineFiles")
            {
                update();
            }
        }
    }
}
