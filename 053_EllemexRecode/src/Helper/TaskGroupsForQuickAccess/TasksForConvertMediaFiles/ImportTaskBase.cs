/*
 * Base for home-view import tasks: it stores the automation id, tooltip id and license flag passed
 * to the constructor, derives display text from them, and leaves Command to subclasses. Title
 * loads the string resource keyed by AutomationID, so the id doubles as the resource key.
 * IconToolTip and Icon return null unless overridden.
 */
using Ellemex.Recode.CommonContracts;
using Ellemex.License;
using Ellemex.Recode.Contracts;
using Ellemex.Recode.Resources;
using System.Windows.Input;
using System.Windows.Media;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles
{
    public abstract class ImportTaskBase : IHomeViewTask
    {
        public abstract ICommand Command { get; }

        public ImportTaskBase(string id, bool isLicensed = true, string tooltipId = null)
        {
            AutomationID = id;
            ToolTipID = tooltipId;
            IsLicensed = isLicensed;
        }

        public virtual string Title
        {
            get { return StringLoader.LoadString(AutomationID); }
        }

        public string AutomationID { get; protected set; }

        public string ToolTipID { get; protected set; }

        public virtual string TextToolTip
        {
            get
            {
                // With a null or empty tooltip id, TextToolTip returns null rather than loading a
                // resource.
                if (!string.IsNullOrEmpty(ToolTipID))
                {
                    return StringLoader.LoadString(ToolTipID);
                }
                else
                {
                    return null;
                }
            }
        }

        public virtual string IconToolTip
        {
            get { return null; }
        }

        public virtual ImageSource Icon
        {
            get { return null; }
        }

        public bool IsLicensed
        {
            get;
            protected set;
        }
    }
}
