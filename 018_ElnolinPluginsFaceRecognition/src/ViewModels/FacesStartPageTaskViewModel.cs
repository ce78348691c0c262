/*
 * Drives a start page that shows one person from the local media library at a time, with previous
 * and next navigation and in-place renaming. BeginUpdateQuery runs the person query off the UI
 * thread and returns to the dispatcher. There it splits the result into unnamed and named lists,
 * prefers the unnamed one, and positions it through GotoPerson or NextPerson. Navigation only
 * records a pending PersonInformation through ResetPerson; a short timer then runs
 * UpdatePersonTimer_Tick, which loads the face entity on the library thread and sets CurrentPerson
 * back on the dispatcher. Library change events and the offline-files setting trigger new queries,
 * deferred by a timer while active or forced on the next activation while inactive. The chosen
 * list, person key and index are saved to application settings and restored in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using EvdaZa;
using EvdaZa.Helper;
using EvdaZa.Extensions;
using Ellemex.Framework.MediaLibrary;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Plugins.FaceRecognition.Model;
using Elnolin.Plugins.FaceRecognition.Resources;
using Elnolin.Plugins.FaceRecognition.ViewModels;
using Elnolin.Plugins.FaceRecognition.Views;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;
using Elnolin.Sdk;
using Elnolin.Sdk.Dialogs;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
	[ExportViewModel(FacesStartPageTaskViewModel.ContractName)]
	[Export]
	public partial class FacesStartPageTaskViewModel : MainViewModelBase
	{
		#region data
		/// <summary>
		/// The list that navigation walks. It is emptyInformationList, the unnamed list, the named
		/// list, or the whole query result when nobody is unnamed; "no persons" is detected by
		/// reference to emptyInformationList.
		/// </summary>
		private List<PersonInformation> currentPersonInformationList;
		private List<PersonInformation> unnamePersonInformationList;
		private List<PersonInformation> namedPersonInformationList;
		/// <summary>
		/// Person picked by navigation but not yet loaded into CurrentPerson. ResetPerson sets it
		/// and UpdatePersonTimer_Tick clears it when loading begins, so a non-null value on
		/// activation means a load was cut short.
		/// </summary>
		private PersonInformation updatingPersonInformation;

		/// <summary>
		/// One-way binding to the current person's FaceThumbnail; replaced whenever CurrentPerson
		/// changes so that thumbnail updates from the previous person stop reaching this view
		/// model.
		/// </summary>
		private PropertyBinding<ImageSource> bindingFaceThumbnail;
		/// <summary>
		/// Each of these timers fires once: its tick handler stops it and nulls the field, so a
		/// null field means nothing is pending and the next request creates a fresh timer.
		/// </summary>
		private DispatcherTimer lazyUpdatePersonTimer;
		private DispatcherTimer lazyUpdateCollectionTimer;
		private DispatcherTimer lazyDummyTimer;
		private readonly Lazy<ICoreSettings> lazyCoreSettings = CompositionHelper.Default.Container.GetExport<ICoreSettings>();
		private bool hideOfflineFiles;

		private FaceItemViewModel currentPerson;
		private double namedPersonPercent;
		private ImageSource dummy;

		#region constant
		public const string ContractName = "FaceRecognitionPlugin.FacesStartPageTask";

		/// <summary>
		/// Shared "no persons" sentinel that PreviousPerson and NextPerson compare by reference;
		/// OnPersonRename swaps in a new list before adding to the named list rather than filling
		/// this one.
		/// </summary>
		private List<PersonInformation> emptyInformationList = new List<PersonInformation>();
		/// <summary>
		/// Non-empty names of persons that have a key face, rebuilt by every query and used by
		/// OnPersonRename to refuse a name already taken.
		/// </summary>
		private List<string> personNameList = new List<string>();
		private bool isDisplayUnnamePerson = true;
		/// <summary>
		/// -1 in displayPersonKey or displayPersonIndex means no position; NextPerson then starts
		/// at index 0, and BeginUpdateQuery only tries GotoPerson for keys above 0.
		/// </summary>
		private long displayPersonKey = -1;
		private int displayPersonIndex = -1;
		private TimeSpan lazyUpdatePersonSkip = TimeSpan.FromMilliseconds(100); // delay to skip update when display person slideshow.
		private TimeSpan lazyUpdateCollectionSkip = TimeSpan.FromSeconds(2); // delay to execute update when export faces.
		private TimeSpan lazyDummySkip = TimeSpan.FromSeconds(1); // delay to update dummy picture when library has no data.
		/// <summary>
		/// Set on the library thread when a query begins; change events stamped at or before this
		/// time are dropped by the library event handlers.
		/// </summary>
		private DateTime lastQueryTime = DateTime.MinValue; // use to filter self invoked update.
		/// <summary>
		/// Starts true so the first activation runs a full query, and is set again whenever a
		/// refresh is missed while inactive.
		/// </summary>
		private bool isForceUpdate = true; // force update in some cases.
		#endregion
		#endregion

		#region override
		protected override void OnPluginsLoadingCompleted()
		{
			base.OnPluginsLoadingCompleted();
		}

		protected override void OnAppStoreSerialNumberActivated(ActivationEventArgs e)
		{
			base.OnAppStoreSerialNumberActivated(e);
		}

		protected override void OnAppStoreSerialNumberInactivated(ActivationEventArgs e)
		{
			base.OnAppStoreSerialNumberInactivated(e);
		}
		#endregion

		#region init
		public FacesStartPageTaskViewModel()
		{
			// Starting on the sentinel makes navigation before the first query clear CurrentPerson
			// instead of indexing an empty list.
			currentPersonInformationList = emptyInformationList;

			hideOfflineFiles = lazyCoreSettings.Value.HideOfflineFiles;

			// Only HideOfflineFiles is acted on; the cached copy lets the handler ignore
			// notifications that do not change it.
			lazyCoreSettings.Value.PropertyChanged += CoreSettingsValue_PropertyChanged;

			// load params: IsDisplayUnnamePerson, CurrentPersonKey, CurrentPersonIndex
			this.isDisplayUnnamePerson = Properties.Settings.Default.StartPage_IsDisplayUnnamePerson;
			// Restored key and index let the first query return to the person shown in the
			// previous session through GotoPerson.
			this.displayPersonKey = Properties.Settings.Default.StartPage_CurrentPersonKey;
			this.displayPersonIndex = Properties.Settings.Default.StartPage_CurrentPersonIndex;

			// register library adaptor events
			MediaLibraries.LocalLibrary.PersonChanged += this.LibraryAdapter_PersonChanged;
			// Both library events are unsubscribed in Dispose.
			MediaLibraries.LocalLibrary.FaceChanged += this.LibraryAdapter_FaceChanged;
		}

		void CoreSettingsValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "HideOfflineFiles")
			{
				if (this.hideOfflineFiles != this.lazyCoreSettings.Value.HideOfflineFiles)
				{
					this.hideOfflineFiles = this.lazyCoreSettings.Value.HideOfflineFiles;
					// Passing false keeps the current person if they are still visible after the
					// offline-file filter changes.
					this.BeginUpdateQuery(false);
				}
			}
		}

		/// <summary>
		/// Identical to LibraryAdapter_PersonChanged: while inactive it only flags a forced query;
		/// while active it funnels a burst of events into one deferred query.
		/// </summary>
		void LibraryAdapter_FaceChanged(object sender, Ellemex.Framework.MediaLibrary.FaceChangedEventArgs e)
		{
			// ignore self invoked update.
			if (DateTime.Now <= this.lastQueryTime)
				return;
            if (!this.IsActive)
            {
                // No query runs while the page is hidden; OnActivated sees the flag and queries
                // once on return.
                this.isForceUpdate = true;
                return;
            }
            // The timer is created and started on the dispatcher thread because the whole block is
            // posted there.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The timer is created only when none is pending and is cleared only by its tick,
                // so every event within the delay shares one UpdateCollection_Tick and one query.
                if (lazyUpdateCollectionTimer == null)
                {
                    this.lazyUpdateCollectionTimer = new DispatcherTimer(this.lazyUpdateCollectionSkip, DispatcherPriority.Background, new EventHandler(UpdateCollection_Tick), Dispatcher.CurrentDispatcher);
                }
                // batch periodic events
                this.lazyUpdateCollectionTimer.Start();
            }));
		}

		/// <summary>
		/// Same handling as LibraryAdapter_FaceChanged, for person-level changes.
		/// </summary>
		void LibraryAdapter_PersonChanged(object sender, Ellemex.Framework.MediaLibrary.PersonChangedEventArgs e)
		{
			// ignore self invoked update.
			if (DateTime.Now <= this.lastQueryTime)
				return;
            if (!this.IsActive)
            {
                this.isForceUpdate = true;
                return;
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (lazyUpdateCollectionTimer == null)
                {
                    this.lazyUpdateCollectionTimer = new DispatcherTimer(this.lazyUpdateCollectionSkip, DispatcherPriority.Background, new EventHandler(UpdateCollection_Tick), Dispatcher.CurrentDispatcher);
                }
                // batch periodic events
                this.lazyUpdateCollectionTimer.Start();
            }));
		}
		#endregion

		#region let user overwrite
		protected override string ContentType
		{
			get
			{
				return "ContentType.ImageVideo";
			}
		}

		public override bool IsBrowsingView { get { return true; } }

		protected override LibraryAdapter LibraryAdapter { get { return MediaLibraries.LocalLibrary; } }
		
		public override string Title
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Chooses between a full query, resuming an interrupted person load, or advancing to the
		/// next person.
		/// </summary>
		protected override void OnActivated()
		{
			base.OnActivated();

			if (this.isForceUpdate)
			{
				// The pending person is dropped because the query about to run will choose the
				// person to show.
				this.updatingPersonInformation = null;
				this.isForceUpdate = false;
				// true skips GotoPerson, so after a forced refresh the page moves on with
				// NextPerson instead of staying on the saved person.
				this.BeginUpdateQuery(true);
				return;
			}

			// continue previous updating.
			if (this.updatingPersonInformation != null)
			{
				// The timer that carried this load was discarded in OnDeactivated, so a new one is
				// needed to finish it.
				lazyUpdatePersonTimer = new DispatcherTimer(lazyUpdatePersonSkip, DispatcherPriority.Background, new EventHandler(UpdatePersonTimer_Tick), Dispatcher.CurrentDispatcher);
				// batch periodic events
				lazyUpdatePersonTimer.Start();
				return;
			}

			// view active but in idle (may deactivated not in OnDeactivated, because OnDeactivated happened only when switch to other view)
			if (!this.IsLoading)
			{
				// This advances the index by one, so each return to an idle page shows the
				// following person.
				this.NextPerson(); // keep displaying correct person.
			}
		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();

			// stop working
			if (lazyUpdateCollectionTimer != null)
			{
				// A deferred refresh that is dropped here is replaced by a forced query on the
				// next activation.
				this.isForceUpdate = true;
				this.lazyUpdateCollectionTimer.Stop();
				this.lazyUpdateCollectionTimer = null;
			}

			if (lazyUpdatePersonTimer != null)
			{
				this.lazyUpdatePersonTimer.Stop();
				this.lazyUpdatePersonTimer = null;
			}
			// save params: IsDisplayUnnamePerson, CurrentPersonKey, CurrentPersonIndex
			if (Properties.Settings.Default.StartPage_IsDisplayUnnamePerson != this.isDisplayUnnamePerson ||
				Properties.Settings.Default.StartPage_CurrentPersonKey != this.displayPersonKey ||
				Properties.Settings.Default.StartPage_CurrentPersonIndex != this.displayPersonIndex)
			{
				// Settings are written only when a value differs from the stored one, which avoids
				// a Save on every view switch.
				Properties.Settings.Default.StartPage_IsDisplayUnnamePerson = this.isDisplayUnnamePerson;
				Properties.Settings.Default.StartPage_CurrentPersonKey = this.displayPersonKey;
				Properties.Settings.Default.StartPage_CurrentPersonIndex = this.displayPersonIndex;
				Properties.Settings.Default.Save();
			}
		}

		/// <summary>
		/// Stops all three timers, detaches the library events, releases the current person and its
		/// thumbnail binding, and persists the navigation state just as OnDeactivated does.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// stop working
				if (this.lazyDummyTimer != null)
				{
					this.lazyDummyTimer.Stop();
					this.lazyDummyTimer = null;
				}

				if (this.lazyUpdatePersonTimer != null)
				{
					this.lazyUpdatePersonTimer.Stop();
					this.lazyUpdatePersonTimer = null;
				}

				if (this.lazyUpdateCollectionTimer != null)
				{
					this.lazyUpdateCollectionTimer.Stop();
					this.lazyUpdateCollectionTimer = null;
				}

				// remove library adaptor events
				MediaLibraries.LocalLibrary.PersonChanged -= this.LibraryAdapter_PersonChanged;
				MediaLibraries.LocalLibrary.FaceChanged -= this.LibraryAdapter_FaceChanged;

				if (this.currentPerson != null)
				{
					// RenderingStopped balances the RenderingStarted call made when this person
					// was assigned in CurrentPerson.
					this.currentPerson.RenderingStopped(null);
					this.currentPerson = null;
				}

				if (this.bindingFaceThumbnail != null)
				{
					this.bindingFaceThumbnail.ValueChanged -= bindingFaceThumbnail_ValueChanged;
					this.bindingFaceThumbnail.Dispose();
					this.bindingFaceThumbnail = null;
				}

				// save params: IsDisplayUnnamePerson, CurrentPersonKey, CurrentPersonIndex
				if (Properties.Settings.Default.StartPage_IsDisplayUnnamePerson != this.isDisplayUnnamePerson ||
					Properties.Settings.Default.StartPage_CurrentPersonKey != this.displayPersonKey ||
					Properties.Settings.Default.StartPage_CurrentPersonIndex != this.displayPersonIndex)
				{
					Properties.Settings.Default.StartPage_IsDisplayUnnamePerson = this.isDisplayUnnamePerson;
					Properties.Settings.Default.StartPage_CurrentPersonKey = this.displayPersonKey;
					Properties.Settings.Default.StartPage_CurrentPersonIndex = this.displayPersonIndex;
					Properties.Settings.Default.Save();
				}
			}
		}
		#endregion

		#region property
		public static readonly DependencyProperty FaceThumbnailProperty = DependencyProperty.Register("FaceThumbnail", typeof(ImageSource), typeof(FacesStartPageTaskViewModel));
		public ImageSource FaceThumbnail
		{
			get { return (ImageSource)GetValue(FaceThumbnailProperty); }
			protected set { SetValue(FaceThumbnailProperty, value); }
		}

		/// <summary>
		/// Assigning a different person stops rendering the old one, starts rendering the new one,
		/// sets the displayed name and rebinds the thumbnail; null clears the name.
		/// </summary>
		public FaceItemViewModel CurrentPerson
		{
			get
			{
				return this.currentPerson;
			}
			private set
			{
				if (value != this.currentPerson)
				{
                    // Cleared before DisplayPersonName is set below, so a pending edit flag cannot
                    // turn this programmatic name change into a rename.
                    isPersonNameEdited = false;
                    if (this.currentPerson != null)
					{
						this.currentPerson.RenderingStopped(null);
					}

					this.currentPerson = value;

					if (this.bindingFaceThumbnail != null)
					{
						this.bindingFaceThumbnail.ValueChanged -= bindingFaceThumbnail_ValueChanged;
						this.bindingFaceThumbnail.Dispose();
						this.bindingFaceThumbnail = null;
					}

					if (value != null)
					{
						this.currentPerson.RenderingStarted(null);

						this.DisplayPersonName = value.PersonName;
						if (!value.IsEmptyFace)
						{
							this.bindingFaceThumbnail = new PropertyBinding<ImageSource>(value, BindingMode.OneWay, "FaceThumbnail");
							this.bindingFaceThumbnail.ValueChanged += bindingFaceThumbnail_ValueChanged;
							// The default placeholder thumbnail is skipped, so FaceThumbnail keeps
							// its previous image until the real one arrives through
							// bindingFaceThumbnail_ValueChanged.
							if (this.bindingFaceThumbnail.Value != FaceItemViewModel.DefaultFaceThumbnail)
							{
								this.FaceThumbnail = this.bindingFaceThumbnail.Value;
							}
						}
						else
						{
							// An empty face has no binding; its thumbnail is copied once.
							this.FaceThumbnail = this.currentPerson.FaceThumbnail;
						}
					}
					else
					{
						this.DisplayPersonName = string.Empty;
					}

					this.ReportPropertyChanged("CurrentPerson");
				}
			}
		}

		/// <summary>
		/// Same filter as the setter: placeholder values never overwrite the shown thumbnail.
		/// </summary>
		void bindingFaceThumbnail_ValueChanged(object sender, PropertyChangedEventArgs<ImageSource> e)
		{
			if (FaceItemViewModel.DefaultFaceThumbnail != this.bindingFaceThumbnail.Value)
			{
				this.FaceThumbnail = this.bindingFaceThumbnail.Value;
			}
		}

		/// <summary>
		/// Share of persons with a key face that have a non-empty name; for example 3 named out of
		/// 4 gives 0.75.
		/// </summary>
		public double NamedPersonPercent
		{
			get
			{
				return this.namedPersonPercent;
			}
			private set
			{
				if (this.namedPersonPercent != value)
				{
					this.namedPersonPercent = value;
					this.ReportPropertyChanged("NamedPersonPercent");
				}
				// Raised even when the value is unchanged, so IsAllPersonNamed is refreshed after
				// every query.
				this.ReportPropertyChanged("IsAllPersonNamed");
			}
		}

		/// <summary>
		/// True only when the ratio is exactly 1, meaning every person with a key face has a name;
		/// with no persons it is 0, so false.
		/// </summary>
		public bool IsAllPersonNamed { get { return this.namedPersonPercent == 1; } }

		public ImageSource Dummy
		{
			get
			{
				// Loaded on first use and cached; Dummy_Tick shows it when the library has no
				// persons.
				return this.dummy ?? (this.dummy = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/FaceRecognition;Component/Resources/Images/no_persons.png"), false));
			}
		}
		#endregion

		#region command
		/// <summary>
		/// A new command is built on every get; both navigation commands are enabled only when a
		/// person is shown and the list holds more than one entry.
		/// </summary>
		public ICommand PreviousPersonCommand
		{
			get
			{
				return new GenericCommand
				{
					CanExecuteCallback = e => (this.CurrentPerson == null) ? false : this.currentPersonInformationList.Count() > 1,
					ExecuteCallback = e =>
					{
						this.PreviousPerson();
					}
				};
			}
		}

		public ICommand NextPersonCommand
		{
			get
			{
				return new GenericCommand
				{
                    CanExecuteCallback = e => (this.CurrentPerson == null) ? false : this.currentPersonInformationList.Count() > 1,
					ExecuteCallback = e =>
					{
						this.NextPerson();
					}
				};
			}
		}

        private string displayPersonName;
        /// <summary>
        /// While isPersonNameEdited is false, the setter only updates the shown name. When it is
        /// true, the next change is treated as the user's rename: the flag is cleared, and a
        /// non-blank value is stored and passed to OnPersonRename, while a blank value is dropped
        /// and the old name stays.
        /// </summary>
        public string DisplayPersonName
        {
            get { return this.displayPersonName; }
            set
            {
                if (this.displayPersonName != value)
                {
                    if (!this.isPersonNameEdited)
                    {
                        this.displayPersonName = value;
                        this.ReportPropertyChanged("DisplayPersonName");
                    }
                    else
                    {
                        this.isPersonNameEdited = false;
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            this.displayPersonName = value;
                            this.ReportPropertyChanged("DisplayPersonName");
                            this.OnPersonRename(this.displayPersonName);
                        }
                    }
                }
            }
        }

        private bool isEditingPersonName;

        private bool isPersonNameEdited;
        /// <summary>
        /// Entering edit mode arms isPersonNameEdited; leaving edit mode does not clear it, so the
        /// next DisplayPersonName change still counts as a rename.
        /// </summary>
        public bool IsEditingPersonName
        {
            get { return this.isEditingPersonName; }
            set
            {
                if (value != this.isEditingPersonName)
                {
                    this.isEditingPersonName = value;
                    if (value == true)
                    {
                        this.isPersonNameEdited = true;
                    }
                }
            }
        }
		#endregion

		#region method
		/// <summary>
		/// Count of queries in flight; IsLoading goes true on the 0 to 1 step and false only when
		/// the last query finishes, so overlapping queries keep one loading state.
		/// </summary>
		private long queryRunning;
		private void QueryStarted()
		{
			if (Interlocked.Increment(ref this.queryRunning) == 1)
				this.IsLoading = true;
		}

		private void QueryFinished()
		{
			if (Interlocked.Decrement(ref this.queryRunning) == 0)
				this.IsLoading = false;
		}

		/// <summary>
		/// Steps back with wrap-around; a negative index means no position, and then nothing moves.
		/// </summary>
		private void PreviousPerson()
		{
			if (this.currentPersonInformationList == this.emptyInformationList)
			{
				this.CurrentPerson = null;
				return;
			}

			if (this.displayPersonIndex < 0)
				return;

			// With 5 entries, index 0 wraps to 4, and a stale index such as 7 left from a longer
			// list also goes to 4.
			if (this.displayPersonIndex == 0 || this.displayPersonIndex >= this.currentPersonInformationList.Count())
				this.displayPersonIndex = (this.currentPersonInformationList.Count() - 1);
			else
				--this.displayPersonIndex;

			this.ResetPerson(this.currentPersonInformationList[this.displayPersonIndex]);
		}

		/// <summary>
		/// Steps forward with wrap-around; with 3 entries the index goes -1 to 0, 0 to 1, 2 to 0,
		/// and a stale 7 to 0. immediately loads the person at once instead of through the timer.
		/// </summary>
		private void NextPerson(bool immediately = false)
		{
			if (this.currentPersonInformationList == this.emptyInformationList)
			{
				this.CurrentPerson = null;
				return;
			}

			// first time
			if (this.displayPersonIndex < 0 || this.displayPersonIndex >= this.currentPersonInformationList.Count())
			{
				this.displayPersonIndex = 0;
			}
			// middle
			else if (this.displayPersonIndex < this.currentPersonInformationList.Count() - 1)
			{
				++this.displayPersonIndex;
			}
			// end
			else if (this.displayPersonIndex == this.currentPersonInformationList.Count() - 1)
			{
				this.displayPersonIndex = 0;
			}
			this.ResetPerson(this.currentPersonInformationList[this.displayPersonIndex], immediately);
		}

		/// <summary>
		/// Jumps to the person with this key in the current list, or advances to the next person
		/// when the key is no longer in the list.
		/// </summary>
		private void GotoPerson(long personKey)
		{
			var index = this.currentPersonInformationList.FindIndex(person => { return person.PersonKey == personKey; });
			if (index >= 0)
			{
				this.displayPersonIndex = index;
				this.ResetPerson(this.currentPersonInformationList[index]);
				return;
			}

			// otherwise go next
			this.NextPerson();
		}

		/// <summary>
		/// Nothing happens when the requested person is already pending. Otherwise the person and
		/// their key are recorded, and the load runs now or after lazyUpdatePersonSkip.
		/// </summary>
		private void ResetPerson(PersonInformation newValue, bool immediately = false)
		{
			if (this.updatingPersonInformation == null || this.updatingPersonInformation.PersonKey != newValue.PersonKey)
			{
				this.updatingPersonInformation = newValue;
				this.displayPersonKey = newValue.PersonKey;
				if (immediately)
				{
					this.UpdatePersonTimer_Tick(Dispatcher.CurrentDispatcher, EventArgs.Empty);
					return;
				}

				// The timer is reused while pending, so quick navigation steps end in one tick
				// that loads only the last requested person.
				if (lazyUpdatePersonTimer == null)
				{
					this.lazyUpdatePersonTimer = new DispatcherTimer(lazyUpdatePersonSkip, DispatcherPriority.Background, new EventHandler(UpdatePersonTimer_Tick), Dispatcher.CurrentDispatcher);
				}
				// batch periodic events
				this.lazyUpdatePersonTimer.Restart();
			}
		}

		/// <summary>
		/// Called by the timer or directly from ResetPerson; it consumes the pending person and
		/// starts a load only when the shown person is out of date.
		/// </summary>
		void UpdatePersonTimer_Tick(object sender, EventArgs e)
		{
			if (this.lazyUpdatePersonTimer != null)
			{
				this.lazyUpdatePersonTimer.Stop();
				this.lazyUpdatePersonTimer = null;
			}

            PersonInformation personInformation = this.updatingPersonInformation;
            if (personInformation != null)
			{
				this.updatingPersonInformation = null;

				// && binds tighter than ||, so a different key or key face always reloads, but a
				// changed name reloads only while the name is not being edited.
				if (this.currentPerson == null || personInformation.PersonKey != this.currentPerson.PersonKey || personInformation.KeyFace != this.currentPerson.PersonKeyFace || personInformation.PersonName != this.currentPerson.PersonName && !this.IsEditingPersonName)
				{
					// The entity lookup runs through LibraryAdapter.Invoke on a pool thread; only
					// the final assignment goes back to the dispatcher.
					CustomThreadPool.QueueUserWorkItem(() =>
					{
                        this.LibraryAdapter.Invoke((mediaLibrary) =>
                        {
                            FaceItemViewModel item = null;
                            var entityFace = Ellemex.Framework.MediaLibrary.Face.GetFace(mediaLibrary.Entities, personInformation.KeyFace);
                            if (entityFace != null)
                            {
                                // Ignored faces get a matching score of 1 rather than the stored
                                // score; if the key face is not found, item stays null and
                                // CurrentPerson is cleared.
                                item = new FaceItemViewModel
                                {
                                    FaceKey = entityFace.PKFace,
                                    FaceGuid = entityFace.Guid,
                                    FaceLocation = entityFace.Location,
                                    MatchedFaceKey = entityFace.FKMatchingFace,
                                    MatchingScore = entityFace.StateInternal == (int)FaceState.Ignored ? 1 : entityFace.MatchingScore,
                                    FaceKindAsNumber = entityFace.StateInternal,
                                    PersonKey = entityFace.FKPerson,
                                    PersonName = personInformation.PersonName,
                                    PersonKeyFace = personInformation.KeyFace,
                                };
                            }
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.CurrentPerson = item;
                            }));
						}, DispatcherPriority.Normal);
					});
				}
			}
		}

		/// <summary>
		/// Runs once per burst of library events and re-queries, keeping the current person when
		/// possible.
		/// </summary>
		void UpdateCollection_Tick(object sender, EventArgs e)
		{
			if (this.lazyUpdateCollectionTimer != null)
			{
				this.lazyUpdateCollectionTimer.Stop();
				this.lazyUpdateCollectionTimer = null;
			}
			this.BeginUpdateQuery(false);
		}

		/// <summary>
		/// Shows the placeholder image after the delay set by BeginUpdateQuery when the library
		/// returns no persons.
		/// </summary>
		void Dummy_Tick(object sender, EventArgs e)
		{
			if (this.lazyDummyTimer != null)
			{
				this.lazyDummyTimer.Stop();
				this.lazyDummyTimer = null;
			}
			this.FaceThumbnail = this.Dummy;
		}

        /// <summary>
        /// Applies a user rename: it checks for duplicates, updates the name list, writes the name
        /// to the library, and while unnamed persons are shown moves the person into the named
        /// list.
        /// </summary>
        private void OnPersonRename(string newName)
        {
            if (this.currentPerson == null)
                return;

            if (newName == this.currentPerson.PersonName)
                return;

            // Duplicates are checked only when renaming an already named person; naming an unnamed
            // person to an existing name is allowed and later merges its faces into that person's
            // entry.
            if (!string.IsNullOrEmpty(this.currentPerson.PersonName))
            {
                if (this.personNameList.Any(name => name == newName))
                {
                    UXMessageBox.Show(Strings.IDS_PLUGIN_FACES_CREATEPERSON_EXIST);

                    // The shown name is reverted through the dispatcher queue rather than from
                    // inside this setter call.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.DisplayPersonName = this.currentPerson.PersonName;
                        }));
                    return;
                }
                else
                {
                    this.personNameList.Remove(this.currentPerson.PersonName);
                    this.personNameList.Add(newName);
                }
            }
            else
            {
                if (!this.personNameList.Any(name => name == newName))
                {
                    this.personNameList.Add(newName);
                }
            }

            this.currentPerson.PersonName = newName;
            FaceOperations.RenamePerson(this.currentPerson.PersonKey, newName);
            // Only the unnamed view needs restructuring, because a newly named person no longer
            // belongs to the unnamed list.
            if (this.isDisplayUnnamePerson)
            {
                var personInformation = this.currentPersonInformationList.FirstOrDefault(person => person.PersonKey == this.currentPerson.PersonKey);
                if (personInformation != null)
                {
                    // Example: unnamed list [A, B, C] with B at index 1 renamed gives index 0 and
                    // list [A, C]; NextPerson then moves to index 1, which is C. Renaming A at
                    // index 0 gives -1, and NextPerson restarts at 0.
                    this.displayPersonIndex = this.currentPersonInformationList.IndexOf(personInformation) - 1;
                    this.currentPersonInformationList.Remove(personInformation);

                    // The sentinel is replaced before adding, because other code tests for "empty"
                    // by reference to it.
                    if (this.namedPersonInformationList == this.emptyInformationList)
                        this.namedPersonInformationList = new List<PersonInformation>();
                    var otherPersonInformation = this.namedPersonInformationList.FirstOrDefault(item => item.PersonName == newName);
                    if (otherPersonInformation != null)
                    {
                        otherPersonInformation.AddFaces(personInformation.FaceList);
                    }
                    else
                    {
                        this.namedPersonInformationList.Add(personInformation);
                    }

                    // Once no unnamed person is left, the view switches to the named list, sorted
                    // like a fresh query: more faces first, then lower PersonKey.
                    if (this.currentPersonInformationList.Count() == 0)
                    {
                        // sort named persons
                        this.namedPersonInformationList.Sort(new Comparison<PersonInformation>((left, right) =>
                        {
                            if (object.ReferenceEquals(left, right))
                                return 0;
                            var result = right.FaceList.Count() - left.FaceList.Count();
                            if (result != 0)
                                return result;
                            if (left.PersonKey <= right.PersonKey)
                                return -1;
                            else
                                return 1;
                        }));

                        // Resetting the key and index to -1 makes the NextPerson call below start
                        // at the first named person.
                        this.currentPersonInformationList = this.namedPersonInformationList;
                        this.isDisplayUnnamePerson = false;
                        this.displayPersonIndex = -1;
                        this.displayPersonKey = -1;
                    }

                    // The index now points before the removed entry, so the next call shows the
                    // following person.
                    this.NextPerson(true);
                }
            }
        }

		/// <summary>
		/// Starts a full refresh. isSkipToNext true moves to the next person afterwards; false
		/// tries to return to displayPersonKey.
		/// </summary>
		private void BeginUpdateQuery(bool isSkipToNext)
		{
			this.QueryStarted();

			// prevent executing update handler when update start
			if (this.lazyUpdatePersonTimer != null)
			{
				// A pending person load is cancelled so it cannot set CurrentPerson from a list
				// the query is about to replace.
				this.lazyUpdatePersonTimer.Stop();
				this.lazyUpdatePersonTimer = null;
			}

			CustomThreadPool.QueueUserWorkItem(() =>
			{
				// Name statistics and the person grouping are computed on the library side; the
				// lists are built there and handed to the dispatcher.
				this.LibraryAdapter.BeginInvoke(mediaLibrary =>
				{
					// Calling update, avoid circle-calling
					this.lastQueryTime = DateTime.Now;

					// Names of every person that has a key face; empty names are kept here so the
					// total counts unnamed persons too.
					var personNameQueryResult = mediaLibrary.Entities.Person.Where(person => person.FKKeyFace != -1).Select(person => person.PersonName).ToList();
                    if (personNameQueryResult.Any())
                    {
						// conctruct person names
                        this.personNameList = personNameQueryResult.Where(name => !string.IsNullOrEmpty(name)).Select(name => name).ToList();

						// caculate named category percent
						int totalPersonCount = personNameQueryResult.Count();
						int namedPersonCount = this.personNameList.Count();
						// Example: names [Ann, "", null, Bob] give personNameList [Ann, Bob] and a
						// percent of 2 / 4 = 0.5.
						this.NamedPersonPercent = (double)namedPersonCount / totalPersonCount;
                    }
					else
					{
						this.personNameList = new List<string>();
						this.NamedPersonPercent = 0;
					}

					// get visible faces
					var query = this.BuildQuery(mediaLibrary.Entities);
					// Largest groups first, ties broken by ascending PKPerson, so the same library
					// state always gives the same order.
					var personGroup = query.OrderByDescending(grouping => grouping.Count()).ThenBy(grouping => grouping.Key.PKPerson).ToList();
					var allPerson = personGroup.Select(grouping => new PersonInformation(grouping)).ToList();

					this.Dispatcher.BeginInvoke(new Action(() =>
					{
						// Any result cancels a pending placeholder from an earlier empty query.
						if (allPerson.Any())
						{
							if (this.lazyDummyTimer != null)
							{
								this.lazyDummyTimer.Stop();
								this.lazyDummyTimer = null;
							}

							// When anyone is unnamed, only the unnamed persons are shown and the
							// named list is kept for OnPersonRename to append to.
							var unnamePeople = allPerson.Where(person => string.IsNullOrEmpty(person.PersonName));
							if (unnamePeople.Any())
							{
								this.unnamePersonInformationList = unnamePeople.ToList();
								if (unnamePeople.Count() == allPerson.Count())
								{
									this.namedPersonInformationList = this.emptyInformationList; // reset
								}
								else
								{
									var namePeople = allPerson.Where(person => !string.IsNullOrEmpty(person.PersonName));
									this.namedPersonInformationList = namePeople.ToList();
								}

								this.currentPersonInformationList = this.unnamePersonInformationList;
								// On a switch from the named view, the old key and index refer to
								// the other list, so navigation restarts at the first unnamed
								// person.
								if (!this.isDisplayUnnamePerson)
								{
									this.isDisplayUnnamePerson = true;
									this.displayPersonKey = -1;
									this.displayPersonIndex = -1;
									this.NextPerson(false);
								}
								else
								{
									// Staying in the same view keeps the saved person unless
									// isSkipToNext asks to advance or no valid key is stored.
									if (!isSkipToNext && this.displayPersonKey > 0)
									{
										this.GotoPerson(this.displayPersonKey);
									}
									else
									{
										this.NextPerson();
									}
								}
							}
							else
							{
								this.unnamePersonInformationList = this.emptyInformationList; // reset
								// Nobody is unnamed, so the whole ordered result is the named
								// view.
								this.currentPersonInformationList = allPerson;
								if (this.isDisplayUnnamePerson)
								{
									this.isDisplayUnnamePerson = false;
									this.displayPersonKey = -1;
									this.displayPersonIndex = -1;
									this.NextPerson(false);
								}
								else
								{
									if (!isSkipToNext && this.displayPersonKey > 0)
									{
										this.GotoPerson(this.displayPersonKey);
									}
									else
									{
										this.NextPerson();
									}
								}
							}
						}
						else
						{
							// No persons: all lists return to the sentinel and NextPerson clears
							// CurrentPerson.
							this.unnamePersonInformationList = this.emptyInformationList; // reset
							this.namedPersonInformationList = this.emptyInformationList; // reset
							this.currentPersonInformationList = this.emptyInformationList; // reset

							this.isDisplayUnnamePerson = true;
							this.displayPersonKey = -1;
							this.displayPersonIndex = -1;
							this.NextPerson(false);
							// The placeholder appears only after lazyDummySkip, and a later
							// non-empty query cancels it.
							if (this.lazyDummyTimer == null)
							{
								this.lazyDummyTimer = new DispatcherTimer(this.lazyDummySkip, DispatcherPriority.Background, new EventHandler(Dummy_Tick), Dispatcher.CurrentDispatcher);
							}
							this.lazyDummyTimer.Start();
						}

						// Runs on the dispatcher after the lists are swapped, so IsLoading stays
						// true until the new person has been chosen.
						this.QueryFinished();
					}));
				});
			});
		}
		#endregion
	}
}
