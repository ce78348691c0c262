namespace Belnomex.Modules.Flash.ExternalInterface.Model
{
	/// <summary>
	/// A node of the photo tree sent to the module (an album or a photo); serialized as JSON by
	/// its runtime type.
	/// </summary>
	public interface IPhotoNode
	{
	}
}
