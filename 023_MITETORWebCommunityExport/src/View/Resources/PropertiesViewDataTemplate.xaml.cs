using System.Windows;

namespace MITETOR.WebCommunity.Export.View.Resources
{
	/// <summary>
	/// Interaction logic for PropertiesViewDataTemplate.xaml
	/// </summary>
	public partial class PropertiesViewDataTemplate : ResourceDictionary
	{
		/// <summary>
		/// Code-behind for the dictionary whose templates PropertiesDataTemplateSelector looks up
		/// by UploadProperty name.
		/// </summary>
		public PropertiesViewDataTemplate()
		{
			InitializeComponent();
		}
	}
}
