using System;

namespace EvdaZa.Helper
{
	/// <summary>
	/// Tells the Windows version the process runs on.
	/// </summary>
	public static class VersionHelper
	{
		/// <summary>
		/// True before Windows Vista (NT 6.0), and on any system that is not Windows NT, since
		/// both lack the Vista APIs such as the ETW event provider.
		/// </summary>
		public static bool IsBelowVista()
		{
			OperatingSystem os = Environment.OSVersion;
			return os.Platform != PlatformID.Win32NT || os.Version.Major < 6;
		}
	}
}
