// Stand-in for the suite's media library, absent from the first commit: the upgrade task that brings
// the files' time source up to date. This library keeps the files' times as the scanner read them
// and no other time source, so the task has nothing to change and ends with its first chunk.
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.MediaLibrary
{
    public class TimeSourceUpdateTask : Task
    {
        public TimeSourceUpdateTask(LibraryAdapter libraryAdapter)
            : base(TaskPriority.Lowest)
        {
        }

        protected override bool ProcessChunk()
        {
            return false;
        }
    }
}
