/*
 * Callback contract with one method that receives a ServiceResponse and returns a bool.
 */
namespace DesktopClientLib.ServiceHttpClient
{
    public interface OnReadyStateChangeListener
    {
        bool OnReadyStateChanged(ServiceResponse response);
    }
}
