namespace Elnolin.StartPage.Contracts
{
    using System.Collections.Generic;
    using System.Windows.Media;

    /// <summary>
    /// A group of the start page; it shows the tasks exported for its GroupContractName.
    /// </summary>
    public interface IStartPageGroup
    {
        string GroupContractName { get; }

        string Title { get; }

        ImageSource Icon { get; }

        IEnumerable<IStartPageTask> Tasks { get; }
    }
}
