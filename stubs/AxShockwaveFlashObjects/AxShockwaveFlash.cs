// Stand-in for the aximp-generated Windows Forms wrapper of the Shockwave Flash ActiveX control
// (Flash.ocx, AxShockwaveFlashObjects.AxShockwaveFlash). Flash Player is end-of-life and no
// ActiveX runs here, so loading a movie and calling into it fail with the COMException
// "class not registered" that the real wrapper raises when the control is not installed.
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class AxShockwaveFlash : Control, ISupportInitialize
    {
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public event _IShockwaveFlashEvents_FlashCallEventHandler FlashCall;

        public string BGColor { get; set; }

        public string FlashVars { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void LoadMovie(int layer, string url)
        {
            throw new COMException("The Shockwave Flash ActiveX control is not available.", ClassNotRegistered);
        }

        public string CallFunction(string request)
        {
            throw new COMException("The Shockwave Flash ActiveX control is not available.", ClassNotRegistered);
        }

        public void SetReturnValue(string returnValue)
        {
            throw new COMException("The Shockwave Flash ActiveX control is not available.", ClassNotRegistered);
        }
    }
}
