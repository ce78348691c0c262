// Stand-in for the aximp-generated handler delegate of the Shockwave Flash ActiveX FlashCall
// event (Flash.ocx).
namespace AxShockwaveFlashObjects
{
    public delegate void _IShockwaveFlashEvents_FlashCallEventHandler(object sender, _IShockwaveFlashEvents_FlashCallEvent e);
}
