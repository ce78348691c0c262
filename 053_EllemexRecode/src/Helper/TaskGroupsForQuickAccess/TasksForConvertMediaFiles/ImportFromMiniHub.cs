/*
 * Home-view task that starts the mini hub through a MiniHubManager. The constructor starts it at
 * once only when the launch option is on, the mini hub is installed and the caller passes the
 * first-start flag. The command is created lazily on its first read and registered with the
 * manager, after the constructor has cleared that registration. Running it while unlicensed
 * advertises the limitation without consuming it; otherwise the manager starts the mini hub and
 * the command's can-execute state is raised again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Ellemex.License;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles
{
    public class ImportFromMiniHub : ImportTaskBase
    {
        #region Private Fields
        /// <summary>
        /// Inserted into the localized title and tooltip format strings.
        /// </summary>
        private static readonly String _miniHubProductName = "Ellemex MediaBrowser";// This is only a fallback variable if we can't find a readable product name from the executable 
        private RelayCommand _runMiniHub;
        private MiniHubManager _miniHubManager = new MiniHubManager();
        #endregion


        public ImportFromMiniHub(bool licensed, bool firstStart)
            : base("idsImportFromMiniHub", licensed, null)
        {
            if (_miniHubManager == null)
            {
                _miniHubManager = new MiniHubManager();
            }
            _miniHubManager.RunMiniHubRC = null;

            if (Settings.Default.Options.ImportOptions.LaunchEllemexMiniHubWithRecode)
            {
                if (Utils.IsEllemexMiniHubInstalled())
                {
                    if (firstStart)
                        RunMiniHub();
                }
            }
        }

        public override String Title
        {
            get
            {
		        return String.Format(StringLoader.LoadString(AutomationID), _miniHubProductName);
            }
        }

        public override ICommand Command
        {
            get
            {
                // Built once per instance, so every read returns the same RelayCommand and the
                // manager holds a reference to that one command.
                if (_runMiniHub == null)
                {
                    _runMiniHub = new RelayCommand((p) => { RunMiniHub(); },
                        (p) => { return EnableMiniHubLink(); });
                    _miniHubManager.RunMiniHubRC = _runMiniHub;
                }
                return _runMiniHub;
            }
        }

        public override String TextToolTip
        {
            get
            {
                return String.Format(StringLoader.LoadString("idsImportFromMiniHubToolTip"), _miniHubProductName);
            }
        }

        #region Private methods

        private void RunMiniHub()
        {
            if (!IsLicensed)
            {
                LicenseHelper.AdvertiseButDontConsume(LicenseLimitationId.ImportFromMiniHubVideo);
                return;
            }

            if (_miniHubManager == null)
            {
                _miniHubManager = new MiniHubManager();
            }
            _miniHubManager.RunMiniHub();
            if (_runMiniHub != null)
            {
                _runMiniHub.RaiseCanExecuteChanged();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Calling it via RelayCommand")]
        private bool EnableMiniHubLink()
        {
            return true;
        }

        #endregion
    }
}
