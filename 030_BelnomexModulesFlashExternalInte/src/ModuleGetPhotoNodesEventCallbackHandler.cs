using Belnomex.Modules.Flash.ExternalInterface.Model;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	/// <summary>
	/// Sends the photo nodes of the request with the given uid back to the module.
	/// </summary>
	public delegate void ModuleGetPhotoNodesEventCallbackHandler(string uid, IPhotoNode[] nodes);
}
