using MITETOR.WebCommunity.Core.Model.Data;
using System.Windows;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View.DataTemplateSelectors
{
	/// <summary>
	/// Selects a corresponding <see cref="System.Windows.DataTemplate"/> from
	/// a <see cref="System.Windows.ResourceDictionary"/> instance, which is created
	/// from "/Resources/PropertiesViewDataTemplate.xaml" URI.<para/>
	/// Uses resource keys matching name of <see cref="UploadProperty"/> enum.
	/// </summary>
	public class PropertiesDataTemplateSelector : DataTemplateSelector
	{
		private const string ResourceUri = "/Resources/PropertiesViewDataTemplate.xaml";
		private ResourceDictionary resDictionary;

		public PropertiesDataTemplateSelector()
		{
			// Loaded once per selector instance from a relative URI; each selector holds its own
			// copy.
			resDictionary = new ResourceDictionary {Source = new System.Uri(ResourceUri, System.UriKind.Relative)};
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// A non-UploadProperty item throws InvalidCastException. A missing key gives null, so
			// no template is chosen.
			var key = ((UploadProperty)item).ToString();
			return resDictionary[key] as DataTemplate;
		}
	}
}
