/*
 * Builds a task-list dialog for a job. The localized header and window title are format strings
 * with the job's title inserted, and two command-link tasks each return an InteractionResult. If
 * no task is picked, the result stays the InteractionResult.Cancel passed to the base constructor.
 */
using System;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    class DiscNotEmptyDlg : CustomTaskListDlg<InteractionResult>
    {
        public DiscNotEmptyDlg(RecodeJob job)
            : base(InteractionResult.Cancel)
        {
            // job must not be null, because its Title is read before the dialog is shown.
            txtHeader.Text = String.Format(StringLoader.LoadString("idsDiscNotEmptyDlgMessage"), job.Title);
            this.Title = String.Format(StringLoader.LoadString("idsDiscNotEmptyDlgTitle"), job.Title);

            AddTaskLocalized("idsDiscNotEmptyOkBtn",
                             "idsDiscNotEmptyOkBtnBtnMsg",
                             InteractionResult.OK,
                             "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");

            AddTaskLocalized("idsDiscNotEmptyCancelBtn",
                             "idsDiscNotEmptyCancelBtnMsg",
                             InteractionResult.cancel,
                             "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");
        }
    }
}
