/*
 * States that BurnEngine.Status can hold, from Success to NotInitialized.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public enum BurnEngineStatus
	{
		Success,
		COMError,
		InvalidArgs,
		NoDriveFound,
		NoDriveAccessible,
		NotInitialized,
		unspecified
	}
}
