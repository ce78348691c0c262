/*
 * Two-task dialog: the overwrite task returns InteractionResult.OK, the other task returns
 * InteractionResult.Browse, and closing without a choice returns InteractionResult.Cancel.
 */
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    class ProfileExistsDlg : CustomTaskListDlg<InteractionResult>
    {
        public ProfileExistsDlg()
            : base(InteractionResult.Cancel)
        {
            this.Title = StringLoader.LoadString("idsProfileAlreadyExistsCaption");
            txtHeader.Text = StringLoader.LoadString("idsProfileAlreadyExistsMessage");

            AddTaskLocalized("idsOverwrite",
                "idsProfileOverwrite",
                InteractionResult.OK,
                "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");
            AddTaskLocalized("idsChangeNameOrDevice",
                "idsChooseOtherProfileOrDevice",
                InteractionResult.Browse,
                "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");
        }
    }
}
