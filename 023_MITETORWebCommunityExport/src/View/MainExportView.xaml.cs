/*
 * Tool window that adapts the WPF window API to the IWindow interface, tracks whether it is still
 * open, and relays load and close to a view model held in DataContext. The constructor sets the
 * localized title and a single close button, and sets IsOpen back to false once Closed fires. The
 * two handlers call ViewDidLoad or ViewDidClose only when the data context implements IViewModel
 * and otherwise do nothing.
 */
using System;
using System.Windows.Input;
using System.Windows.Markup;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Framework.UXLibrary.Dialogs;
using MITETOR.StringResources;
using System.Windows;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for MainExportView.xaml
	/// </summary>
	public partial class MainExportView : ToolWindow, MITETOR.Utils.Client.Interface.IWindow
	{
		/// <summary>
		/// Backing field for IsOpen, which only this class can change.
		/// </summary>
		private bool isOpen;
		public bool IsOpen
		{
			get { return isOpen; }
			private set
			{
				isOpen = value;
			}
		}

		public MainExportView()
		{
			this.InitializeComponent();
			this.Title = Strings.IDS_EXPORT_TITLE;

			this.IsOpen = true;
			// Only Closed resets the flag, so a window that is merely hidden still reports IsOpen
			// as true.
			this.Closed += (sender, e) => this.IsOpen= false;

			this.PredefinedButtons = new PredefinedButtonId[] { PredefinedButtonId.CLOSE };
		}

		/// <summary>
		/// Gets or sets the owner of this window.
		/// </summary>
		/// <value>The owner.</value>
		public MITETOR.Utils.Client.Interface.IWindow Owner
		{
			// Returns null when the WPF owner does not implement IWindow; the setter stores null
			// for an IWindow that is not a WPF Window.
			get { return base.Owner as MITETOR.Utils.Client.Interface.IWindow; }
			set { base.Owner = value as System.Windows.Window; }
		}

		private void MediaExportView_Loaded( object sender, RoutedEventArgs e )
		{
			if ( DataContext == null )
			{
				return;
			}

			if ( DataContext is MITETOR.Utils.Client.Interface.IViewModel )
			{
				MITETOR.Utils.Client.Interface.IViewModel viewModel = this.DataContext as MITETOR.Utils.Client.Interface.IViewModel;
				viewModel.ViewDidLoad();
			}
		}

		private void MediaExportView_Closed( object sender, EventArgs e )
		{
			if ( DataContext == null )
			{
				return;
			}

			if ( DataContext is MITETOR.Utils.Client.Interface.IViewModel )
			{
				MITETOR.Utils.Client.Interface.IViewModel viewModel = this.DataContext as MITETOR.Utils.Client.Interface.IViewModel;
				viewModel.ViewDidClose();
			}
		}

		#region IWindow Members

		/// <summary>
		/// The explicit interface members forward to the Window base, so callers holding an IWindow
		/// get the same WPF behaviour.
		/// </summary>
		System.Nullable<bool> MITETOR.Utils.Client.Interface.IWindow.ShowDialog()
		{
			return base.ShowDialog();
		}

		void MITETOR.Utils.Client.Interface.IWindow.Show()
		{
			base.Show();
		}

		void MITETOR.Utils.Client.Interface.IWindow.Close()
		{
			base.Close();
		}

		void MITETOR.Utils.Client.Interface.IWindow.Hide()
		{
			base.Hide();
		}

		bool MITETOR.Utils.Client.Interface.IWindow.Activate()
		{
			return base.Activate();
		}

		/// <summary>
		/// A view model assigned here is the one the load and close handlers look for.
		/// </summary>
		object MITETOR.Utils.Client.Interface.IWindow.DataContext
		{
			get { return base.DataContext; }
			set { base.DataContext = value; }
		}

		System.Windows.Input.Cursor MITETOR.Utils.Client.Interface.IWindow.Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}
		#endregion
	}
}
