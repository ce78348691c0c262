/*
 * Directs a message dialog: it builds the view model from a yes/no flag, a message and a title,
 * builds the window from that view model, and records whether the yes button was pressed. Callers
 * must use the five-argument ComposeView, which packs those three values in the order
 * CreateViewModel unpacks them; the inherited two-argument form throws. Progress bar calls change
 * the view model only while one exists.
 */
using System;
using System.Windows;
using System.Linq;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.View.Interfaces;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF
{
	public class MessageViewDirector : BaseDirector<IWindow, IMessageViewModel>, IMessageViewDirector
	{
		private IViewFactory ViewFactory
		{
			get;
			set;
		}

		private IViewModelFactory ViewModelFactory
		{
			get;
			set;
		}

		private IMessageViewModel ViewModel
		{
			get;
			set;
		}

		#region Constructor

		public MessageViewDirector(IViewFactory viewFactory, IViewModelFactory viewModelFactory)
		{
			this.ViewFactory = viewFactory;
			this.ViewModelFactory = viewModelFactory;
		}

		#endregion

		#region Protected Methods

		protected override void PerformCleanup()
		{
			if (this.ViewModel == null)
			{
				return;
			}

			this.ViewModel.YesButtonPressed -= () => { FireYesButtonPressed(); };
			this.ViewModel = null;
		}

		public override void ComposeView(bool showModal, Window owner)
		{
			// Throws so that callers pass the message arguments through the five-argument
			// overload.
			throw new NotSupportedException("Please call ComposeView(bool, Window, bool, string, string)");
		}

		#endregion

		#region BaseDirector<IWindow, IMessageViewModel> Implementation

		protected override IWindow CreateView(IMessageViewModel viewModel)
		{
			return this.ViewFactory.CreateMessageView(viewModel);
		}

		protected override IMessageViewModel CreateViewModel(params object[] args)
		{
			// Expects exactly the three values from the five-argument ComposeView; a missing
			// message or title, or a first value that isn't a bool, throws.
			if (args.Count() != 3)
			{
				throw new ArgumentException();
			}

			var useYesNoButtons = (bool)args[0];
			var message = args[1] as string;
			var title = args[2] as string;

			if (message == null || title == null)
			{
				throw new ArgumentException();
			}

			ViewModel = this.ViewModelFactory.CreateMessageViewModel(useYesNoButtons, message, title);
			ViewModel.YesButtonPressed += () => { FireYesButtonPressed(); };
			return ViewModel;
		}
		#endregion

		#region IMessageViewDirector Implementation

		/// <summary>
		/// Set true only by FireYesButtonPressed; nothing in this class resets it.
		/// </summary>
		public bool YesButtonClicked
		{
			get;
			private set;
		}

		public void ComposeView(bool showModal, Window owner, bool useYesNoButtons, string message, string title)
		{
			base.ComposeView(showModal, owner, new object[] { useYesNoButtons, message, title });
		}

		public void ShowProgressBar()
		{
			// No-op before the view model is created or after cleanup has cleared it.
			if (this.ViewModel == null)
			{
				return;
			}

			this.ViewModel.ProgressBarVisibility = Visibility.Visible;
		}

		public void HideProgressBar()
		{
			if (this.ViewModel == null)
			{
				return;
			}

			this.ViewModel.ProgressBarVisibility = Visibility.Hidden;
		}
		#endregion


		#region Private Implementation
		private void FireYesButtonPressed()
		{
			YesButtonClicked = true;
		}

		#endregion
	}
}
