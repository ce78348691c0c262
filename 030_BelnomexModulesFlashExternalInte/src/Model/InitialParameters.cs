namespace Belnomex.Modules.Flash.ExternalInterface.Model
{
	/// <summary>
	/// The initial parameters sent to the module as JSON in answer to onInit.
	/// </summary>
	public class InitialParameters
	{
	}
}
