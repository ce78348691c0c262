/*
 * Code-behind for a user control that only loads its markup through InitializeComponent and adds
 * no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using MITETOR.WebCommunity.Core.Model.Data;

namespace MITETOR.WebCommunity.Export.View
{
	/// <summary>
	/// Interaction logic for MyEllemexPropertiesView.xaml
	/// </summary>
	public partial class MyEllemexPropertiesView : UserControl
	{
		public MyEllemexPropertiesView()
		{
			this.InitializeComponent();
		}
	}
}
