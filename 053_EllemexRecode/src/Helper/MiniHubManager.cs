/*
 * Opens MiniHub over the main window and passes the files the user picks in it back into the
 * application. A single stub instance is reused: RunMiniHub configures it and attaches three event
 * handlers, and OnMiniHubClosed detaches them again and makes the launch command re-query
 * CanExecute. Each stub event is forwarded to the WPF dispatcher with BeginInvoke, so the file
 * list reaches the current view model on the UI thread.
 */
using System;
using MiniHub;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Collections.Generic;
using Ellemex.Recode.Resources;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.CommonContracts;

using IO = System.IO;

namespace Ellemex.Recode.Helper
{
    internal class MiniHubManager
    {
        private string _miniHubPath;

        public RelayCommand RunMiniHubRC { get; set; }

        public void RunMiniHub()
        {
            _miniHubPath = Utils.GetEllemexMiniHubFullPath();
            // When the resolved path does not exist, the user gets a message naming the browser,
            // and nothing is configured or opened.
            if (!IO.File.Exists(_miniHubPath))
            {
                ///Fixed bughunting issue: RCO-XXX "MediaBrowser" string is hardcoded.
                RecodeMessageBox.Show(
                    string.Format(StringLoader.LoadString("idsMiniHubIsNotInstalled"), "Ellemex MediaBrowser"),
                    "Ellemex MediaBrowser", null);
                return;
            }

            try
            {
                _miniHubStub.Folder = _miniHubPath;
                // The owner is the native handle of the main WPF window, taken with
                // WindowInteropHelper. The category flags are OR-ed in, so values already set on
                // the reused stub stay set.
                _miniHubStub.Owner = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle;
                _miniHubStub.Categories |= MediaCategories.Music;
                _miniHubStub.Categories |= MediaCategories.Videos;
                _miniHubStub.Categories |= MediaCategories.Movies;
                _miniHubStub.Selected = MediaCategories.Movies;
                _miniHubStub.ApplicationName = "EllemexRecode";
                _miniHubStub.ApplicationToken = "EllemexRecodeToken";
                _miniHubStub.Closed += OnMiniHubClosed;
                _miniHubStub.FilesAdded += OnFilesFromMiniHubAdded;
                _miniHubStub.KeysAdded += OnKeysFromMiniHubAdded;
                try
                {
                    // An InvalidOperationException from opening is ignored, while any other
                    // failure during setup is shown in a Windows Forms message box.
                    _miniHubStub.OpenMiniHub();
                }
                catch (InvalidOperationException)
                {
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void OnMiniHubClosed(object sender, EventArgs e)
        {
            // The handlers are removed here because every RunMiniHub call adds them to the same
            // stub; without this, a second run would invoke each handler twice.
            _miniHubStub.Closed -= OnMiniHubClosed;
            _miniHubStub.FilesAdded -= OnFilesFromMiniHubAdded;
            _miniHubStub.KeysAdded -= OnKeysFromMiniHubAdded;

            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() => MiniHubClosed()));
        }

        private void OnFilesFromMiniHubAdded(object sender, EventArgs e)
        {
            var addFileArgs = e as FilesAddedEventArgs;
            if (addFileArgs != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() => AddFilesToList(addFileArgs.FileNames)));
            }
        }

        private void AddFilesToList(IList<string> theFileList)
        {
            // Two passes drop null and non-existent paths. The first packs valid paths to the
            // front of an array of the same size, and the second copies only those into an array
            // of exact length. For example, a, null, b with a and b existing gives a, b, null
            // after the first pass, a count of 2 and the result a, b.
            string[] tempFileList = new string[theFileList.Count];
            int fileNameIndex = 0;
            foreach (var addfile in theFileList)
            {
                if (addfile != null && IO.File.Exists(addfile) && fileNameIndex < theFileList.Count)
                {
                    tempFileList[fileNameIndex++] = addfile;
                }
            }

            string[] realFileList = new string[fileNameIndex];
            fileNameIndex = 0;
            foreach (var filename in tempFileList)
            {
                if (fileNameIndex >= realFileList.Length)
                {
                    break;
                }
                realFileList[fileNameIndex++] = filename;
            }

            // The files go to the home view's import or to the current job list's import; with any
            // other current view model they are dropped.
            var currentVM = Locator.Instance.MasterVM.CurrentViewModel;
            if (currentVM is HomeVM)
            {
                Locator.Instance.HomeVM.ImportMedia(MediaSourceType.Any, realFileList, AddingStrategy.Add, false);
            }
            else if (currentVM is JobListVMBase)
            {
                (currentVM as JobListVMBase).StartImport(realFileList);
            }
        }

        private void OnKeysFromMiniHubAdded(object sender, EventArgs e)
        {
            var addKeysEventArgs = e as KeysAddedEventArgs;
            if (addKeysEventArgs != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() => AddKeysToList(addKeysEventArgs.Keys)));
            }
        }

        private void AddKeysToList(IList<long> theKeyList)
        {
        }

        private void MiniHubClosed()
        {
            try
            {
                // Raising CanExecuteChanged makes controls bound to the command re-check whether
                // MiniHub can be run again; any exception from it is swallowed.
                if (RunMiniHubRC != null)
                {
                    // Update CanExecute
                    RunMiniHubRC.RaiseCanExecuteChanged();
                }
            }
            catch (Exception)
            {
            }
        }

        private MiniHubStub _miniHubStub = new MiniHubStub();
    }
}
