/*
 * Sidebar child that represents one person inside a face group. It shows the person's key-face
 * image and has a remove button. The button command asks the shared FacesBrowsingViewModel to take
 * the person out of the parent group. It raises PersonRemoved only when that call reports success,
 * so the parent group drops the entry only after an actual removal. A second command forwards the
 * person's key to the browsing view model's move-face command.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using EvdaZa;
using Ellemex.MediaLibrary;
using Elnolin.Sdk;
using Elnolin.Sdk.Resources;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    public class FacesPersonItem : SidebarItem
    {
        /// <summary>
        /// Resolved from the composition container on first command use.
        /// </summary>
        private readonly Lazy<FacesBrowsingViewModel> lazyFacesBrowsingViewModel = CompositionHelper.Default.Container.GetExport<FacesBrowsingViewModel>();
        private long groupKey;
        private BitmapImage disabledIcon;

        /// <summary>
        /// The key-face path doubles as the sidebar icon, and the identifier passed to the base is
        /// null.
        /// </summary>
        public FacesPersonItem(long parentKey, string personName, string keyFacePath, FacesPersonViewModel itemContext) :
            base(keyFacePath, null, itemContext)
        {
            if (itemContext == null)
            {
                throw new ArgumentNullException("itemContext");
            }
            this.SidebarTitle = personName;
            this.HasButton = true;
            this.groupKey = parentKey;
            // The getter builds a new command, so the button keeps the single instance created
            // here.
            this.ButtonCommand = this.RemoveGroupPersonCommand;
            this.ButtonIcon = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/FaceRecognition;Component/Resources/Icons/remove_16.png"), false);
            this.ButtonIconDisabled = ImageProvider.CreateImageSource(new Uri("pack://application:,,,/FaceRecognition;Component/Resources/Icons/remove_disabled_16.png"), false);
            this.ButtonToolTip = Strings.IDS_REMOVE_ITEM;

            // With an empty or null path no disabled icon is created, and DisabledIcon stays null.
            if (!String.IsNullOrEmpty(keyFacePath))
            {
                DisabledIcon = ImageProvider.CreateImageSource(new Uri(keyFacePath, System.UriKind.RelativeOrAbsolute), false);
            }

        }

        public override string AutomationId
        {
            get
            {
                // Two persons with the same name therefore get the same automation id.
                return this.SidebarTitle;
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

        public event EventHandler<EventArgs> PersonRemoved;

        public ICommand RemoveGroupPersonCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (e) => true,
                    ExecuteCallback = (e) =>
                    {
                        var facesPersonViewModel = this.ItemContext as FacesPersonViewModel;
                        if (facesPersonViewModel != null)
                        {
                            // Needs both the parent group key and the person key; nothing happens
                            // when ItemContext is not a FacesPersonViewModel.
                            bool personRemoved = this.lazyFacesBrowsingViewModel.Value.RemovePersonFromGroup(this.groupKey, facesPersonViewModel.PersonKey);

                            // The handler is copied to a local before the null check, so an
                            // unsubscribe between the check and the call cannot cause a null
                            // invocation.
                            var personRemovedEvent = this.PersonRemoved;
                            if (personRemoved && personRemovedEvent != null)
                            {
                                // Listeners receive this item as sender and null event args.
                                personRemovedEvent(this, null);
                            }
                        }
                    }
                };
            }
        }

        public ICommand MoveFaceToPersonCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (e) =>
                    {
                        var facesPersonViewModel = this.ItemContext as FacesPersonViewModel;
                        // Sends -1 when there is no FacesPersonViewModel; in that case Execute
                        // below does nothing.
                        return this.lazyFacesBrowsingViewModel.Value.MoveFaceToPersonCommand.CanExecute(facesPersonViewModel != null ? facesPersonViewModel.PersonKey : -1);
                    },
                    ExecuteCallback = (e) =>
                    {
                        var facesPersonViewModel = this.ItemContext as FacesPersonViewModel;
                        if (facesPersonViewModel != null)
                        {
                            this.lazyFacesBrowsingViewModel.Value.MoveFaceToPersonCommand.Execute(facesPersonViewModel.PersonKey);
                        }
                    }
                };
            }
        }
    }
}
