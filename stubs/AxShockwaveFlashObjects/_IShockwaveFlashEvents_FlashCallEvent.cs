// Stand-in for the aximp-generated event data of the Shockwave Flash ActiveX FlashCall event
// (Flash.ocx): the ExternalInterface request XML sent by the movie.
namespace AxShockwaveFlashObjects
{
    public class _IShockwaveFlashEvents_FlashCallEvent
    {
        public string request;
    }
}
