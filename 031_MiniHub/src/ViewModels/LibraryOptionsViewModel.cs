/*
 * Library options for this app, with the hide-offline-files choice kept in the application
 * settings. The constructor seeds the property from the stored value, and the save override writes
 * the current property back.
 */
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;

namespace MiniHub.ViewModels
{
	[ExportViewModel(ContractName)]
	public class LibraryOptionsViewModel : LibraryOptionsViewModelBase
	{
		public const string ContractName = "MiniHub.LibraryOptionsViewModel";

		public LibraryOptionsViewModel()
			: base()
		{
			HideOfflineFiles = Properties.Settings.Default.HideOfflineFiles;
			IsMiniHubOptions = true;
		}

		protected override bool HideOfflineFilesState
		{
			get { return Properties.Settings.Default.HideOfflineFiles; }
		}

		protected override void SaveHideOfflineFilesState()
		{
			Properties.Settings.Default.HideOfflineFiles = HideOfflineFiles;
		}

		protected override bool IsMiniHub
		{
			get { return true; }
		}
	}
}
