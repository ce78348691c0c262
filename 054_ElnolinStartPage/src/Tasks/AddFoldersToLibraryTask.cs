/*
 * Adds a start page task to the media library group that runs the folder scan wizard and adds the
 * chosen folders to the library. The wizard returns the folders through a callback. That callback
 * queues the work on the application dispatcher. There, each folder is offered to the library
 * options view model, and changes are applied once if any folder was accepted. The task always
 * reports itself as licensed and has no icon tooltip.
 */
namespace Elnolin.StartPage.Tasks
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using EvdaZa;
    using Ellemex.License;
    using Ellemex.MediaLibrary;
    using Elnolin.Sdk.Helper;
    using Elnolin.Sdk.Resources;
    using Elnolin.Sdk.ViewModels;
    using Elnolin.StartPage.Contracts;
    using Elnolin.StartPage.ViewModels;
    using EvdaZa.Helper;

    /// <summary>
    /// The first argument must equal MediaLibraryStartPageGroup.ContractName. That is what ties
    /// this task to that group.
    /// </summary>
    [ExportStartPageTask("StartPage.MediaLibraryStartPageGroup", 1.0D)]
    public class AddFoldersToLibraryTask : IStartPageTask
    {
        public const string AutomationIdString = "AddFoldersToLibraryTask";

        const string taskName = "AddFoldersToLibraryTask";

        public string Title
        {
            get
            {
                return Strings.IDS_OPTIONDLG_INDEXED_FOLDERS_WIZARDBUTTON;
            }
        }

        public string IconToolTip
        {
            get { return null; }
        }

        public ImageSource Icon
        {
            get
            {
                return new System.Windows.Media.Imaging.BitmapImage(
                    new Uri("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_kwik_24.png"));
            }
        }

        /// <summary>
        /// A new command is built on each read. It cannot execute while the wizard singleton
        /// reports that it is running.
        /// </summary>
        public ICommand Command
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (d) => (!FolderScanWizard.Instance.IsRunning),
                    ExecuteCallback = (d) => FolderScanWizard.Instance.Launch((folders) =>
                    {
                        // The folder handling is queued asynchronously on the application's
                        // dispatcher, so the wizard callback returns before any folder is added.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The library options view model is fetched from the container at the
                            // moment the folders arrive, not when the task is created.
                            var vm = Elnolin.Sdk.CompositionHelper.Default.Container.GetExportedValue<ILibraryOptionsViewModel>();

                            bool bSomethingAdded = false;

                            WaitCursor.Start();

                            foreach (var dir in folders)
                            {
                                // Null or empty entries are skipped. A folder counts only if
                                // TryAddFolder returns true.
                                if (!string.IsNullOrEmpty(dir))
                                {
                                    if (vm.TryAddFolder(dir))
                                    {
                                        bSomethingAdded = true;
                                    }
                                }
                            }

                            // Apply runs once, after the loop, and only if at least one folder was
                            // accepted. For example, with ["", "X"] and X accepted, there is one
                            // TryAddFolder call and one Apply. An empty or fully rejected list
                            // never calls Apply.
                            if (bSomethingAdded)
                            {
                                vm.Apply();
                            }
                        }));
                    })
                };
            }
        }

        public bool IsLicensed
        {
            get { return true; }
        }

        public string AutomationId
        {
            get { return AutomationIdString; }
        }

        public string TaskName
        {
            get { return taskName; }
        }
    }
}
