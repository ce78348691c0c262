namespace Elnolin.StartPage.Contracts
{
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// A task tile of a start page group: its title, icon and the command it runs. Exported with
    /// ExportStartPageTaskAttribute.
    /// </summary>
    public interface IStartPageTask
    {
        string Title { get; }

        ImageSource Icon { get; }

        string IconToolTip { get; }

        ICommand Command { get; }

        bool IsLicensed { get; }

        string AutomationId { get; }

        string TaskName { get; }
    }
}
