/*
 * Extension helpers that turn the job manager's devices into the list the UI offers, and map a
 * container format to a file extension. GetSupportedDevices keeps a device if any of its base
 * profiles passes IsSupportedProfile for the media source. SelectableDevices then drops devices
 * whose name appears in the hidden-devices setting. EnterProfileName shows a modal save-as dialog
 * and passes the chosen device and name back through its ref parameters.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.ViewModels;
using Settings = Ellemex.Recode.Properties.Settings;

namespace Ellemex.Recode.Helper
{
	public static class DeviceHelper
	{
        public static ObservableCollection<RecodeDevice> SelectableDevices(this RecodeJobManager jobManager, MediaSourceType type, bool checkIfThereAreProfiles = true)
        {
            ObservableCollection<RecodeDevice> selectableDevices = new ObservableCollection<RecodeDevice>();

            ObservableCollection<RecodeDevice> supportedDevices = GetSupportedDevices(jobManager, type, checkIfThereAreProfiles);
            ObservableCollection<MiniRecodeDevice> hiddenDevices = Settings.Default.Options.DevicesAndProfilesOptions.HiddenDevices;

            bool addDevice;
            foreach (RecodeDevice di in supportedDevices)
            {
                addDevice = false;

                foreach (MiniRecodeDevice hi in hiddenDevices)
                {
                    // A name match sets addDevice, so true here means the device is hidden and
                    // skipped; matching compares names only.
                    if (di.Name == hi.Name)
                    {
                        addDevice = true;
                        break;
                    }
                }

                if (!addDevice)
                {
                    selectableDevices.Add(di);
                }
            }

            return selectableDevices;
        }

        public static bool EnterProfileName(MediaSourceType mediaSourceType, ref string profileName, ref RecodeDevice selectedDevice, bool newProfile)
        {
            ProfileSaveAsDialogVM vm = new ProfileSaveAsDialogVM(profileName, selectedDevice, mediaSourceType, newProfile);

            SaveAsProfileDlg dlg = new SaveAsProfileDlg(vm);
            dlg.ShowDialog();

            // On cancel the ref arguments keep their incoming values.
            if (dlg.IsCancel)
            {
                // user cancelled
                return false;
            }
            else
            {
                selectedDevice = vm.SelectedDevice;
                profileName = vm.ProfileName;

                // An accepted dialog with a null or empty name returns false, but both ref
                // arguments have already been overwritten.
                return !String.IsNullOrEmpty(profileName);
            }
        }

		public static ObservableCollection<RecodeDevice> GetSupportedDevices(this RecodeJobManager jobManager, MediaSourceType mediaSource, bool checkIfThereAreProfiles = true)
		{
			ObservableCollection<RecodeDevice> supportedDevices = new ObservableCollection<RecodeDevice>();

			// A null job manager gives an empty collection rather than an exception.
			if (jobManager != null)
			{
				foreach (var recodeDevice in jobManager.AllDevices)
				{
					// With the check off, every device is listed whatever the media source.
					if (!checkIfThereAreProfiles)
					{
						supportedDevices.Add(recodeDevice);
						continue;
					}

					// Check the supported Media Source of the device profiles
					foreach (RecodeBaseProfile profile in recodeDevice.BaseProfiles)
					{
						if (profile.IsSupportedProfile(mediaSource))
						{
							supportedDevices.Add(recodeDevice);
							break;
						}
					}
				}
			}

			return supportedDevices;
		}

	    public static bool IsSupportedProfile(this RecodeBaseProfile profile, MediaSourceType mediaSource)
	    {
		    // A profile that lists no media types counts as supporting every source.
		    return (profile.SupportedMediaTypes.Count() == 0) || (profile.SupportedMediaTypes.Contains(mediaSource));
	    }

	    public static string Ext(this ContainerFormats container)
		{
			switch (container)
			{
				case ContainerFormats.Automatic:
					return String.Empty;

				case ContainerFormats.ThreeGP:
					return "3gp";
				default:
					// Other formats use the lowercased enum name, so a member named Mkv would give
					// "mkv"; ThreeGP is special-cased because this rule would give "threegp".
					return container.ToString().ToLower();
			}
		}
	}
}
