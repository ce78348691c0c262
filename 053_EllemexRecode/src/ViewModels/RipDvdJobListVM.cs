/*
 * Runs the DVD ripping screen. Importing a disc into a job view model starts a background
 * DVDImportTask, and that task's state, progress and preview events are relayed to the UI thread
 * through the dispatcher. The _importer field is shared by the completion handler, Cancel and
 * CancelImport, and it is cleared under _importerLockObject. Target choice lives in two linked
 * properties: CurrentTargetID writes the profile and the saved setting, and CurrentTarget holds
 * the matching Target; each setter updates the other. A profile change rebuilds the target list
 * and restores the last used target and rip mode when the new profile supports them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using Ellemex.License;
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Contracts;
using Ellemex.Recode.Controls;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.JobProcessing;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;


namespace Ellemex.Recode.ViewModels
{
    #region RipDVDJobListVM : RipDiscJobListVM, IImportPreviewChange

    public sealed class RipDvdJobListVM : RipDiscJobListVM, IImportPreviewChange, IImportProgressChange
    {
        #region IImportChanged

        /// <summary>
        /// Initialized with an empty delegate, so they can be raised without a null check even when
        /// nothing subscribes.
        /// </summary>
        public event PreviewDelegate ImportPreviewChange = delegate { };
        public event EventHandlerProgress ImportProgressChange = delegate { };

        #endregion
        #region fields

        #region private

        /// <summary>
        /// Set when ImportViewModel starts an analysis and nulled by the completion handler on the
        /// dispatcher. CancelImport and Cancel read it to stop the running task.
        /// </summary>
        private DVDImportTask _importer;
        private bool _isCancelJobsEnabled = true;
        /// <summary>
        /// Replaced wholesale by ResetTargetsAndModes rather than edited in place.
        /// </summary>
        private List<Target> _allTargets = new List<Target>();
        private Target _currentTarget;
        /// <summary>
        /// Guards the moment _importer is nulled against CancelImport calling Stop on it.
        /// </summary>
        private object _importerLockObject = new object();

        #endregion

        #endregion

        #region constructors

        public RipDvdJobListVM()
            : base(MediaSourceType.DVD, RecodeJobType.DiscRippingJob, "MainViewMode.DiscRippingJobs")
        {
            UpdateTitle();
        }

        #endregion

		#region RippingOptions
		public override OutputSizeTypes CurrentQuality
		{
			get
			{
				return base.CurrentQuality;
			}
			set
			{
				// The base value is stored first, so CurrentBaseProfileInfo already reflects it.
				// The expand event fires only when the chosen quality is SetQuality and a job view
				// model exists.
				base.CurrentQuality = value;
				//special case: open expander on advanced quality value change
				if( JobViewModel != null && CurrentBaseProfileInfo.OutputSizeTypeID.ID == OutputSizeTypes.SetQuality )
				{
					( JobViewModel as RipDvdJobVM ).FireExpandAdvancedQualitySettingsEvent();
				}
			}
		}

        

        public bool IsCancelJobsEnabled
        {
            get
            {
                return this._isCancelJobsEnabled;
            }
            set
            {
                this._isCancelJobsEnabled = value;
                ReportPropertyChanged("IsCancelJobsEnabled");
            }
        }       

        #endregion

        #region protected override methods
        protected override void Initialize( MediaContentJobVM jobViewModel, bool isNewJob )
        {
            // Only RipDvdJobVM instances get the DVD-specific set-up; any other type goes straight
            // to the base initializer.
            RipDvdJobVM ripDvdJobVM = jobViewModel as RipDvdJobVM;
            if( ripDvdJobVM != null )
            {
                if( isNewJob )
                {
                    //prevent to spawn new windows if e.g. LastSelectedRecoder is deleted
                    // set all parameter outside the base.Initialize() -> the parameter can be set to the information of the recorder capabilities
                    jobViewModel.Job.Copies = 1;
                    // New jobs take one copy plus the burn speed, recorder, rip mode and target
                    // type from the last saved DiscRipping options.
                    jobViewModel.Job.RecorderSpeed = ( int )Recode.Properties.Settings.Default.Options.DiscRipping.LastSelectedBurnSpeed;
                    jobViewModel.Job.RecoderID = Recode.Properties.Settings.Default.Options.DiscRipping.LastSelectedRecorder;
                    jobViewModel.Job.BaseProfile.RippingModeID.ID = Recode.Properties.Settings.Default.Options.DiscRipping.LastSelectedRippingMode;
                    jobViewModel.Job.BaseProfile.TargetTypeID.ID = Recode.Properties.Settings.Default.Options.DiscRipping.LastSelectedTargetType;
                }
                else
                {
                    // An existing job restores its own target, which also rewrites the saved
                    // target setting through the CurrentTargetID setter.
                    CurrentTargetID = ripDvdJobVM.CurrentTargetID;
                }
            }
            base.Initialize( jobViewModel, isNewJob );
        }
 

        public override void StartImport( string[] paths, int insertIndex )
        {
            // Feeds the shared import path with the DVD ripping limitation and the DVD media type.
            this.ImportMedia( paths, LicenseLimitationId.DVDRipping, MediaSourceType.DVD, insertIndex );
        }


        public override void ImportViewModel( MediaContentJobVM jobViewModel )
        {
            base.ImportViewModel( jobViewModel );

            // A view model that isn't a RipDvdJobVM leaves JobViewModel null after this cast.
            JobViewModel = jobViewModel as RipDvdJobVM;
            ShowView();
            // MediaSourceHandling is done in background. Run the MediaSourceHandling after RipDvdJobVM is initialized.
            // After that, the background work is started!
            // The MediaSource determination can not be done inside "Initializing"
            if( jobViewModel != null && jobViewModel.MediaSource == null )
            {
                // The task is started only when the job has no media source yet. Both handlers are
                // removed again once the task reaches a final state.
                this._importer = new DVDImportTask( 1, JobViewModel as RipDvdJobVM ); 
                this._importer.PropertyChanged += this.OnImporterPropertyChange;
                this._importer.PreviewChange += this.OnPreviewChange;
                this._importer.Start();
            }
        }

        #endregion

        private void OnImporterPropertyChange( object sender, PropertyChangedEventArgs e )
        {
            DVDImportTask task = sender as DVDImportTask;
            if( task != null )
            {
                // UI changes for every property below are posted to the dispatcher rather than
                // made in this handler.
                if( e.PropertyName == "TaskState" )
                {
                    switch( task.TaskState )
                    {
                        case TaskState.Done:
                        case TaskState.Failed:
                        // All three end states share one path: the overlay is turned off, the
                        // handlers are detached and _importer is cleared. Done stops there.
                        case TaskState.Aborted:
                            // Update GUI
                            this.Dispatcher.BeginInvoke(
                                new Action(
                                    delegate()
                                    {
                                        this.OverlayIsActive = false;
                                        this.OverlayType = string.Empty;

                                        if( this._importer != null )
                                        {
                                            this._importer.PropertyChanged -= this.OnImporterPropertyChange;
                                            this._importer.PreviewChange -= this.OnPreviewChange;

                                            //clear between lock
                                            lock( this._importerLockObject )
                                            {
                                                // Cleared under the lock, so a concurrent
                                                // CancelImport either sees the task and stops it, or
                                                // sees null and does nothing.
                                                this._importer = null;
                                            }

                                            if( task.TaskState != TaskState.Done )
                                            {
                                                // An aborted import removes its job. A failed one
                                                // shows the task's own message, or a generic DVD
                                                // import error if there is none. In both cases the
                                                // home view is selected afterwards.
                                                if( task.TaskState == TaskState.Aborted )
                                                {
                                                    task.JobViewModel.RemoveJobCommand.Execute( null );
                                                }
                                                else
                                                {
                                                    if( !String.IsNullOrEmpty( task.ErrorMessage ) )
                                                    {
                                                        RecodeMessageBox.ShowLocalized( task.ErrorMessage, "idsDlgCaptionError" );
                                                    }
                                                    else
                                                    {
                                                        RecodeMessageBox.ShowLocalized( "idsDlgMessageDVDImportFailed", "idsDlgCaptionError" );
                                                    }
                                                    //don't delete stack item if import treat in the last step together with adding items
                                                    if( task.JobViewModel != null && ( string.IsNullOrEmpty( task.JobViewModel.Job.UniqueMediaID ) ) )
                                                    {
                                                        this.JobStack.DeleteStackItem( task.JobViewModel , false , true );
                                                    }
                                                }

                                                this.OverlayIsActive = false;
                                                Locator.Instance.MasterVM.TrySelectView( MainViewMode.Home );
                                            }
                                        }
                                    } // Send Delegate
                                    )
                                );
                            // Set straight away in this handler, before the queued UI work has
                            // run, so IsImporting can turn false while the overlay is still shown.
                            this.IsImporting = false;
                            break;
                        default:
                            break;
                    }
                }
                else if( e.PropertyName == "IsAnalysisRunning" )
                {
                    // Update GUI
                    this.Dispatcher.BeginInvoke(
                        new Action(
                            delegate()
                            {
                                // Analysis start shows the progress overlay and re-announces
                                // IsImporting; analysis end only hides the overlay.
                                if( task.IsAnalysisRunning == true )
                                {
                                    this.OverlayType = MainViewMode.ProgressOverlay;
                                    this.OverlayIsActive = true;
                                    ReportPropertyChanged("IsImporting");
                                }
                                else
                                {
                                    this.OverlayIsActive = false;
                                }
                            } // Send Delegate
                            )
                        );
                }
                else if( e.PropertyName == "TaskProgress" )
                {
                    // Update GUI
                    this.Dispatcher.BeginInvoke(
                        new Action(
                            delegate()
                            {
                                // The task's source name and progress are read when the delegate
                                // runs, not when the change was raised.
                                ImportProgressChange( this, new EventArgsProgress { Name = task.SourceName, Value = task.TaskProgress } );
                            }
                            )
                        );
                }
            }
        }

        private void OnPreviewChange( object sender, PreviewArgs args )
        {
            // Preview args pass through unchanged; only the raising of the event moves to the
            // dispatcher.
            this.Dispatcher.BeginInvoke(
                        new Action( delegate() {
                            // Fire Event
                            this.ImportPreviewChange( this, args );
                        } )
            );
        }

        public override void CancelImport()
        {
            // With no running import, the confirmation dialog is not shown at all.
            if( this._importer == null )
            {
                return;
            }

            if( this.ConfirmCancel() )
            {
                //clear between lock
                lock( this._importerLockObject )
                {
                    // Re-checked inside the lock because the completion handler may have cleared
                    // _importer while the dialog was open.
                    if( this.IsImporting == true && this._importer != null )
                    {
                        this._importer.Stop();
                    }
                }
            }
        }


        public override bool CanClose()
        {
            // && binds tighter than ||, so closing is allowed with no job view model, with no
            // background queue, or with a queue that is idle and has nothing pending.
            return ( JobViewModel == null || ( JobViewModel as RipDvdJobVM ).BackgroundQueue == null ||
                ( JobViewModel as RipDvdJobVM ).BackgroundQueue.IsTaskRunning == false &&
                ( JobViewModel as RipDvdJobVM ).BackgroundQueue.PendingTasks == 0 );
        }

        public void UpdateTitle()
        {
            // With no overlay, and for overlay types not listed, the title falls back to the
            // create-disc-job string. Both main-movie overlays share one title.
            if( this.OverlayIsActive )
            {
                switch( this.OverlayType )
                {
                    case MainViewMode.RipDvdCustomOverlay:
                        Title = StringLoader.LoadString( "idsModeCustom" );
                        break;
                    case MainViewMode.RipDvdEntireDiscOverlay:
                        Title = StringLoader.LoadString( "idsModeEntireDisc" );
                        break;
                    case MainViewMode.RipDvdSeveralMainMoviesOverlay:
                        Title = StringLoader.LoadString( "idsModeMainMovie" );
                        break;
                    case MainViewMode.RipDvdMainMovieOverlay:
                        Title = StringLoader.LoadString( "idsModeMainMovie" );
                        break;
                    default:
                        Title = StringLoader.LoadString( "idsCreateDiscJobTitle" );
                        break;
                }
            }
            else
            {
                Title = StringLoader.LoadString( "idsCreateDiscJobTitle" );
            }
        }

        public override bool Cancel()
        {
            // Only when the base cancel succeeds are the importer stopped, the view model
            // uninitialized and the home view selected. Otherwise nothing changes and false is
            // returned.
            if( base.Cancel() )
            {
                if( this._importer != null )
                {
                    this._importer.Stop();
                }
                this.Uninitialize();

                this.OverlayIsActive = false;
                Locator.Instance.MasterVM.TrySelectView( MainViewMode.Home );

                return true;
            }
            return false;
        }

        public override bool StartJob()
        {
            // Short-circuit: base.StartJob never runs if the DVD ripping multi-job limitation
            // refuses.
            return this.RespectMultipleJobsLimitation(LicenseLimitationId.DVDRipping) && base.StartJob();
        }

        public ICollection<Target> AllTargets
        {
            // Returns the live list. After ResetTargetsAndModes swaps in a new one, a held
            // reference is stale until bindings reread on the "AllTargets" notification.
            get { return _allTargets; }
        }

        /// <summary>
        /// Eventually holds the last Target set by CurrentTargetID.
        /// The value is set externally by a combobox, which displays
        /// the possible target types (DVD + Disk).
        /// The updating of the corresponding CurrentTargetID is implicit.
        /// </summary>
        public Target CurrentTarget
        {
            get { return _currentTarget; }
            set
            {
                // The equality checks end the calls back and forth between this setter and
                // CurrentTargetID. Setting target T writes T.ID, whose setter looks up T again in
                // _allTargets, finds it already current when it is in the list, and stops.
                if( value != _currentTarget )
                {
                    _currentTarget = value;
                    if( value != null && value.ID != CurrentTargetID )
                    {
                        using( new NestedUpdater( this ) )
                        {
                            CurrentTargetID = value.ID;
                        }
                    }
                    this.ReportPropertyChanged( "CurrentTarget" );
                    this.ReportPropertyChanged( "CurrentTargetID" );
                }
            }
        }

        public TargetType CurrentTargetID
        {
            get
            {
                // Read straight from the current base profile; there is no separate backing field.
                return CurrentBaseProfileInfo.TargetTypeID.ID;
            }
            set
            {
                RipDvdJobVM item = this.JobViewModel as RipDvdJobVM;
                // Each set is stored in the DiscRipping settings as the last selected target type,
                // which Initialize uses for new jobs.
                CurrentBaseProfileInfo.TargetTypeID.ID = value;
                Settings.Default.Options.DiscRipping.LastSelectedTargetType = value;
                // Burn-to-disc with burning available but no recorder opens the burn-rights
                // dialog. It is posted to the dispatcher, so the modal window opens after this
                // setter finishes.
                if( ( value == TargetType.BurnToDisc && JobViewModel != null && item.IsBurnToDiscAvailable == true && item.IsRecorderAvailable == false ) )
                {
                    this.Dispatcher.BeginInvoke(
                        new System.Action( delegate()
                    {
                        BurnRightsAccessDlg dlg = new BurnRightsAccessDlg();
                        dlg.Owner = Application.Current.MainWindow;
                        dlg.ShowDialog();
                    } )
                        );
                }
                this.ReportPropertyChanged( "CurrentTargetID" );
                this.ReportPropertyChanged( "CurrentTargetPath" );
                this.ReportPropertyChanged( "CurrentTarget" );

                using( new NestedUpdater( this ) )
                {
                    // Null when no Target in the list has this ID, which clears CurrentTarget.
                    CurrentTarget = _allTargets.FirstOrDefault( t => t.ID == value );
                }
            }
        }

        public bool OutputIsDVD
        {
            get
            {
                // False while no profile is loaded; otherwise true only for the MPEG-2 video
                // format.
                return CurrentBaseProfileInfo != null ? CurrentBaseProfileInfo.VideoFormatID.ID == VideoEncoding.Mpeg2LibRecode : false;
            }
        }

        private void ResetTargetsAndModes()
        {
            {
                // One Target per ID the master profile supports, in that order.
                var list = new List<Target>();
                foreach( var target in CurrentMasterProfileInfo.TargetTypeID.SupportedIDs )
                {
                    list.Add( new Target( target ) );
                }
                _allTargets = list;
            }
            var lastTarget = Settings.Default.Options.DiscRipping.LastSelectedTargetType;
            // Example: with supported targets [A, B] and last used B, B is selected. If the last
            // used is C, the first target, A, is selected. With no supported targets the selection
            // becomes null.
            if( CurrentMasterProfileInfo.TargetTypeID.SupportedIDs.Contains( lastTarget ) )
            {
                foreach( var target in _allTargets )
                {
                    if( target.ID == lastTarget )
                    {
                        CurrentTarget = target;
                        break;
                    }
                }
            }
            else
            {
                if( _allTargets.Count > 0 )
                    CurrentTarget = _allTargets[0];
                else
                    CurrentTarget = null;
            }
            RipDvdJobVM item = this.JobViewModel as RipDvdJobVM;
            // Skipped without a job view model. Otherwise the saved rip mode is kept if the
            // profile supports it, else the first supported mode is used; with none supported the
            // mode is left unchanged.
            if( this.JobViewModel != null )
            {
                RippingMode lastMode = Settings.Default.Options.DiscRipping.LastSelectedRippingMode;
                if( CurrentMasterProfileInfo.RippingModeID.SupportedIDs.Contains( lastMode ) )
                {
                    item.CurrentRipMode = lastMode;
                }
                else if( CurrentMasterProfileInfo.RippingModeID.SupportedIDs.Count() > 0 )
                {
                    item.CurrentRipMode = CurrentMasterProfileInfo.RippingModeID.SupportedIDs.First();
                }
            }
            // Raised last, after the new list and the selection are in place.
            ReportPropertyChanged( "AllTargets" );
        }

        protected override void OnProfileChanged()
        {
            base.OnProfileChanged();
            // Targets and modes are reset first; then the job view models and any present media
            // sources are refreshed with the new profile.
            ResetTargetsAndModes();
            if( JobViewModel != null )
            {
                this.UpdateJobViewModels( true );
                RipDvdJobVM ripDvdJobVM = JobViewModel as RipDvdJobVM;

                // Each media source is updated only if it exists.
                if( ripDvdJobVM.RippingMediaSource != null )
                {
                    ripDvdJobVM.RippingMediaSource.Update( true );
                }
                if( ripDvdJobVM.ShrinkingMediaSource != null )
                {
                    ripDvdJobVM.ShrinkingMediaSource.Update( true );
                }
            }

        }


		public bool DisablePreviewChecked
		{
			get
			{
				// Reads and writes the saved view preference directly, and raises no change
				// notification.
				return Settings.Default.Options.ViewPrefs.DisablePreviewChecked;
			}
			set
			{
				Settings.Default.Options.ViewPrefs.DisablePreviewChecked = value;
			} 
		}

    }
    #endregion
}
