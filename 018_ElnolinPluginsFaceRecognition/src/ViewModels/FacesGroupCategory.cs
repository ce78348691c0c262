/*
 * Sidebar entry for one face group that holds the group's person entries and up to four face
 * preview images. The constructor copies the group key from its FacesGroupViewModel and starts a
 * preview load. UpdateFacePreviews queries the local media library inside its BeginInvoke
 * callback, then moves to the UI Dispatcher to rebuild the preview collection. Each preview change
 * re-reports DefaultThumbnail. Person entries added through AddPersons report their own removal
 * back through PersonRemoved. Both group commands forward to a shared FacesBrowsingViewModel
 * resolved lazily from the composition container, passing this group's key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Ellemex.Framework.MediaLibrary;
using EvdaZa;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    public class FacesGroupCategory : SidebarItem
    {
        public const string CategoryId = "Sidebar.FacesGroup";
        const int PreviewsCount = 4;
        /// <summary>
        /// Fixed at construction; the preview query, new person items and both commands all use it.
        /// </summary>
        private readonly long groupKey;
        private readonly ObservableCollection<FacesPersonItem> items;
        /// <summary>
        /// Resolved from the container on first use by a command, not when the category is built.
        /// </summary>
        private readonly Lazy<FacesBrowsingViewModel> lazyFacesBrowsingViewModel = CompositionHelper.Default.Container.GetExport<FacesBrowsingViewModel>();
        private BitmapImage disabledIcon;
        private ObservableCollection<BitmapImage> facePreviews;

        public FacesGroupCategory(string groupName, FacesGroupViewModel itemContext) :
            base("pack://application:,,,/FaceRecognition;Component/Resources/Icons/creategroup_16.png", CategoryId, itemContext)
        {
            if (itemContext == null)
            {
                throw new ArgumentNullException("itemContext");
            }

            this.SidebarTitle = groupName;
            this.items = new ObservableCollection<FacesPersonItem>();
            this.groupKey = itemContext.GroupKey;
            this.HasSeparator = false;
            this.DisabledIcon = new BitmapImage(new Uri("pack://application:,,,/FaceRecognition;Component/Resources/Icons/creategroup_disabled_16.png", UriKind.RelativeOrAbsolute));
            this.facePreviews = new ObservableCollection<BitmapImage>();
            // Subscribed before the first UpdateFacePreviews so its results also notify
            // DefaultThumbnail. One Clear plus four Adds raises five notifications.
            this.facePreviews.CollectionChanged += (s, e) => this.ReportPropertyChanged(() => this.DefaultThumbnail);
            UpdateFacePreviews();
        }

        public long GroupKey
        {
            get
            {
                return groupKey;
            }
        }

        public ObservableCollection<FacesPersonItem> Items 
        {
            get { return this.items; }
        }

        public ImageSource DefaultThumbnail
        {
            // Uses the first loaded preview, and the shared default thumbnail while none has
            // loaded or none of the files exist.
            get { return (this.facePreviews.Count > 0) ? this.facePreviews[0] as ImageSource : ImageProvider.DefaultThumbnail; }
        }

        private void ClearFacePreviews()
        {
            this.facePreviews.Clear();
        }

        public void UpdateFacePreviews()
        {
            MediaLibraries.LocalLibrary.BeginInvoke((mediaLibrary) =>
            {
                var entities = mediaLibrary.Entities;
                // Distinct keeps a person linked to the group more than once from matching the
                // same faces again in the join below.
                var groupPersonKeys = entities.FaceGroupPerson.Where(personGroup => personGroup.FKGroup == this.groupKey).Select(personGroup => personGroup.FKPerson).Distinct();
                // Joins every face to the group's person keys. Only faces whose StateInternal
                // equals 6 qualify.
                var groupPersonKeyFaceGuid =
                    from face in entities.Face
                    from personKey in groupPersonKeys
                    where face.FKPerson == personKey
                    where face.StateInternal == 6
                    select face.Guid;

                // The result is taken while still inside the library callback, so the UI closure
                // below works on a plain list. No ordering is applied, so which faces appear, and
                // how many come from one person, depends on the query's order.
                var list = groupPersonKeyFaceGuid.Take(PreviewsCount).ToList();

                Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Clearing first makes repeated calls replace the previews rather than
                            // add more to them.
                            this.ClearFacePreviews();
                            foreach (var guid in list)
                            {
                                var filePath = FaceOperations.GetFaceImageFilePath(guid);
                                // Guids whose image file is missing are skipped, so there can be
                                // fewer than four previews.
                                if (!String.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath)) //check for null
                                {
                                    this.facePreviews.Add(ImageProvider.CreateImageSource(new Uri(filePath, UriKind.RelativeOrAbsolute), false));
                                }
                            }
                        }
                    ));
            });
        }

        /// <summary>
        /// A null list is ignored. Each new item is wired to PersonRemoved so the group can drop it
        /// from Items.
        /// </summary>
        public void AddPersons(IList<FacesPersonViewModel> persons)
        {
            if (persons == null)
            {
                return;
            }

            var facesPersonItems = new List<FacesPersonItem>();

            foreach (var person in persons)
            {
                var item = new FacesPersonItem(this.groupKey, person.PersonName, person.PersonKeyFacePath, person);
                item.PersonRemoved += this.FacesPersonItem_PersonRemoved;
                facesPersonItems.Add(item);
            }

            // Sorting covers only this batch. The items are appended after any existing ones, so a
            // second call does not re-sort the whole list.
            var sortedItems = facesPersonItems.OrderBy(item => item.SidebarTitle);
            foreach (var item in sortedItems)
            {
                this.Items.Add(item);
            }
        }

        #region SidebarItem Members

        public override string AutomationId
        {
            get
            {
                return "FaceGroup";
            }
        }

        public BitmapImage DisabledIcon
        {
            get
            {
                return this.disabledIcon;
            }
            set
            {
                this.disabledIcon = value;
                this.ReportPropertyChanged(() => this.DisabledIcon);
            }
        }

        public ObservableCollection<BitmapImage> FacePreviews
        {
            get { return this.facePreviews; }
        }

        #endregion

        #region Image viewer Commands

        /// <summary>
        /// A new command object is built on every read. CanExecute asks the shared command with
        /// null, while Execute passes this group's key.
        /// </summary>
        public ICommand AddPersonToGroupCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (e) => this.lazyFacesBrowsingViewModel.Value.AddPersonToGroupCommand.CanExecute(null),
                    ExecuteCallback = (e) => this.lazyFacesBrowsingViewModel.Value.AddPersonToGroupCommand.Execute(this.groupKey)
                };
            }
        }

        public ICommand AddToGroupCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (e) => this.lazyFacesBrowsingViewModel.Value.AddToGroupCommand.CanExecute(null),
                    ExecuteCallback = (e) => this.lazyFacesBrowsingViewModel.Value.AddToGroupCommand.Execute(this.groupKey)
                };
            }
        }
        #endregion

        /// <summary>
        /// Raised by a person item after the browsing view model has confirmed the removal; only
        /// then is the item taken out of Items.
        /// </summary>
        private void FacesPersonItem_PersonRemoved(object sender, EventArgs e)
        {
            var facesPersonItem = sender as FacesPersonItem;
            this.Items.Remove(facesPersonItem);
        }
    }
}
