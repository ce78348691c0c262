/*
 * Describes one home-view task: its title, automation id, icon with tool tip, the command it runs,
 * and whether it is licensed.
 */
using System.Windows.Input;
using System.Windows.Media;

namespace Ellemex.Recode.Contracts
{
    public interface IHomeViewTask
    {
        string Title { get; }

        string AutomationID { get; }

        ImageSource Icon { get; }

        string IconToolTip { get; }

        ICommand Command { get; }

        bool IsLicensed { get; }
    }
}
