/*
 * Calls to Write are dropped unless the caller defines TRACE_MESSAGES, and the body does nothing
 * either way.
 */
using System.Diagnostics;

namespace Ellemex.Framework.SmmBasics
{
    internal class DebugOutput
    {
        [Conditional("TRACE_MESSAGES")]
        public static void Write(string str)
        {
        }
    }
}
