/*
 * Supplies the burn, erase and eject actions from one factory.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public interface IActionFactory
	{
		IAction Burn { get; }
		IAction Erase { get; }
		IAction Eject { get; }
	}
}
