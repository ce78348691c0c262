using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Security;

namespace NetworkFileTransferLibrary.Helper
{
    /// <summary>
    /// Helpers used to decide which exceptions are logged and absorbed and which are rethrown.
    /// </summary>
    public static class CustomExtensions
    {
        /// <summary>
        /// Indicate the exception is a IO-related exception.
        /// </summary>
        /// <param name="e">Exception to be check.</param>
        /// <returns>Return ture if a IO-related exception, else return false.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "e")]
        public static bool IsIORelatedException(this Exception e)
        {
            // The is operator matches derived types. ArgumentException already covers
            // ArgumentNullException and ArgumentOutOfRangeException, and IOException covers the
            // file, directory and path exceptions, so the order of checks does not matter.
            if (e is ArgumentException 
                || e is NotSupportedException 
                || e is ArgumentNullException 
                || e is SecurityException 
                || e is FileNotFoundException 
                || e is IOException 
                || e is DirectoryNotFoundException 
                || e is PathTooLongException 
                || e is ArgumentOutOfRangeException 
                || e is ObjectDisposedException 
                || e is UnauthorizedAccessException)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicate the exception is a WebRequst-related exception.
        /// </summary>
        /// <param name="e">Exception to be check.</param>
        /// <returns>Return true if a WebRequest-related exception, else return false.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "e")]
        public static bool IsWebRequestRelatedException(this Exception e)
        {
            // InvalidOperationException also matches ObjectDisposedException, and
            // ArgumentException matches its subclasses. Callers that absorb exceptions when this
            // returns true absorb all of those too.
            if (e is NotSupportedException 
                || e is ArgumentNullException 
                || e is SecurityException 
                || e is UriFormatException 
                || e is WebException 
                || e is InvalidOperationException 
                || e is ProtocolViolationException 
                || e is ArgumentException)
            {
                return true;
            }
            return false;            
        }
    }
}
