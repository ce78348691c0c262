namespace Elnolin.Plugins.FaceRecognition.Dialogs
{
    /// <summary>
    /// Asks for the name of a new face group.
    /// </summary>
    public class CreateGroupDialog : NameDialog
    {
        public string GroupName
        {
            get { return this.EnteredName; }
            set { this.EnteredName = value; }
        }
    }
}
