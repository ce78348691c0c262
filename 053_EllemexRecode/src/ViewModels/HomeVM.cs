/*
 * Backs the home screen: it offers quick-access task groups filtered by license state, sizes the
 * collapsible job list from the job stack's item count, and routes imported media to the matching
 * job list. ImportMedia hands the paths to a ThreadedPathScanner. When the scan finishes,
 * OnImportScanFinished queues work on the dispatcher that checks and consumes a license limitation
 * for the media type, then passes the scan result to that type's job-list view model. The job
 * stack's CollectionChanged handler is attached in the constructor and detached in OnAppClosing;
 * until then each change recomputes the list height.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;
using Ellemex.License;
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Contracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Controls;
using Ellemex.Recode.Dialogs;
using System.IO;
using System.ComponentModel.Composition;

namespace Ellemex.Recode.ViewModels
{
    public sealed class HomeVM : MainVMBase
    {
        /// <summary>
        /// This property is always set in the XAML
        /// </summary>
        public Int32 JobListHeight
        {
            // Registered default is 0. CalculateJobListHeight writes it as item count times row
            // height, capped at 200, and CollapseExpandJobList sets it to 0.
            get { return (Int32)this.GetValue(JobListHeightProperty); }
            set { this.SetValue(JobListHeightProperty, value); }
        }


        public Int32 NoJobHeight
        {
            // Registered default is 70, so a fresh instance reports IsJobListExpanded as true.
            // Expanding sets 130 and collapsing sets 0.
            get { return (Int32)this.GetValue(NoJobHeightProperty); }
            set { this.SetValue(NoJobHeightProperty, value); }
        }


        public Int32 HeigthOfSingleJobItem
        {
            // Besides sizing rows (default 55), a value above zero is half of the test
            // CollapseExpandJobList uses to decide the list is currently open.
            get { return (Int32)this.GetValue(HeigthOfSingleJobItemProperty); }
            set { this.SetValue(HeigthOfSingleJobItemProperty, value); }
        }

        /// <summary>
        /// Upper bound in the same units as the heights; once the job rows reach it the list stops
        /// growing and scrolls instead.
        /// </summary>
        private static readonly Int32 _maxJobListHeight = 200;

        public ScrollBarVisibility ScrollViewerVisibility
        {
            // Disabled while the rows fit under the cap and Auto once they reach it;
            // CalculateJobListHeight sets both together.
            get { return (ScrollBarVisibility)this.GetValue( ScrollViewerVisibilityProperty ); }
            set { this.SetValue( ScrollViewerVisibilityProperty, value ); }
        }

        private IEnumerable<IHomeViewGroup> _taskGroupsForQuickAccess;
        internal IEnumerable<IHomeViewGroup> TaskGroupsForQuickAccess
        {
            get { return _taskGroupsForQuickAccess; }
            set
            {
                // Raises "Groups" rather than this property's own name, because the view reads the
                // list copy exposed by Groups.
                _taskGroupsForQuickAccess = value;
                ReportPropertyChanged( "Groups" );
            }
        }
        public IList<IHomeViewGroup> Groups //needed because CollectionViewSource can't convert IEnumerable<U> to IList<T>
        {
            // Builds a new list on every read, so each binding read gets a snapshot. It would
            // throw if the backing sequence were unset, which the constructor rules out.
            get { return _taskGroupsForQuickAccess.ToList(); }
        }

        public bool IsJobListExpanded
        {
            get
            {
                // Either height above zero counts as expanded; with the defaults NoJobHeight is
                // 70, so the list starts expanded.
                return NoJobHeight > 0 || JobListHeight > 0;
            }
            set
            {
                // The assigned value is ignored: every set flips the current state, so writing
                // true while already expanded collapses the list.
                CollapseExpandJobList();
            }
        }

        private void CollapseExpandJobList()
        {
            // Both the row height and the empty-list height must be above zero to count as open;
            // collapsing zeroes all three heights.
            if( HeigthOfSingleJobItem > 0 && NoJobHeight > 0 )
            {
                HeigthOfSingleJobItem = 0;
                NoJobHeight = 0;
                JobListHeight = 0;
            }
            else
            {
                // Fixed heights are restored before recomputing, because CalculateJobListHeight
                // multiplies by the row height and would otherwise yield 0.
                HeigthOfSingleJobItem = 55;
                NoJobHeight = 130;
                CalculateJobListHeight();
            }
        }


        /// <summary>
        /// Lets OnActivated skip saving the job stack on the very first activation.
        /// </summary>
        private Boolean _firstTimeActivation = true;

        public HomeVM()
        {
            this.Title = StringLoader.LoadString( "idsHomeTitle" );
            // Detached again in OnAppClosing; until then every add or remove in the stack resizes
            // the list.
            this.JobStack.Items.CollectionChanged += this.JobStackItems_Changed;
            InitializeTaskGroupsForQuickAccess();
        }

        private void InitializeTaskGroupsForQuickAccess()
        {
            IList<IHomeViewGroup> groups = new List<IHomeViewGroup>();
            // Each group is added unless its cached limitation state is LimNoHidden. The disc
            // group comes first, so with both allowed the list holds discs, then files.
            RecodeLimitationState dvd_ripping_state = LicenseHelper.CheckLimitationState(LicenseLimitationId.DiscImport, useCache: true);
            if (dvd_ripping_state != RecodeLimitationState.LimNoHidden)
                groups.Add(new Helper.TaskGroupsForQuickAccess.RecodeVideoDiscsTaskGroup());

            RecodeLimitationState file_ripping_state = LicenseHelper.CheckLimitationState(LicenseLimitationId.LocalMediaImport, useCache: true);
            if (file_ripping_state != RecodeLimitationState.LimNoHidden)
                groups.Add(new Helper.TaskGroupsForQuickAccess.ConvertMediaFilesTaskGroup());

            TaskGroupsForQuickAccess = groups;
        }

        public void ImportMedia( MediaSourceType sourceTypes, String[] sourcePaths, AddingStrategy addingStrategy = AddingStrategy.Replace, Boolean deleteSourceWhenNotNeeded = false )
        {
            // A new scanner is created per call. Its handler is removed in OnImportScanFinished,
            // so a finished scanner no longer refers to this view model.
            ThreadedPathScanner scanner = new ThreadedPathScanner();
            scanner.OnFinish += this.OnImportScanFinished;
            scanner.Scan( sourceTypes, sourcePaths, this.Dispatcher, addingStrategy, deleteSourceWhenNotNeeded );
        }

        private void OnImportScanFinished( object sender, PathScanFinishedArgs e )
        {
            if( e.ScanResult == FileScanResult.Success )
            {
                // The scanning consist of several steps where we resolve archives and read the content of files, 
                // but up until here the UI needs to be free from any heavy stuff, because otherwise the app cannot reach pump message (Input LAG).
                // -> The next Line in the code executes the stuff with Impersonation which leads to feezing the UI if it is called from the UI thread.
                // For that reason (1. Windows 7 has problem with Impersonation and UI thread, 2. We do not want to do features heavy stuff in the UI thread),
                // the further work must be done on another thread. Therefore the Work is dispatched to the Final Stack.
                this.Dispatcher.BeginInvoke(
                    new System.Action( delegate()
                    {
                        // Anything but Add (Replace by default) empties the active jobs. This
                        // happens before the license check below, so a refused import still leaves
                        // them cleared.
                        if( e.AddingStrategy != AddingStrategy.Add )
                        {
                            this.JobStack.ActiveJobs.Clear();
                        }

                        switch( e.MediaType )
                        {
                            case MediaSourceType.DVD:
                                // Consuming the limitation both checks it and uses it up. On
                                // refusal the delegate returns early and the scan result is
                                // dropped.
                                if( LicenseHelper.ConsumeLicenseLimitation( LicenseLimitationId.DVDRipping ) ==  false )
                                {
                                    Logger.Debug("Importing DVD is NOT allowed --> Cancel DVD Import");
                                    return;
                                }
                                Locator.Instance.RipDvdJobListVM.ImportItems( e );
                                break;

                            case MediaSourceType.BD:
                                if( LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.BDRipping) == false )
                                {
                                    Logger.Debug("Importing BD is NOT allowed --> Cancel BD Import");
                                    return;
                                }
                                Locator.Instance.RipBDJobListVM.ImportItems( e );
                                break;

                            // AVCHD goes to the Blu-ray job list but is gated by the premium
                            // Blu-ray limitation rather than the plain one.
                            case MediaSourceType.AVCHD:
                                if( LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.BDRippingPrem) == false )
                                {
                                    Logger.Debug("Importing AVCHD is NOT allowed --> Cancel BD Import");
                                    return;
                                }
                                Locator.Instance.RipBDJobListVM.ImportItems( e );
                                break;

                            case MediaSourceType.AudioFile:
                                if( LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.TranscodeAudio) == false )
                                {
                                    Logger.Debug("Importing local media files is NOT allowed --> Cancel Import");
                                    return;
                                }
                                Locator.Instance.TranscodeAudioJobListVM.ImportItems( e );
                                break;

                            case MediaSourceType.VideoFile:
                                if( LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.TranscodeAudio) == false )
                                {
                                    Logger.Debug("Importing local media files is NOT allowed --> Cancel Import");
                                    return;
                                }
                                Locator.Instance.TranscodeVideoJobListVM.ImportItems( e );
                                break;

                            // A successful scan of any other media type shows an error message
                            // instead of importing.
                            default:
                                RecodeMessageBox.ShowLocalized( "idsDlgMessageNoMediaFilesOrDVDFound", "idsDlgCaptionError" );
                                break;
                        }
                    } // Send Delegate
                    )
                );

            }
            else if( e.DeleteSourceWhenNotNeeded )
            {
                // Runs only on an unsuccessful scan with the delete flag set. Found files are
                // removed one by one, and the first failing delete silently ends the loop for the
                // rest.
                try
                {
                    foreach( String path in e.FoundPaths )
                    {
                        File.Delete( path );
                    }
                }
                catch( Exception ) { }
            }

            // Reached for success and failure alike; on success the dispatcher work has only been
            // queued at this point, not run.
            ThreadedPathScanner va = sender as ThreadedPathScanner;

            if( va != null )
            {
                va.OnFinish -= this.OnImportScanFinished;
            }
        }


        protected override void OnActivated()
        {
            base.OnActivated();
            // Active jobs are emptied on every activation, including the first; only the save
            // below waits until after the first.
            this.JobStack.ActiveJobs.Clear();

            if( ( JobStack != null ) && ( _firstTimeActivation == false ) )
            {
                JobStack.Save();
            }
            _firstTimeActivation = false;
        }

        private void CalculateJobListHeight()
        {
            Int32 numberOfJobs = JobStack.Items.Count;
            // Example: 3 items × 55 = 165 stays below 200, so the height is 165 and scrolling is
            // disabled. 4 items give 220, so the height is clipped to 200 and scrolling turns
            // Auto. A collapsed list (row height 0) yields 0 whatever the count.
            Int32 productHeightNumberJobs = numberOfJobs * HeigthOfSingleJobItem;
            if( productHeightNumberJobs < _maxJobListHeight )
            {
                JobListHeight = productHeightNumberJobs;
                ScrollViewerVisibility = ScrollBarVisibility.Disabled;
            }
            else
            {
                ScrollViewerVisibility = ScrollBarVisibility.Auto;
                JobListHeight = _maxJobListHeight;
            }
            // IsJobListExpanded reads JobListHeight, so its binding is refreshed after each
            // recalculation.
            ReportPropertyChanged( "IsJobListExpanded" );
        }

        private void JobStackItems_Changed( object sender, NotifyCollectionChangedEventArgs e )
        {
            CalculateJobListHeight();
        }

        #region OnClosing

        public override void OnAppClosing()
        {
            base.OnAppClosing();
            // Pairs with the subscription in the constructor, so the job stack stops calling into
            // this view model.
            this.JobStack.Items.CollectionChanged -= this.JobStackItems_Changed;
        }

        #endregion //OnClosing

        /// <summary>
        /// The registered defaults (0, 70, 55, Auto) define the initial expanded state until the
        /// view or a job change sets them.
        /// </summary>
        public static readonly DependencyProperty JobListHeightProperty =
            DependencyProperty.Register( "JobListHeight", typeof( Int32 ), typeof( HomeVM ), new UIPropertyMetadata( 0 ) );

        public static readonly DependencyProperty NoJobHeightProperty =
            DependencyProperty.Register( "NoJobHeight", typeof( Int32 ), typeof( HomeVM ), new UIPropertyMetadata( 70 ) );

        public static readonly DependencyProperty HeigthOfSingleJobItemProperty =
            DependencyProperty.Register( "HeigthOfSingleJobItem", typeof( Int32 ), typeof( HomeVM ), new UIPropertyMetadata( 55 ) );


        public static readonly DependencyProperty ScrollViewerVisibilityProperty =
            DependencyProperty.Register( "ScrollViewerVisibility", typeof( ScrollBarVisibility ), typeof( HomeVM ), new PropertyMetadata( ScrollBarVisibility.Auto ) );
    }
}
