/*
 * Single-task dialog: the header embeds the job's title, the only task returns
 * InteractionResult.Browse, and closing without a choice returns InteractionResult.Cancel.
 */
using System;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    class SourceNotFoundDlg : CustomTaskListDlg<InteractionResult>
    {
        public SourceNotFoundDlg(RecodeJob job)
            : base(InteractionResult.Cancel)
        {
            txtHeader.Text = String.Format(StringLoader.LoadString("idsSourceNotFoundDlgMessage"), job.Title);
            this.Title = StringLoader.LoadString("idsSourceNotFoundDlgTitle");

            AddTaskLocalized("idsSourceNotFoundDlgBrowseBtn",
                             "idsSourceNotFoundDlgBrowseBtnMsg",
                             InteractionResult.Browse,
                             "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");
        }
    }
}
