using System.Windows.Controls;
using System.Windows.Data;
using Elnolin.Plugins.FaceRecognition.Resources;

namespace Elnolin.Plugins.FaceRecognition.Views
{
    /// <summary>
    /// The context menu of a face group's sidebar entry: delete the group (the entry's
    /// DeleteFaceGroupCommand).
    /// </summary>
    public class GroupSidebarContextMenu : ContextMenu
    {
        public GroupSidebarContextMenu()
        {
            var deleteGroup = new MenuItem { Header = Strings.IDS_PLUGIN_FACES_DELETE_GROUP };
            deleteGroup.SetBinding(MenuItem.CommandProperty, new Binding("DeleteFaceGroupCommand"));
            this.Items.Add(deleteGroup);
        }
    }
}
