// Stand-in for the suite's media library (Ellemex.Framework.MediaLibrary), absent from the first commit.
// Only what the parts call is here.
// BackgroundThreadWithDispatcher: a ThreadWithDispatcher on a background thread, so it does not keep
// the process alive.

using System.Threading;

namespace Ellemex.Framework.MediaLibrary.Helper
{
    public class BackgroundThreadWithDispatcher : ThreadWithDispatcher
    {
        public BackgroundThreadWithDispatcher(string name, ApartmentState apartmentState)
            : base(name, apartmentState, true)
        {
        }
    }
}
