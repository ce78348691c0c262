using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace EvdaZa.Diagnostics
{
    /// <summary>
    /// Wrapper anstelle der matrix.lib (Matrix_debug.lib) um kein Abhängigkeiten zu native Bibliotheken zu haben
    /// </summary>
    public static class Trace
    {
        /// <summary>
        /// Wrapper einer Methode zum Setzen eines Test-Breakpoints
        /// </summary>
        /// <param name="message">Wird bei Ausführung ausgegeben</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "message")]
        public static void SetMark(string message)
        {
            // When TRACE_MARKS_ENABLED is not defined the compiler removes this call, so the
            // message is never used; hence the analysis suppression.
            InternalSetMark(message);
        }

        /// <summary>
        /// Wrapper einer Methode zum Setzen einens Test-Breakpoints
        /// </summary>
        /// <param name="format">Format des Test-Strings</param>
        /// <param name="args">Parameterliste für das übergebene Format</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "args")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "format")]
        public static void SetMark(string format, params object[] args)
        {
            // Like the single-message overload, this call disappears entirely without
            // TRACE_MARKS_ENABLED, including evaluation of its arguments at this call site.
            InternalSetMark(format, args);
        }

        /// <summary>
        /// Echte Methode zum Setzen eines Test-Breakpoints wenn Conditional 'TRACE_MARKS_ENABLED' gesetzt ist
        /// </summary>
        /// <param name="message">Wird bei Ausführung ausgegeben</param>
        [Conditional("TRACE_MARKS_ENABLED")]
        private static void InternalSetMark(string message)
        {
            System.Diagnostics.Trace.TraceInformation(message);
        }

        /// <summary>
        /// Echte Methode zum Setzen eines Test-Breakpoints wenn Conditional 'TRACE_MARKS_ENABLED' gesetzt ist
        /// </summary>
        /// <param name="format">Formatstring des Test-Strings</param>
        /// <param name="args">Parameterliste für das übergebene Format</param>
        [Conditional("TRACE_MARKS_ENABLED")]
        private static void InternalSetMark(string format, params object[] args)
        {
            // Arguments are formatted by the trace listener only in builds where the symbol is
            // defined.
            System.Diagnostics.Trace.TraceInformation(format, args);
        }
    }
}
