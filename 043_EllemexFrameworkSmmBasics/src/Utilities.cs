using System.Threading;

namespace Ellemex.Framework.SmmBasics
{
    internal static class Utilities
    {
        /// <summary>
        /// True when COM calls from this thread go to the MTA: the thread is MTA, or its apartment
        /// is not set yet (Unknown), in which case COM makes it MTA.
        /// </summary>
        public static bool IsApartmentStateMTA
        {
            get
            {
                var state = Thread.CurrentThread.GetApartmentState();
                return state == ApartmentState.MTA || state == ApartmentState.Unknown;
            }
        }
    }
}
