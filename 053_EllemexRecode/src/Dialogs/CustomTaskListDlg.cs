/*
 * Builds a task-list dialog whose entries each carry a value of type T, and reports the value of
 * the chosen entry as Result. Entries are ModeChoice subclasses, built with either an icon
 * resource path or a loaded bitmap. Each is handed to the base dialog's AddButton with a number
 * derived from its description length. Result starts as the default given to the constructor and
 * is replaced on close only if an entry was selected.
 */
using System.Windows.Media.Imaging;
using Ellemex.Recode.Resources;
using System;

namespace Ellemex.Recode.Dialogs
{
    public class CustomTaskListDlg<T> : BaseTaskListDlg
    {
        private class ModeChoice
        {
            #region Interface

            public string Title { get; set; }
            public string Description { get; set; }
            public T ID { get; set; }
     
            #endregion
        }

        private class ModeChoiceWithResourceIcon : ModeChoice
        {
            #region Interface

            public string Icon { get; set; }

            public ModeChoiceWithResourceIcon(string name, string description, string icon, T id )
            {
                // Set properties
                Title = name;
                Description = description;
                Icon = icon;
                ID = id;
            }

            #endregion
        }

        private class ModeChoiceWithImage : ModeChoice
        {
            #region Interface

            public BitmapImage Icon { get; set; }

            public ModeChoiceWithImage(string name, string description, BitmapImage icon, T id)
            {
                // Set properties
                Title = name;
                Description = description;
                Icon = icon;
                ID = id;
            }

            #endregion
        }

        #region Interface
        public T Result { get; private set; }

        public CustomTaskListDlg( T defaultResult ) : base("MediaTypeItem")
        {
            Result = defaultResult;
        }

        public void AddTaskLocalized(string captionResId, string messageResId, T id, string icon = "/RecodeCore;component/Resources/Icons/icon_command_link_32.png")
        {
            // Create item using string resources and resource icon
            AddTask( StringLoader.LoadString(captionResId), StringLoader.LoadString(messageResId), id, icon );
        }

        public void AddTask(string caption, string message, T id, string icon = "/RecodeCore;component/Resources/Icons/icon_command_link_32.png") 
        {
            // The number passed is message.Length / 25 + 1: a 60-character message gives 60 / 25 +
            // 1 = 3, and an empty one gives 1.
            AddButton( new ModeChoiceWithResourceIcon( caption, message, icon, id ), message.Length / 25 + 1 );            
        }

        public void AddTask(string caption, string message, T id, BitmapImage icon)
        {
            AddButton(new ModeChoiceWithImage(caption, message, icon, id), message.Length / 25 + 1);
        }

        #endregion

        #region Internal

        protected override void OnClosed(EventArgs e)
        {
            // The cast holds because each entry added through AddTask is a ModeChoice subclass.
            if ( SelectedTask != null )
                Result = (SelectedTask as ModeChoice).ID;
        }

        #endregion
    }
}
