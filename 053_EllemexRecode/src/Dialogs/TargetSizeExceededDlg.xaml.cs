/*
 * Builds the localized task-list dialog shown when the target size is exceeded. It sets the header
 * and title text, then adds up to two choices, each tied to a TargetSizeExceededSelection value.
 * The remove-content choice appears only when a ripping mode is set, and its description embeds
 * the localized name of that mode.
 */
using System.Windows;

using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Dialogs
{

    #region TargetSizeExceededDlg

    public
    class TargetSizeExceededDlg : CustomTaskListDlg<TargetSizeExceededSelection>
    {
        public
        TargetSizeExceededDlg(RippingMode rippingMode) : base(TargetSizeExceededSelection.Cancel)
        {
            this.txtHeader.Text = Ellemex.Recode.Resources.StringLoader.LoadString("idsDlgMessageTargetSizeExceeded");
            this.Title = Ellemex.Recode.Resources.StringLoader.LoadString("idsDlgCaptionTargetSizeExceeded");

            // When rippingMode is None only the change-target-size task is added, so the dialog
            // offers one choice instead of two.
            if (rippingMode != RippingMode.None)
            {
                string sRippingMode = string.Empty;

                switch (rippingMode)
                {
                    case RippingMode.CustomMode:
                        sRippingMode = Ellemex.Recode.Resources.StringLoader.LoadString("idsCustomMode");
                        break;

                    case RippingMode.MainMovie:
                        sRippingMode = Ellemex.Recode.Resources.StringLoader.LoadString("idsMainMovieMode");
                        break;

                    case RippingMode.EntireDisc:
                        sRippingMode = Ellemex.Recode.Resources.StringLoader.LoadString("idsEntireDiscMode");
                        break;

                    // A mode other than the three named ones leaves sRippingMode empty, so the
                    // remove-content task is still added, with an empty mode name in its
                    // description.
                    default:
                        break;
                }

                // The loaded description text serves as a format string, with the mode name as its
                // only argument.
                var sDescription = string.Format(Ellemex.Recode.Resources.StringLoader.LoadString("idsDescRemoveContent"), sRippingMode);
                AddTask(Ellemex.Recode.Resources.StringLoader.LoadString("idsCaptionRemoveContent"), sDescription,
                        TargetSizeExceededSelection.RemoveContent,
                        "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");
            }

            // This task is added in every mode, after the optional remove-content task, so it
            // always comes last in the list.
            AddTaskLocalized("idsCaptionChangeTargetSize", "idsDescChangeTargetSize",
                             TargetSizeExceededSelection.ChangeTargetSize,
                             "/RecodeCore;component/Resources/Icons/icon_command_link_32.png");
        }
    }

    #endregion
}
