using System.Diagnostics;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Writes this assembly's notes to the trace listeners, as "where: message".
	/// </summary>
	internal static class Log
	{
		public static void Info(string where, string message)
		{
			Trace.TraceInformation("{0}: {1}", where, message);
		}

		public static void Warn(string where, string message)
		{
			Trace.TraceWarning("{0}: {1}", where, message);
		}
	}
}
