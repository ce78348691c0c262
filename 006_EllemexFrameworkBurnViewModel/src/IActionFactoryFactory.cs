/*
 * Builds an IActionFactory for a given BurnContext.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public interface IActionFactoryFactory
	{
		IActionFactory CreateActionFactory(BurnContext context);
	}
}
