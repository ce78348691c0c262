/*
 * Helpers for inspecting exceptions and their InnerException chains. ExceptionTree yields each
 * exception from the outermost inward, and InnermostException takes its last entry. FindException
 * searches the same chain for a type. IsSmmComException combines the COM check with the innermost
 * exception of an SmmException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.Toolkit;
using System.Diagnostics.CodeAnalysis;

namespace EvdaZa.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Only IOExceptions qualify. Their HRESULT, obtained from Marshal, is compared with the
        /// sharing-violation constant.
        /// </summary>
        public static bool GuessIfSharingViolationException(this Exception ex)
        {
            var ioException = ex as IOException;
            if (ioException == null)
            {
                return false;
            }

            var hr = Marshal.GetHRForException(ioException);
            const int ERROR_SHARING_VIOLATION = unchecked((int)(0x80070020));
            return hr == ERROR_SHARING_VIOLATION;
        }

        /// <summary>
        /// Throws for a null exception and does nothing otherwise.
        /// </summary>
        public static void Assert(this Exception ex)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }
        }

        /// <summary>
        /// Returns the outermost exception in the chain that is a T, recursing through
        /// InnerException. Reaching the end of the chain returns null; the null check at the top
        /// handles that case because extension methods can be called on null.
        /// </summary>
        public static T FindException<T>(this Exception exception) where T:Exception
        {
            if (exception == null)
            {
                return default(T);
            }

            T localexception = exception as T;
            if (localexception == null)
            {
                localexception = exception.InnerException.FindException<T>();
            }

            return localexception;
        }

        /// <summary>
        /// The chain always contains at least the non-null argument, so Last never sees an empty
        /// sequence.
        /// </summary>
        public static Exception InnermostException(this Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            return exception.ExceptionTree().Last();
        }

        /// <summary>
        /// Lazily yields the exception and then each InnerException until null. A null argument
        /// yields nothing.
        /// </summary>
        public static IEnumerable<Exception> ExceptionTree(this Exception exception)
        {
            while (exception != null)
            {
                yield return exception;

                exception = exception.InnerException;
            }
        }

        /// <summary>
        /// True when the exception itself is a COM exception according to IsComException, or when
        /// it is an SmmException whose innermost exception is one.
        /// </summary>
        public static bool IsSmmComException(this Exception ex)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            if (ex.IsComException())
            {
                return true;
            }

            return ex is SmmException && ex.InnermostException().IsComException();
        }
    }
}
