namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// The operations an IActionFactory hands out, and ReadImage, the reading step of a disc copy.
	/// </summary>
	public enum ActionType
	{
		Burn, Erase, Eject, ReadImage
	}	
}
