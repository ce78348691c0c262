/*
 * Hosts the content of the upload dialog. On load it gives its DidUploadCommand to the upload view
 * model as DoWhenDone and shows an upload view built around that view model. When the upload
 * finishes or is cancelled, the command replaces the content with a finished view built from the
 * community name and the items with their results. On close it forwards ViewDidClose to the view
 * model behind the current control, then posts DialogDidClose.
 */
using System.Windows.Controls;
using System.Windows.Input;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.Utils.Client.Tools;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel
{
	public class UploadWindowViewModel : ViewModelBase, IUploadWindowViewModel, INotifier
	{
		#region Member Variables
		private UserControl _mainControl;
		private ICommand _didUploadCommand = null;
		private INotificationCenter _notificationCenter;
		#endregion

		#region PROPERTIES
		private IUploadViewModel UploadViewModel { get; set; }
		private IViewFactory ViewFactory { get; set; }
		private IViewModelFactory ViewModelFactory { get; set; }
		#endregion

		#region CONSTRUCTOR
		public UploadWindowViewModel(IUploadViewModel uploadViewModel, IViewFactory viewFactory, IViewModelFactory viewModelFactory)
		{
            this.UploadViewModel = uploadViewModel;
            ViewFactory = viewFactory;
			ViewModelFactory = viewModelFactory;
		}
		#endregion

		#region INotifierMembers
	    public INotificationCenter NotificationCenter
	    {
	        get
	        {
	            return Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter);
	        }

	        set
	        {
	            Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value);
	        }
	    }

	    public string NotifierId
	    {
	        get
	        {
	            return "MITETOR.WebCommunity.Export.UploadWindowViewMode";
	        }
	    }
	    #endregion

		#region PUBLIC METHODS
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// DoWhenDone is wired before the upload view is created, so it is in place whenever
			// the upload ends.
			this.UploadViewModel.DoWhenDone = DidUploadCommand;

			MainControl = ViewFactory.CreateUploadView(this.UploadViewModel);
		}

		public override void ViewDidClose()
		{
			((MainControl.DataContext) as IViewModel).ViewDidClose();
			NotificationCenter.Post(this, Model.Notifications.DialogDidClose, null, true);
		}
		#endregion

		#region PUBLIC PROPERTIES FOR BINDING
		public UserControl MainControl
		{
			get
			{
				return _mainControl;
			}

			set
			{
				if (_mainControl == value)
					return;

				_mainControl = value;
				OnPropertyChanged("MainControl");
			}
		}
		#endregion

		#region COMMANDS
		public ICommand DidUploadCommand
		{
			get
			{
				if (_didUploadCommand == null)
				{
					_didUploadCommand = new RelayCommand(
						(param) =>
							{
								// Read after the upload ends, so the items already carry the
								// results the upload set on them.
								IUploadFinishedViewModel uploadFinishedViewModel = this.ViewModelFactory.CreateUploadFinishedViewModel(this.UploadViewModel.CommunityName, this.UploadViewModel.MediaItems);
								MainControl = ViewFactory.CreateUploadFinishedView(uploadFinishedViewModel);
							} );
				}

				return _didUploadCommand;
			}
		}
		#endregion
	}
}
