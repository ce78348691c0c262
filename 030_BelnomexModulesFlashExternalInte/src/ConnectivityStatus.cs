/*
 * Three connectivity results: Failure, Down and Up, numbered 0 to 2.
 */
namespace Belnomex.Modules.Flash.ExternalInterface
{
	public enum ConnectivityStatus
	{
		Failure,
		Down,
		Up
	}
}
