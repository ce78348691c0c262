using AxShockwaveFlashObjects;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	/// <summary>
	/// The Flash ActiveX player hosted by <see cref="ModuleControl"/>.
	/// </summary>
	internal class FlashPlayer : AxShockwaveFlash
	{
	}
}
