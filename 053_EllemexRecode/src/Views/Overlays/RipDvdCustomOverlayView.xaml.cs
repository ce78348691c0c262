/*
 * Backs a WPF overlay where the user chooses how disabled DVD titles are handled: delete them,
 * show a generic picture, or show a custom image file. The radio button handlers set
 * DisableStrategy. Its setter writes the choice into the job of the RipDvdJobListVM DataContext,
 * calls UpdateState, then stores the value and raises PropertyChanged. On load, the job's stored
 * DvdDisableStrategyType and UseCustomPicture flag are mapped back to a strategy, and the job view
 * model's picture is copied into the DisablePicture dependency property. Custom images come from
 * the stored path or an open-file dialog, and LoadCustomPicture is where the path, flag and
 * Picture strategy are recorded on the job.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Drawing;
using System.IO;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.ViewModels;


namespace Ellemex.Recode.Views.Overlays
{
    /// <summary>
    /// RipDvdCustomOverlayView
    /// </summary>
    public partial class RipDvdCustomOverlayView : OverlayViewBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Runs DesignerSupport.Initialize once for the type, before any instance is created.
        /// </summary>
        static RipDvdCustomOverlayView()
        {
            DesignerSupport.Initialize();
        }

        public RipDvdCustomOverlayView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the default is null and there is no change callback; it
        /// holds the view's copy of the picture shown.
        /// </summary>
        public static readonly DependencyProperty DisablePictureProperty = DependencyProperty.Register(
            "DisablePicture", typeof(Bitmap), typeof(RipDvdCustomOverlayView));

        /// <summary>
        /// Starts with an empty delegate so OnPropertyChanged can invoke the event without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public void OnPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        public Bitmap DisablePicture
        {
            get { return (Bitmap)GetValue(DisablePictureProperty); }
            set { SetValue(DisablePictureProperty, value); }
        }

        /// <summary>
        /// Starts at Delete, and the setter returns early when the value is unchanged. Setting
        /// Delete while the field is still Delete, as on loading a Delete job, writes nothing to
        /// the job and skips UpdateState.
        /// </summary>
        private DisableStrategyType _disableStrategy = DisableStrategyType.Delete;

        public DisableStrategyType DisableStrategy
        {
            get
            {
                return _disableStrategy;
            }
            
            set
            {
                if(_disableStrategy == value)
                {
                    return;
                }

                // If the DataContext or its job view model is not of the expected type, the setter
                // returns and the stored strategy stays as it was.
                if (!(this.DataContext is RipDvdJobListVM jobListViewModel))
                {
                    return;
                }

                if (!(jobListViewModel.JobViewModel is RipDvdJobVM jobViewModel))
                {
                    return;
                }
                
                switch(value)
                {
                    case DisableStrategyType.Delete:
                        jobListViewModel.JobViewModel.Job.DisableStrategyType = DvdDisableStrategyType.Delete;
                        break;
        
                    case DisableStrategyType.Picture:
                        // Clears the custom flag and the view model's picture before switching the
                        // job to the Picture strategy, then copies the view model's picture into
                        // the view after that reset.
                        jobViewModel.Job.UseCustomPicture = false;
                        jobViewModel.DisablePicture = null;
                        jobViewModel.Job.DisableStrategyType = DvdDisableStrategyType.Picture;
                        DisablePicture = jobViewModel.DisablePicture;
                        break;
        
                    // Tries the stored path first. If it is empty or fails to load, the dialog
                    // opens; a cancel or a failed load returns before UpdateState, so the previous
                    // strategy is kept.
                    case DisableStrategyType.CustomPicture:
                        bool b = false;
                        if (string.IsNullOrEmpty(jobViewModel.Job.CustomPicturePath) == false)
                        {
                            b = LoadCustomPicture(jobViewModel.Job.CustomPicturePath);
                        }
        
                        if (b == false)
                        {
                            if(!BrowseForCustomPicture())
                            {
                                return;
                            }
                        }
                        DisablePicture = jobViewModel.DisablePicture;
                        break;
        
                    default:
                        break;
                }

                // Runs only after the job has been changed and before the new value is stored and
                // announced.
                jobListViewModel.JobViewModel.UpdateState();

                _disableStrategy = value;
                OnPropertyChanged("DisableStrategy");
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            if(!(this.DataContext is RipDvdJobListVM jobListViewModel))
            {
                return;
            }

            // Opens the dialog at the current custom path. The result is ignored because a
            // successful load updates the job itself.
            BrowseForCustomPicture(jobListViewModel.JobViewModel.Job.CustomPicturePath);
        }

        private void rbnDelete_Checked(object sender, RoutedEventArgs e)
        {
            this.DisableStrategy = DisableStrategyType.Delete;
        }

        private void rbnCustomPicture_Checked(object sender, RoutedEventArgs e)
        {
            this.DisableStrategy = DisableStrategyType.CustomPicture;
        }

        private void rbnGenericPicture_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DisableStrategy = DisableStrategyType.Picture;
        }

        private void root_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.DataContext is RipDvdJobListVM jobListViewModel)
            {
                // Delete maps to Delete; every other stored type maps to CustomPicture or Picture
                // by UseCustomPicture. This goes through the setter, so CustomPicture reloads the
                // stored path and may open the dialog if the file cannot be loaded.
                switch (jobListViewModel.JobViewModel.Job.DisableStrategyType)
                {
                    case DvdDisableStrategyType.Delete:
                        this.DisableStrategy = DisableStrategyType.Delete;
                        break;

                    case DvdDisableStrategyType.DvdDeleteTitleWithoutWarning:
                    case DvdDisableStrategyType.Picture:
                    default:
                        this.DisableStrategy = jobListViewModel.JobViewModel.Job.UseCustomPicture ? DisableStrategyType.CustomPicture : DisableStrategyType.Picture;
                        break;
                }

                // The cast assumes the job view model is a RipDvdJobVM.
                System.Drawing.Bitmap disablePicture = ((RipDvdJobVM)jobListViewModel.JobViewModel).DisablePicture;

                DisablePicture = disablePicture;
            }
        }

        private bool LoadCustomPicture(string path)
        {
            if (!(this.DataContext is RipDvdJobListVM jobListViewModel))
            {
                return false;
            }

            // Any exception from the Bitmap constructor, such as a missing file or a non-image,
            // returns false and leaves the job unchanged.
            try
            {
                Bitmap customPicture = new Bitmap(path);
                if (customPicture != null)
                {
                    ((RipDvdJobVM)jobListViewModel.JobViewModel).DisablePicture = DisablePicture = customPicture;
                    // With the bitmap set on both the view model and the view, the job is marked
                    // as custom with the Picture strategy. root_Loaded later maps this back to
                    // CustomPicture.
                    jobListViewModel.JobViewModel.Job.UseCustomPicture = true;
                    jobListViewModel.JobViewModel.Job.CustomPicturePath = path;
                    jobListViewModel.JobViewModel.Job.DisableStrategyType = DvdDisableStrategyType.Picture;
                    txtCustomPicturePath.Text = path;
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        private bool BrowseForCustomPicture(string fileName = "")
        {
            // An empty fileName starts in My Pictures; otherwise the dialog starts in that file's
            // folder. The filter comes from a resource string.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog() {
                FileName = fileName,
                InitialDirectory = string.IsNullOrEmpty(fileName) ? Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) : Path.GetDirectoryName(fileName),
                Filter = Recode.Resources.StringLoader.LoadString("idsPathFilterImages"),
            };

            // A null result from ShowDialog counts as a cancel.
            if ((dlg.ShowDialog() ?? false) == false)
            {
                return false;
            }

            return LoadCustomPicture(dlg.FileName);
        }

        /// <summary>
        /// Playback uses the locator's disc playback view model.
        /// </summary>
        protected override MasterPlaybackVM PlaybackVM => Helper.Locator.Instance.DiscPlaybackVM;

        private void OnStreamSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Stream selection changes are forwarded to the tree list control so it re-evaluates
            // its enabled state.
            this.treeListControl.NotifyEnabledStateChanged();
        }
    }
}
