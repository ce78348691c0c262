namespace EvdaZa
{
	/// <summary>
	/// Win32 constants passed to NativeMethods.
	/// </summary>
	internal static class NativeConstants
	{
		public const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
		public const uint MOUSEEVENTF_LEFTUP = 0x0004;
	}
}
