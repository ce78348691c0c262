/*
 * Asks the Windows WinINet library whether the machine has a network connection and, if so,
 * records a text label for the connection kind from the flags the call returns. IsConnected is the
 * only entry point. NetworkStatus is written only as a side effect of that call, and it keeps its
 * previous value when the native call fails or when no tested flag is set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Elnolin.Plugins.Sync.Service
{
    public class Internet
    {
        /// <summary>
        /// Bits that the native call reports through dwFlag; IsConnected tests each one with a
        /// bitwise AND.
        /// </summary>
        private const long InternetConnectionModem = 0x1;
        private const long InternetConnectionLan = 0x2;
        private const long InternetConnectionProxy = 0x4;
        private const long InternetConnectionModemBusy = 0x8;
        private const long InternetConnectionOffline = 0x20;

        [DllImport ("wininet.dll")]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        [SuppressMessage("Microsoft.Interoperability", "CA1414:MarkBooleanPInvokeArgumentsWithMarshalAs")]
        private static extern bool InternetGetConnectedState(
            //connection description 
            ref int dwFlag,
            //reserved variable 
            int dwReserved);       
       /// <summary>
       /// Description of the current network connection.
       /// </summary>
       public string NetworkStatus {get; private set;}

       /// <summary>
       /// Whether the network connection is available.
       /// </summary>
       public bool IsConnected()
       {
           int flag = 0;
           if (InternetGetConnectedState(ref flag, 0))
           {
               // The tests run in sequence and each match overwrites the previous label, so the
               // last matching test wins; for example, flags 0x2 | 0x4 = 6 end as "Using Proxy".
               if ((flag & InternetConnectionOffline) > 0)
               {
                   NetworkStatus = "OffLine";
               }
               if ((flag & InternetConnectionModem) > 0)
               {
                   NetworkStatus = "Using Modem";
               }
               if ((flag & InternetConnectionLan) > 0)
               {
                   NetworkStatus = "Using LAN";
               }
               if ((flag & InternetConnectionProxy) > 0)
               {
                   NetworkStatus = "Using Proxy";
               }
               if ((flag & InternetConnectionModemBusy) > 0)
               {
                   NetworkStatus = "Using Modem, but modem is busy";
               }
               // Returns true whenever the native call succeeds, even if the offline bit was set.
               return true;
           }
           else
           {
               return false;// connection is lost or disabled.
           }

       }
    }    
}
