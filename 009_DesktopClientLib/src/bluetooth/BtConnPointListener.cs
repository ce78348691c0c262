/*
 * Defines a Bluetooth connection point's lifecycle states and two contracts: a listener told of
 * state changes, and a dispatcher that posts a handler with its event arguments.
 */
namespace DesktopClientLib.bluetooth
{
    public enum BtConnPointState {
        Initial,
        Running,
        Paused,
        Stopping,
        Stopped
    };

    public delegate void onStateChangedDelegate(BluetoothConnPoint instance, BtConnPointState currentState);

    /**
     * Bluetooth 连接状态监听器
     */
    public interface IBtConnPointListener
    {
        void onStateChanged(BluetoothConnPoint instance, BtConnPointState currentState); 
    }

    public interface IListenerDispatcher
    {
        /// <summary>
        /// The delegate matches onStateChanged's signature, so a listener's method can be passed
        /// here directly.
        /// </summary>
        void PostEvent(onStateChangedDelegate pFun, BluetoothConnPoint instance, BtConnPointState currentState);
    
    }
}
