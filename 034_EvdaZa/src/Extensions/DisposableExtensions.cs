using System;
using System.Diagnostics;

namespace EvdaZa.Extensions
{
	public static class DisposableExtensions
	{
		/// <summary>
		/// Reports an object that reached its finalizer or Dispose(false) without being disposed.
		/// Safe to call from a finalizer: it only writes a trace warning.
		/// </summary>
		public static void ObjectNotDisposedError(this IDisposable value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			Trace.TraceWarning("Undisposed object ({0})", value.GetType().FullName);
		}
	}
}
