/*
 * Code-behind for a user control that only builds the visual tree declared in its markup and adds
 * no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using MITETOR.Utils.Client;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;


namespace MITETOR.WebCommunity.Export.View
{
	public partial class CommunityPlaceholderView : UserControl
	{
		#region Constructors

		public CommunityPlaceholderView()
		{
			// This call is required by the designer.
			InitializeComponent();
		}

		#endregion
	}
}
