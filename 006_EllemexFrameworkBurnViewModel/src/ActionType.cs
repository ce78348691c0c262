/*
 * Names the kind of operation an IAction reports: burn, erase, eject or image read.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public enum ActionType
	{
		Burn, Erase, Eject, ReadImage
	}	
}
