/*
 * Three-choice dialog returning a ModeChangeSelection: SwitchToMainMovie, ReselectMenues or
 * ContinueAsItIs. Its default result is ModeChangeSelection.Cancel, and the abort button is of
 * kind Cancel.
 */
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    class SwitchToMainMovieDlg : CustomTaskListDlg<ModeChangeSelection>
    {
        public SwitchToMainMovieDlg()
            : base(ModeChangeSelection.Cancel)
        {
            AbortButtonKind = ButtonKind.Cancel;
            // Header and title are fixed localized strings, with no job data formatted into them.
            txtHeader.Text = StringLoader.LoadString("idsDlgMessageNoMenuesSelected");
            this.Title = StringLoader.LoadString("idsDlgCaptionNoMenuesSelected");

            AddTaskLocalized("idsCaptionSwitchToMainMovie",
                             "idsDescSwitchToMainMovie",
                             ModeChangeSelection.SwitchToMainMovie,
                             "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");

            AddTaskLocalized("idsCaptionReselectMenues",
                             "idsDescReselectMenues",
                             ModeChangeSelection.ReselectMenues,
                             "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");

            AddTaskLocalized("idsCaptionKeepTheCurrentMode",
                             "idsDescKeepTheCurrentMode",
                             ModeChangeSelection.ContinueAsItIs,
                             "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");
        }
    }
}
