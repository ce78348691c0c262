/*
 * Code-behind for a context menu that only loads its XAML content in the constructor and adds no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

using Elnolin.Plugins.FaceRecognition.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.Views
{
	/// <summary>
	/// Interaction logic for FaceThumbnailDefaultContextMenu.xaml
	/// </summary>
	public partial class FaceThumbnailDefaultContextMenu : ContextMenu
	{
		public FaceThumbnailDefaultContextMenu()
		{
			InitializeComponent();
		}
	}
}
