/*
 * Asks how to clear the job list while a job is running, offering to remove all jobs or all but
 * the running one; Result stays Cancel unless one of the two entries is chosen.
 */
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    public class DeleteRunningJobDlg : CustomTaskListDlg<DeleteRunningJobSelection>
    {
        #region Interface

        public DeleteRunningJobDlg() : base(DeleteRunningJobSelection.Cancel)
        {
            // Set header
            txtHeader.Text = StringLoader.LoadString("idsClearingJobListMessage2");
            Title = StringLoader.LoadString("idsClearingJobListTitle");

            // Create dialog entries
            AddTaskLocalized( "idsRemoveAllPlusRunningTitle", "idsRemoveAllPlusRunningText", DeleteRunningJobSelection.DeleteAll, "/RecodeCore;component/Resources/Icons/icon_command_link_32.png" );
            AddTaskLocalized( "idsRemoveAllButRunningTitle", "idsRemoveAllButRunningText", DeleteRunningJobSelection.DeleteAllButRunning, "/RecodeCore;component/Resources/Icons/icon_command_link_32.png" );
        }

        #endregion
    }
}
