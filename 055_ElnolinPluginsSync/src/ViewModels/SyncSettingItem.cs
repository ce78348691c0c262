/*
 * View model for one checkable sync setting, identified by id and name and optionally linked to a
 * parent category. Setting IsChecked stores the value through the overridable SetIsChecked, then
 * reports the change up to the parent. If either step returns true, a licensing dialog is shown
 * that points the user to the extension store.
 */
using System.ComponentModel.Composition;
using Elnolin.Sdk.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Sdk;
using Ellemex.License;
using Ellemex.Framework.Wpf;
using Elnolin.ViewModels;
using SyncLibrary;
using EvdaZa;
using Elnolin.Sdk.Dialogs;


namespace Elnolin.Plugins.Sync.ViewModels
{
    public class SyncSettingItem : ViewModelBase
    {
        private bool isCheckable;
        private bool? isChecked;

        public SyncSettingItem(long itemId, string itemName)
        {
            ItemId = itemId;
            ItemName = itemName;
            // Assigned to the field rather than the property, so construction raises no IsChecked
            // notification and cannot open the dialog.
            isChecked = false; ;
            IsCheckable = true;
        }

        public long ItemId { get; protected set; }
        public string ItemName { get; protected set; }
        public bool IsCheckable
        {
            get { return isCheckable; }
            protected set
            {
                if (isCheckable != value)
                {
                    isCheckable = value;
                    ReportPropertyChanged("IsCheckable");
                }
            }
        }

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    // Runs before the parent is told, so the item's new state is already stored
                    // when OnCheckedChainUp is called. The base SetIsChecked returns false, so
                    // there only the parent's answer can open the dialog. With no parent,
                    // handlerResult is false.
                    bool propertyChanged = SetIsChecked(value);
                    // A null value, as set by a three-state checkbox, is passed up as
                    // checked, as partial members count everywhere else.
                    var handlerResult = (Parent != null && Parent.OnCheckedChainUp(this, value != false));
                    if (propertyChanged || handlerResult)
                    {
                        ShowAdvertingMessage();
                    }
                }
            }
        }
        public object ItemContext
        {
            get;
            set;
        }

        public SyncSettingCategory Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Overridable store step whose return value tells the IsChecked setter whether to show the
        /// advertising dialog.
        /// </summary>
        public virtual bool SetIsChecked(bool? value)
        {
            isChecked = value;            
            ReportPropertyChanged("IsChecked");
            return false;
        }

        protected static void ShowAdvertingMessage()
        {
            Grid g = new Grid();
            g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Star) });

            TextBlock t1 = new TextBlock { Text = Sdk.Resources.Strings.IDS_ADVERTISEMENT_1_PLAYLIST_OR_ALBUM_PART_ONE, TextWrapping = TextWrapping.Wrap };
            t1.SetValue(Grid.RowProperty, 0);
            g.Children.Add(t1);

            TextBlock t2 = new TextBlock { Text = Sdk.Resources.Strings.IDS_ADVERTISEMENT_1_PLAYLIST_OR_ALBUM_PART_TWO, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 10, 0, 0)};
            t2.SetValue(Grid.RowProperty, 1);
            g.Children.Add(t2);

            // The main view model supplies the command that the dialog uses to open the app store.
            MainViewModel vm = CompositionHelper.Default.Container.GetExportedValue<MainViewModel>();

            IApplicationLicense al = EllemexApplication.Current.ApplicationPolicy.GetUnderlyingObject("ApplicationLicense") as IApplicationLicense;
            IAbstractSerialNumber ellemexSerialNumber = al.GetUsedSerial();
            // Retail serials pick the retail advertisement link and any other serial picks the OEM
            // one. The chosen field is cast to WebLinkId for the dialog.
            EllemexAppField ellemexAppField = ellemexSerialNumber.IsRetailDistribution() ? EllemexAppField.ONLINE_ADVERTISEMENT_RETAIL : EllemexAppField.ONLINE_ADVERTISEMENT_OEM;

            AdvertisingDialog.ShowDialog(Sdk.Resources.Strings.IDS_ELLEMEX_EXTENSION_REQUIRED, g, vm.GoToAppStoreCommand, (WebLinkId)ellemexAppField);
        }
    }
}
