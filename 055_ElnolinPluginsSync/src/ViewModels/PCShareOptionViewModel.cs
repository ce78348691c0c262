/*
 * Backs the PC sharing options page. InitProperties loads the enable flag and sync folder; until
 * it runs, the properties hold their defaults (enabled, empty path). The browse command normalizes
 * a chosen folder so that it ends in the sync subfolder. Apply writes both values to settings,
 * cancels every PC storage task when sharing goes from on to off, and then reconfigures sharing on
 * a worker thread. Turning sharing off while PC copy, upload, move or sync tasks exist asks the
 * user to confirm, and declining keeps sharing on.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;

using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Ellemex.DeviceManagerLibrary;
using EvdaZa;
using EvdaZa.Extensions;
using EvdaZa.Helper;
using Ellemex.License;

using Elnolin.Plugins.Sync.Dialogs;
using Elnolin.Plugins.Sync.Properties;
using Elnolin.Plugins.Sync.Resources;
using Elnolin.Plugins.Sync.Service;

using Elnolin.Sdk;
using Elnolin.Sdk.Enums;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;
using Elnolin.ViewModels;

using Elnolin.DeviceOperations;
namespace Elnolin.Plugins.Sync.ViewModels
{
    public class PCShareOptionViewModel : ViewModelBase, IOptionsDialog
    {
        private bool isPCShareEnable = true;
        private string syncFolderPath = string.Empty;

        private const string syncFolderName = "SyncUP";

        public void InitProperties()
        {
            // The value assigned here equals the saved setting, so PCShareEnableChanged never
            // prompts during loading.
            IsPCShareEnable = Settings.Default.IsPCShareEnable;
            string syncFolder = SetupDialogViewModel.GetSyncFolderPath();
            SyncFolderPath = syncFolder;
        }
     
        /// <summary>
        /// Makes sure the sync folder ends with the sync subfolder, creating it if needed.
        /// </summary>
        /// <param name="syncFolder"></param>
        /// <returns></returns>
        public static string CheckSyncFolder(string syncFolder)
        {
            // A null folder is returned unchanged.
            if (syncFolder == null)
            {
                return syncFolder;
            }
            string subFolderName = syncFolderName;
            string delimiter = "\\";
            // A trailing backslash is removed here and re-appended at the end. Otherwise delimiter
            // becomes empty, so the result has no trailing backslash.
            if (syncFolder.EndsWith(delimiter, StringComparison.OrdinalIgnoreCase))
            {
                syncFolder = syncFolder.Remove(syncFolder.Length - delimiter.Length, delimiter.Length);
            }
            else
            {
                delimiter = "";
            }
            // Example: "C:\Data\" becomes "C:\Data", then "C:\Data\SyncUP" is created if missing,
            // and "C:\Data\SyncUP\" is returned. The match is case-insensitive and ignores the
            // separator, so "D:\mysyncup" counts as already ending in the subfolder and is left as
            // is.
            if (!syncFolder.EndsWith(subFolderName, StringComparison.OrdinalIgnoreCase))
            {
                string tempFolder = syncFolder;
                syncFolder = syncFolder + "\\" + subFolderName;
                try
                {
                    if (!Directory.Exists(syncFolder))
                    {
                        Directory.CreateDirectory(syncFolder);
                    }
                }
                catch (IOException )
                {
                    syncFolder = tempFolder;
                }
            }
            syncFolder += delimiter;
            return syncFolder;         
        }


        /// <summary>
        /// Gets or sets a value indicating whether [IsPCShare Enable].
        /// </summary>
        /// <value><c>true</c> if PC sharing is enabled; otherwise, <c>false</c>.</value>
        public bool IsPCShareEnable
        {
            get
            {
                return isPCShareEnable;
            }
            set
            {
                // The stored value is the result of PCShareEnableChanged. It can differ from the
                // requested value if the user declines to disable sharing.
                isPCShareEnable = PCShareEnableChanged(value);
                ReportPropertyChanged("IsPCShareEnable");
            }
        }

        /// <summary>
        /// A prompt appears only when sharing is saved as on, the new value is off, and a PC
        /// transfer task exists. Any answer other than Yes, with No as the default, returns true
        /// instead.
        /// </summary>
        public static  bool PCShareEnableChanged(bool isPCEnable)
        {
            bool result = isPCEnable;
            if (Settings.Default.IsPCShareEnable)
            {
                if (isPCEnable == false)
                {
                    if (IsPCExistTask())
                    {
                        string caption = Strings.IDS_SYNCPLUGIN_PCSHARE_DISABLE_CAPTION;
                        string contentKey = Strings.IDS_SYNCPLUGIN_PCSHARE_DISABLE_CONTENT;
                        if (MessageBoxResult.Yes != UXMessageBox.Show(contentKey, caption, MessageBoxButton.YesNo, (BitmapFrame)null, MessageBoxResult.No))
                        {
                            result = !isPCEnable;
                        }
                    }
                }
            }
            return result;
        }

        private static bool IsPCExistTask()
        {
            var tasklist = DeviceTaskManager.Instance.AllDeviceTasks;
            foreach (var item in tasklist)
            {
                if (item.DeviceItemType == Ellemex.DeviceManagerLibrary.DeviceType.PCStorage)
                {
                    // Only copy, upload, move, sync and logical sync operations count as blocking
                    // work.
                    if (item.OperationType == OperationType.CopyOperation || item.OperationType == OperationType.UploadOperation || item.OperationType == OperationType.MoveOperation || item.OperationType == OperationType.SyncOperation || item.OperationType == OperationType.LogicalSyncOperation)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// cancel all pc sync task ,call it when disenable pc share from pc device.
        /// </summary>
        private static void CancelAllPCTask()
        {
            var tasklist = DeviceTaskManager.Instance.AllDeviceTasks;
            foreach (var item in tasklist)
            {
                if (item.DeviceItemType == Ellemex.DeviceManagerLibrary.DeviceType.PCStorage)
                {
                    item.Cancel();
                }
            }
        }

        /// <summary>
        ///get BrowseFolder Command.
        /// </summary>
        public ICommand BrowseFolderCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = (obj) =>
                    {
                        string path = OptionDialog.BrowseForFolder(SyncFolderPath);
                        // A null or empty result from the folder dialog leaves the current path
                        // unchanged.
                        if (!string.IsNullOrEmpty(path))
                        {
                            SyncFolderPath = CheckSyncFolder(path);
                        }
                    }
                };
            }
        }
       
        public string SyncFolderPath
        {
            get { return syncFolderPath; }
            set 
            {
                syncFolderPath = value;
                ReportPropertyChanged("SyncFolderPath");
            }
        }
        
        public void Apply()
        {
            // The saved flag must be compared before the next line overwrites it; otherwise the
            // on-to-off case could not be detected.
            if (Settings.Default.IsPCShareEnable && !IsPCShareEnable)
            {
                CancelAllPCTask();
            }
            Settings.Default.IsPCShareEnable = IsPCShareEnable;          
            LibraryOptionsViewModel librarymodel = CompositionHelper.Default.Container.GetExportedValue<LibraryOptionsViewModel>();
            if (librarymodel != null && !string.IsNullOrEmpty(SyncFolderPath))
            {
                foreach (var item in librarymodel.WatchedFolders)
                {
                    string syncFolder = SyncFolderPath.TrimEnd('\\');
                    syncFolder.StartsWith(item.IndexedFolder.FolderPath.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
                }
            }

            // The path is saved even when it is empty.
            Settings.Default.SyncFolderPath = SyncFolderPath;
            Settings.Default.Save();
            // The work item reads IsPCShareEnable when it runs, not when it is queued.
            CustomThreadPool.QueueUserWorkItem(() =>
           {             
               DeviceManager.Instance.EnablePCSharing(IsPCShareEnable);
               SetupDialogViewModel.InitSyncPath();
           });
        }

        public void Revert()
        {        
            // The saved value goes back through PCShareEnableChanged, which cannot prompt because
            // the value matches the setting.
            IsPCShareEnable = Settings.Default.IsPCShareEnable;
            CustomThreadPool.QueueUserWorkItem(() =>
            {
                SetupDialogViewModel.InitSyncPath();
            });
        }
    }

}
