/*
 * Describes a titled group with an icon that supplies a sequence of tasks for the home view.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Ellemex.Recode.Contracts
{
    public interface IHomeViewGroup
    {
        string Title { get; }

        ImageSource Icon { get; }

        IEnumerable<IHomeViewTask> Tasks { get; }
    }
}
