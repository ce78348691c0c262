using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Classifies exceptions, so callers can skip expected COM and file-system failures and
    /// rethrow everything else.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// True for failures reported by a COM component: a COMException (HRESULT) or a COM
        /// object that was already released from its runtime callable wrapper.
        /// </summary>
        public static bool IsComException(this Exception e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            return e is COMException || e is InvalidComObjectException;
        }

        /// <summary>
        /// True for the exceptions that System.IO calls throw on bad paths, missing or locked
        /// files, missing rights and closed streams. IOException covers the file, directory,
        /// drive and path-too-long exceptions; ArgumentException covers its null and
        /// out-of-range kinds.
        /// </summary>
        public static bool IsIORelatedException(this Exception e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            return e is IOException
                || e is ArgumentException
                || e is NotSupportedException
                || e is SecurityException
                || e is UnauthorizedAccessException
                || e is ObjectDisposedException;
        }
    }
}
