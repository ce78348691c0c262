using System.Windows.Controls;
using System.Windows.Data;
using Elnolin.Plugins.FaceRecognition.Resources;

namespace Elnolin.Plugins.FaceRecognition.Views
{
    /// <summary>
    /// The context menu of the Faces sidebar category: create a group (the category's
    /// CreateFaceGroupCommand, from the category the menu belongs to).
    /// </summary>
    public class FacesSidebarContextMenu : ContextMenu
    {
        public FacesSidebarContextMenu()
        {
            var createGroup = new MenuItem { Header = Strings.IDS_PLUGIN_FACES_CREATEGROUP };
            createGroup.SetBinding(MenuItem.CommandProperty, new Binding("CreateFaceGroupCommand"));
            this.Items.Add(createGroup);
        }
    }
}
