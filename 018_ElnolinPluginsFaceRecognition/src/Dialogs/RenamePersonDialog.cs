namespace Elnolin.Plugins.FaceRecognition.Dialogs
{
    /// <summary>
    /// Asks for the one name for the selected persons.
    /// </summary>
    public class RenamePersonDialog : NameDialog
    {
        public string PersonName
        {
            get { return this.EnteredName; }
        }
    }
}
