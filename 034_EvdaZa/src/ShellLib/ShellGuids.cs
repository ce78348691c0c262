/*
 * Holds the COM interface ID of IShellFolder for shell interop.
 */
namespace EvdaZa.ShellLib
{
	using System;

	static class ShellGuids
	{
		public static Guid IID_IShellFolder = new Guid("{000214E6-0000-0000-C000-000000000046}");
	}
}
