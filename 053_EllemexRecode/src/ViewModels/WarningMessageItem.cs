/*
 * Shows a warning-message setting as an inverted checkbox: the box is checked when the setting is
 * false, and Save writes the inverse back through the supplied setter.
 */
using System;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A VM class for TreeView items within WarningMessage folder
    /// </summary>
    public class WarningMessageItem : CheckboxTreeItemBase
    {
        protected Action<bool> Setter { get; set; }

        public WarningMessageItem(string captionID, bool settingID, Action<bool> action, CheckboxTreeItemBase parent)
            : base(captionID, parent)
        {
            this.Setter = action;
            // Example: settingID true gives an unchecked box.
            IsChecked = !settingID;
        }

        public override void Save()
        {
            // An indeterminate (null) check state would make .Value throw.
            Setter((!_isChecked).Value);
        }
    }
}
