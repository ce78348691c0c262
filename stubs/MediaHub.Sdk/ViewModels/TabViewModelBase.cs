// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// TabViewModelBase: the model of a tab of entries (TabEntries) over the local library. It hears of
// library changes made elsewhere (SmmNotificationHandler) and of a change of the "hide offline
// files" setting through ExternalMediaLibraryUpdateReceived, which a tab overrides to refresh its
// entries; HideOfflineFiles is the current setting (the host's ICoreSettings).

using System;
using System.ComponentModel;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class TabViewModelBase : ViewModelBase
    {
        private readonly ICoreSettings coreSettings;

        protected TabViewModelBase()
        {
            coreSettings = CompositionHelper.Default.Container.GetExportedValueOrDefault<ICoreSettings>();
            if (coreSettings != null)
            {
                coreSettings.PropertyChanged += CoreSettings_PropertyChanged;
            }

            SmmNotificationHandler.Instance.ExternalMediaLibraryUpdate += (sender, e) => ExternalMediaLibraryUpdateReceived(sender, e);
        }

        public abstract ICollectionView TabEntries { get; }

        protected bool HideOfflineFiles
        {
            get { return coreSettings != null && coreSettings.HideOfflineFiles; }
        }

        protected virtual void ExternalMediaLibraryUpdateReceived(object sender, EventArgs e)
        {
        }

        private void CoreSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HideOfflineFiles")
            {
                ExternalMediaLibraryUpdateReceived(sender, e);
            }
        }
    }
}
