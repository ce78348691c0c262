/*
 * Tool window that adapts the WPF window API to the IWindow interface and tracks whether it is
 * still open. The constructor sets the localized title and marks the window open, and the Closed
 * event clears that flag. Unlike the main export window, it sets no predefined buttons and does
 * not relay load or close events to a view model.
 */
using System;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Framework.UXLibrary.Dialogs;
using MITETOR.StringResources;


namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for UpdateView.xaml
	/// </summary>
	public partial class UpdateView : ToolWindow, MITETOR.Utils.Client.Interface.IWindow
	{
		private bool isOpen;
		public bool IsOpen
		{
			get { return isOpen; }
			private set
			{
				isOpen = value;
			}
		}

		public UpdateView()
		{
			this.InitializeComponent();
			this.Title = Strings.IDS_EXPORT_TITLE;

			this.IsOpen = true;
			// Only Closed resets the flag, so Hide leaves IsOpen true.
			this.Closed += (sender, e) => this.IsOpen = false;
		}

		/// <summary>
		/// Gets or sets the owner of this window.
		/// </summary>
		/// <value>The owner.</value>
		public MITETOR.Utils.Client.Interface.IWindow Owner
		{
			get { return base.Owner as MITETOR.Utils.Client.Interface.IWindow; }
			// Casts both ways; an owner that is not a WPF Window is stored as null.
			set { base.Owner = value as System.Windows.Window; }
		}
		#region IWindow Members

		/// <summary>
		/// The explicit members forward to the Window base for callers holding an IWindow.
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
